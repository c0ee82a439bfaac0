/*
 * Checks that lifecycle, information and exception calls become entries in the "Tekla" Windows
 * event log, read back through EventLog. xUnit runs the constructor before each test, so
 * SharedLog.Ensure is called every time. The first test compares only entries written after a
 * recorded count.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class TeklaEventLogListenerTests
    {
        public TeklaEventLogListenerTests()
        {
            SharedLog.Ensure();
        }

        /// <summary>
        /// Copies the log's current entries into an array, so the EventLog handle can be disposed
        /// before they are used.
        /// </summary>
        static EventLogEntry[] Entries()
        {
            using (var log = new EventLog("Tekla"))
            {
                return log.Entries.Cast<EventLogEntry>().ToArray();
            }
        }

        [Fact]
        public void LifecycleInformationAndExceptionsBecomeEntries()
        {
            var exception = new InvalidOperationException("boom");
            int before = Entries().Length;

            TeddsLog.Startup();
            TeddsLog.Loading();
            TeddsLog.Loaded();
            TeddsLog.LogInformation("ready");
            TeddsLog.LogUsage("Open", "a.ted");
            TeddsLog.LogException(exception, "Save", "b.ted");
            TeddsLog.LogException(exception, "Print");
            TeddsLog.ShuttingDown();
            TeddsLog.Shutdown();

            var entries = Entries().Skip(before).ToArray();
            // Nine calls yield eight expected entries: LogUsage has none. ShuttingDown is expected
            // to write an empty message under id 4.
            Assert.Equal(new[]
            {
                "1 Information Starting",
                "2 Information Loading",
                "3 Information Loaded",
                "0 Information ready",
                "2000 Error Save - b.ted\n" + exception,
                "2000 Error Print\n" + exception,
                "4 Information ",
                "5 Information Shut down",
            }, entries.Select(e => e.InstanceId + " " + e.EntryType + " " + e.Message));
            Assert.All(entries, e => Assert.Equal("Tedds Tests", e.Source));
        }

        [Fact]
        public void ListenerWithoutItsSourceTakesEveryCallAndWritesNothing()
        {
            var listener = SharedLog.NoSource;

            listener.Startup();
            listener.Loading();
            listener.Loaded();
            listener.LogInformation("ready");
            listener.LogUsage("Open", "a.ted");
            listener.LogException(new Exception("boom"), "Save", "b.ted");
            listener.ShuttingDown();
            listener.Shutdown();

            // Passing means the calls above threw nothing and no entry carries this listener's
            // source.
            Assert.DoesNotContain(Entries(), e => e.Source == "Tedds Tests Nowhere");
        }
    }
}
