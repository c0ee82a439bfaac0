/*
 * Checks TeddsLog against the shared RecordingListener. Each report reaches it in the order made,
 * a missing value is sent as empty, and a later Initialize neither replaces the listeners nor adds
 * new ones.
 */
using System;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class TeddsLogTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test, and clearing
        /// the record keeps each test to its own calls.
        /// </summary>
        public TeddsLogTests()
        {
            SharedLog.Ensure();
            SharedLog.Recorder.Calls.Clear();
        }

        [Fact]
        public void EveryReportReachesTheListenersInOrder()
        {
            TeddsLog.Startup();
            TeddsLog.Loading();
            TeddsLog.Loaded();
            TeddsLog.LogInformation("ready");
            TeddsLog.LogUsage("Open", "a.ted");
            TeddsLog.LogException(new Exception("boom"), "Save", "b.ted");
            TeddsLog.ShuttingDown();
            TeddsLog.Shutdown();

            Assert.Equal(new[]
            {
                "Startup", "Loading", "Loaded", "Information ready", "Usage Open|a.ted",
                "Exception boom|Save|b.ted", "ShuttingDown", "Shutdown"
            }, SharedLog.Recorder.Calls);
        }

        [Fact]
        public void ExceptionWithoutValueSendsAnEmptyOne()
        {
            // Called without a value, the listener receives an empty string.
            TeddsLog.LogException(new Exception("boom"), "Print");

            Assert.Equal(new[] { "Exception boom|Print|" }, SharedLog.Recorder.Calls);
        }

        [Fact]
        public void LaterInitializeKeepsTheFirstListeners()
        {
            var late = new RecordingListener();

            // Both calls return the same object, and the late listener receives nothing
            // afterwards.
            Assert.Same(TeddsLog.Initialize(), TeddsLog.Initialize(late));
            TeddsLog.Loaded();

            Assert.Empty(late.Calls);
            Assert.Equal(new[] { "Loaded" }, SharedLog.Recorder.Calls);
        }
    }
}
