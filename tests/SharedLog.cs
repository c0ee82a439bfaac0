using System;
using System.Collections.Generic;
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

        static SharedLog()
        {
            TeddsLog.Initialize(Recorder);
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
}
