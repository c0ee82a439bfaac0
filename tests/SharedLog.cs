using System;
using System.Collections.Generic;
using System.IO;
using Tekla.Structural.Common;
using Xunit;

// TeddsLog and the environment are shared by the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tekla.Structural.Common.Tests
{
    /// <summary>
    /// TeddsLog keeps the first Initialize's listeners for the whole process: every test that uses
    /// it goes through this one initialization.
    /// </summary>
    static class SharedLog
    {
        public static readonly RecordingListener Recorder = new RecordingListener();

        /// <summary>
        /// Mono's file-backed event log, in a fresh temporary folder.
        /// </summary>
        public static readonly string EventLogFolder = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid());
        public static readonly TestEventLogListener EventLog;

        /// <summary>
        /// Made under Mono's null event log, where no source can be had.
        /// </summary>
        public static readonly TestEventLogListener NoSource;

        static SharedLog()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            NoSource = new TestEventLogListener("Tedds Tests Nowhere");
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + EventLogFolder);
            EventLog = new TestEventLogListener("Tedds Tests");
            TeddsLog.Initialize(Recorder, EventLog, NoSource);
        }

        public static void Ensure()
        {
        }
    }

    class RecordingListener : Listener
    {
        public readonly List<string> Calls = new List<string>();

        public override void Startup() { Calls.Add("Startup"); }
        public override void Loading() { Calls.Add("Loading"); }
        public override void Loaded() { Calls.Add("Loaded"); }
        public override void ShuttingDown() { Calls.Add("ShuttingDown"); }
        public override void Shutdown() { Calls.Add("Shutdown"); }
        public override void LogInformation(string information) { Calls.Add("Information " + information); }
        public override void LogUsage(string action, string value) { Calls.Add("Usage " + action + "|" + value); }
        public override void LogException(Exception exception, string action, string value)
        {
            Calls.Add("Exception " + exception.Message + "|" + action + "|" + value);
        }
    }

    class TestEventLogListener : TeklaEventLogListener
    {
        public TestEventLogListener(string source)
            : base(source,
                   CreateMessage(TeddsEventLogId.Startup, "Starting"),
                   CreateMessage(TeddsEventLogId.Loading, "Loading"),
                   CreateMessage(TeddsEventLogId.Loaded, "Loaded"),
                   CreateMessage(TeddsEventLogId.Shutdown, "Shut down"))
        {
        }
    }
}
