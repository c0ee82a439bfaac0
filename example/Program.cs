/*
 * Walks through the library once, in order. It formats a file name and size, shows an enum value
 * by its description, and sends startup, an exception and shutdown through TeddsLog to an event
 * log listener. It then prints the newest three entries of the Tekla event log, registers a
 * COM-visible object for one using block, lists one locale's component categories with their
 * classes, and enters a theming activation context.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Tekla.Structural.Common;

namespace Example
{
    /// <summary>
    /// A short example of the library in use, as one of its callers would write it.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// With this attribute TypeDescriptor.GetConverter returns EnumDescriptionConverter, so
        /// Main prints Steel as "Structural steel" rather than its name.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        enum Material
        {
            [Description("Reinforced concrete")]
            Concrete,
            [Description("Structural steel")]
            Steel,
        }

        class ExampleEventLogListener : TeklaEventLogListener
        {
            public ExampleEventLogListener()
                : base("Tedds Example",
                       CreateMessage(TeddsEventLogId.Startup, "Example starting"),
                       CreateMessage(TeddsEventLogId.Shutdown, "Example shut down"))
            {
            }
        }

        [ComVisible(true), Guid("8e1f2a30-4b5c-4d6e-8f70-9a0b1c2d3eff")]
        public class ExampleDocument : ActiveObject
        {
            /// <summary>
            /// base(true) asks for a strong registration, which holds a native reference on the
            /// object until Dispose.
            /// </summary>
            public ExampleDocument() : base(true) { }
        }

        const int English = 1033;

        static void Main()
        {
            // The file name passes through unchanged, and 1536 bytes shows as 1536 / 1024 = 1.50
            // kB, with the current culture's decimal separator.
            Console.WriteLine(String.Format(FileSizeFormatter.Instance, "{0}: {1}", "beam.ted", 1536));
            Console.WriteLine(TypeDescriptor.GetConverter(typeof(Material)).ConvertToString(Material.Steel));

            using (var listener = new ExampleEventLogListener())
            {
                // Only the first Initialize in a process keeps its listeners, so it must come
                // before Startup and the later reports.
                TeddsLog.Initialize(listener);
                TeddsLog.Startup();
                TeddsLog.LogException(new InvalidOperationException("No section"), "Design", "beam.ted");
                TeddsLog.Shutdown();
            }
            using (var log = new EventLog("Tekla"))
            {
                // Reverse, Take(3), Reverse keeps the last three entries in their logged order:
                // entries 1 to 5 become 5, 4, 3 and then 3, 4, 5. Only the first line of each
                // message is printed.
                foreach (var entry in log.Entries.Cast<EventLogEntry>().Reverse().Take(3).Reverse())
                    Console.WriteLine("Event log: {0} {1} {2}: {3}", entry.Source, entry.EntryType, entry.InstanceId, entry.Message.Split('\n')[0]);
            }

            // Disposing the object revokes its registration, which is why "Revoked it" follows the
            // block.
            using (var document = new ExampleDocument())
            {
                Console.WriteLine("Registered {0} in the running object table", document.GetType().GUID);
            }
            Console.WriteLine("Revoked it");

            foreach (var category in ComponentCategoriesManager.GetCategories(English))
            {
                Console.WriteLine("Category {0}: {1}", category.CategoryId, category.Description);
                // Each item pairs a class id with its ProgID, and the ProgID is null for a class
                // registered without one.
                foreach (var type in ComponentCategoriesManager.GetTypesOfCategories(category.CategoryId))
                    Console.WriteLine("  class {0}: {1}", type.Item1, type.Item2);
            }

            using (new ThemingActivationContext())
            {
                Console.WriteLine("Inside a theming activation context");
            }
        }
    }
}
