using System;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// A listener to Tedds log events.
    /// </summary>
    public abstract class Listener
    {
        /// <summary>Called when Tedds starts loading.</summary>
        public virtual void Startup() { }

        /// <summary>Called at each point where Tedds initialization needs to store additional information.</summary>
        public virtual void Loading() { }

        /// <summary>Called when Tedds is loaded.</summary>
        public virtual void Loaded() { }

        /// <summary>Called when Tedds is about to start shutting down.</summary>
        public virtual void ShuttingDown() { }
        
        /// <summary>Called when Tedds has just shut down.</summary>
        public virtual void Shutdown() { }

        /// <summary>Reports a piece of information.</summary>
        public virtual void LogInformation(string information) { }

        /// <summary>Reports a feature usage.</summary>
        public virtual void LogUsage(string action, string value) { }

        /// <summary>Reports an exception.</summary>
        public virtual void LogException(Exception exception, string action, string value) { }
    }
}
