using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Security;

namespace Tekla.Structural.Common
{
    /// <summary>
    /// Writes lifecycle events and exceptions to a Windows event log source; usage events are
    /// ignored.
    /// </summary>
    public abstract class TeklaEventLogListener : Listener, IDisposable
    {
        private readonly EventLog _log;
        private readonly Dictionary<TeddsEventLogId, string> _messages;
        private bool _disposed;

        /// <summary>
        /// Pairs an event id with its message text; Create turns these into the message dictionary.
        /// </summary>
        protected struct MessagePair
        {
            public TeddsEventLogId Key { get; set; }
            public string Message { get; set; }

            public static bool operator ==(MessagePair pair1, MessagePair pair2)
            {
                return (pair1.Key == pair2.Key &&
                        pair1.Message == pair2.Message);
            }
            public static bool operator !=(MessagePair pair1, MessagePair pair2)
            {
                return !(pair1 == pair2);
            }
            public override bool Equals(object obj)
            {
                return obj is MessagePair && this == (MessagePair)obj;
            }
            public override int GetHashCode()
            {
                return Key.GetHashCode() ^ Message.GetHashCode();
            }
        }

        protected TeklaEventLogListener(string source, params MessagePair[] messages)
        {
            // Duplicate keys make ToDictionary throw ArgumentException.
            _messages = messages.ToDictionary(pair => pair.Key, pair => pair.Message);

            try
            {
                // Creating a source needs administrative rights; a SecurityException or
                // InvalidOperationException is swallowed and leaves _log null.
                if (!EventLog.SourceExists(source)) 
                    EventLog.CreateEventSource(source, "Tekla");

                // If the source still does not exist, _log stays null and every write is skipped.
                if (!EventLog.SourceExists(source))
                    return;

                _log = new EventLog { Source = source };
            }
            catch (SecurityException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        public override void Startup()
        {
            LogInformation(TeddsEventLogId.Startup);
        }

        public override void Loading()
        {
            LogInformation(TeddsEventLogId.Loading);
        }

        public override void Loaded()
        {
            LogInformation(TeddsEventLogId.Loaded);
        }

        public override void ShuttingDown()
        {
            LogInformation(TeddsEventLogId.ShuttingDown);
        }

        public override void Shutdown()
        {
            LogInformation(TeddsEventLogId.Shutdown);
        }

        public override void LogInformation(string information)
        {
            LogInformation(information, TeddsEventLogId.None);
        }

        /// <summary>
        /// Usage reports are intentionally not written to the event log.
        /// </summary>
        public override void LogUsage(string action, string value)
        {
        }

        public override void LogException(Exception exception, string action, string value)
        {
            LogException(exception, Concat(action, value));
        }

        private void LogInformation(TeddsEventLogId eventID)
        {
            LogInformation(GetMessage(eventID), eventID);
        }

        private void LogInformation(string message, TeddsEventLogId eventID)
        {
            LogEntry(message, EventLogEntryType.Information, eventID);
        }

        private void LogException(Exception exception, string location)
        {
            // The location comes first, then the exception's full ToString text on a new line.
            LogEntry(location + "\n" + exception, EventLogEntryType.Error, TeddsEventLogId.Exception);
        }

        /// <summary>
        /// Only ArgumentException, InvalidOperationException and Win32Exception are swallowed, so
        /// these logging failures never reach the caller.
        /// </summary>
        private void LogEntry(string message, EventLogEntryType type, TeddsEventLogId eventID)
        {
            if (_log != null)
            {
                try
                {
                    // The enum value is written as the numeric event id.
                    _log.WriteEntry(message, type, (int)eventID);
                }
                catch (ArgumentException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                catch (Win32Exception)
                {
                }
            }
        }

        private string GetMessage(TeddsEventLogId eventID)
        {
            string message;
            // An id with no registered message is logged with empty text.
            if (!_messages.TryGetValue(eventID, out message))
                return string.Empty;
            return message;
        }

        private static string Concat(string action, string value)
        {
            // value must not be null; an empty value gives the action alone. ("Open", "a.ted")
            // gives "Open - a.ted".
            return (value.Length != 0) ? action + " - " + value : action;
        }

        ~TeklaEventLogListener()
        {
            // only check _disposed member (don't check further members, since the may
            // be already destroyed/finalized by .NET garbage collector)
            if (!_disposed)
            // only call Dispose
            // (DO NOT put any more class finalize code or memeber checks here
            // they may already been disposed/destroyed by .NET garbage collector)
                Dispose(false);
        }

        /// <summary>
        /// virtual dispose method
        /// MUST be called by overriding classes at the end
        /// </summary>
        /// <param name="disposing">
        /// true: explicit / non-garbage collector Dispose() call - safe to clean managed resources 
        /// false: implicit / garbage collector call - clean unmanaged resources only (managed ones 
        /// may already be destroyed / finalized) 
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _log != null)
                _log.Dispose();

            _disposed = true;
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
                Dispose(true); // Dispose(bool disposing) executes in response to explicit call from user

            GC.SuppressFinalize(this); // Object will be cleaned by the Dispose method, the call to
            // SuppressFinalize prevents finalizer to run for this object
            // (causes performance penalty)
        }

        protected static MessagePair CreateMessage(TeddsEventLogId key, string message)
        {
            return new MessagePair { Key = key, Message = message };
        }
    }
}
