using System;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// TeddsLog is a Tedds usage-tracking and error-reporting interface.
    /// </summary>
    public class TeddsLog
    {
        /// <summary>
        /// Only the first call's listeners are kept; later calls return the existing instance and
        /// ignore their arguments.
        /// </summary>
        public static TeddsLog Initialize(params Listener[] listeners)
        {
            var log = IsInitialized ? _log : new TeddsLog(listeners);
            _log = log;
            return log;
        }

        protected TeddsLog(params Listener[] listeners)
        {
            _listeners = listeners;
        }

        private readonly Listener[] _listeners;
        private static TeddsLog _log;

        /// <summary>Called when Tedds starts loading.</summary>
        public static void Startup()
        {
            EnumerateListeners(listener => listener.Startup());
        }

        /// <summary>Called at each point where Tedds initialization needs to store additional information.</summary>
        public static void Loading()
        {
            EnumerateListeners(listener => listener.Loading());
        }

        /// <summary>Called when Tedds is loaded.</summary>
        public static void Loaded()
        {
            EnumerateListeners(listener => listener.Loaded());
        }

        /// <summary>Called when Tedds is about to start shutting down.</summary>
        public static void ShuttingDown()
        {
            EnumerateListeners(listener => listener.ShuttingDown());
        }

        /// <summary>Called when Tedds has just shut down.</summary>
        public static void Shutdown()
        {
            EnumerateListeners(listener => listener.Shutdown());
        }

        /// <summary>Reports a piece of information.</summary>
        public static void LogInformation(string information)
        {
            EnumerateListeners(listener => listener.LogInformation(information));
        }

        /// <summary>Reports a feature usage.</summary>
        public static void LogUsage(string action, string value)
        {
            EnumerateListeners(listener => listener.LogUsage(action, value));
        }

        /// <summary>Reports an exception.</summary>
        public static void LogException(Exception exception, string action)
        {
            // An empty value lets listeners log the action without a " - value" suffix.
            LogException(exception, action, String.Empty);
        }

        /// <summary>Reports an exception.</summary>
        public static void LogException(Exception exception, string action, string value)
        {
            EnumerateListeners(listener => listener.LogException(exception, action, value));
        }

        /// <summary>
        /// Initialize must have been called first; otherwise _log is null and this throws
        /// NullReferenceException. A listener that throws stops the remaining listeners from being
        /// called.
        /// </summary>
        private static void EnumerateListeners(Action<Listener> method)
        {
            foreach (var listener in _log._listeners)
            {
                method(listener);
            }
        }

        /// <summary>
        /// True once Initialize has stored an instance.
        /// </summary>
        protected static bool IsInitialized
        {
            get { return _log != null; }
        }
    }
}
