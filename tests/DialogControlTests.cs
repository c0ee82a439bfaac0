/*
 * Tests DialogControl through a TextControl subclass and a host that records its calls. The Text
 * setter shows the order a control property must follow: ask the host, store the value, then tell
 * the host. The host therefore sees the old value when asked and the new one when told. Names are
 * checked for emptiness and for being set only once.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsAPICodePack.Dialogs;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class DialogControlTests
    {
        class TextControl : TaskDialogControl
        {
            string text;

            public TextControl() { }

            public TextControl(string name) : base(name) { }

            public string Text
            {
                get { return text; }
                set
                {
                    CheckPropertyChangeAllowed("Text");
                    text = value;
                    ApplyPropertyChange("Text");
                }
            }
        }

        class RecordingHost : IDialogControlHost
        {
            public readonly List<string> Calls = new List<string>();

            public bool IsControlPropertyChangeAllowed(string propertyName, DialogControl control)
            {
                Calls.Add("Allowed " + propertyName + " " + ((TextControl)control).Text);
                return true;
            }

            public void ApplyControlPropertyChange(string propertyName, DialogControl control)
            {
                Calls.Add("Apply " + propertyName + " " + ((TextControl)control).Text);
            }
        }

        [Fact]
        public void ControlsTakeNextIdsAndPassPropertyChangesToTheirHost()
        {
            var first = new TextControl("first");
            // Text is set before any host is attached, and no recorded call results from it.
            var second = new TextControl { Text = "no host yet" };
            var host = new RecordingHost();
            second.HostingDialog = host;

            // The host records the old text at the check and the new text at the apply.
            second.Text = "new";

            // Ids are handed out in creation order, so a control made right after another has that
            // control's id plus one.
            Assert.Equal(first.Id + 1, second.Id);
            Assert.Equal("first", first.Name);
            Assert.Equal(new[] { "Allowed Text no host yet", "Apply Text new" }, host.Calls);
            Assert.NotEqual<DialogControl>(first, second);
            Assert.Equal<DialogControl>(second, second);
        }

        [Fact]
        public void NameIsSetOnceAndNeverEmpty()
        {
            var control = new TextControl();
            Assert.Null(control.Name);

            var empty = Assert.Throws<ArgumentException>(() => control.Name = "");
            Assert.Equal("Dialog control name cannot be empty or null.", empty.Message);
            // A null name through the constructor is refused, just as an empty one through the
            // setter is.
            Assert.Throws<ArgumentException>(() => new TextControl(null));

            control.Name = "ok";
            // Even the same name a second time is refused, and the first name stays.
            var rename = Assert.Throws<InvalidOperationException>(() => control.Name = "ok");
            Assert.Equal("Dialog controls cannot be renamed.", rename.Message);
            Assert.Equal("ok", control.Name);
        }
    }
}
