/*
 * Checks that EventArgs holds settable values that handlers change in place, so the raiser reads
 * their results from the same object.
 */
using System;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class EventArgsTests
    {
        event EventHandler<EventArgs<string, int, bool>> Changed;

        [Fact]
        public void HandlersReadAndReplaceTheValuesTheRaiserSees()
        {
            Changed += (sender, e) => e.Value2 += 1;
            // Handlers run in subscription order, so this one already sees Value2 raised from 1 to
            // 2 and sets Value3 to true.
            Changed += (sender, e) => e.Value3 = e.Value1 == "a" && e.Value2 == 2;
            var args = new EventArgs<string, int, bool>("a", 1, false);

            Changed(this, args);

            Assert.True(args.Value3);
            Assert.Equal(2, args.Value2);
            Assert.Null(new EventArgs<string>().Value);
            var two = new EventArgs<int, string>(7, "b") { Value1 = 8 };
            Assert.Equal(8, two.Value1);
            Assert.Equal("b", two.Value2);
        }
    }
}
