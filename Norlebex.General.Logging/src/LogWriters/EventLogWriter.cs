using System;
using System.Diagnostics;

namespace Norlebex.General.Logging.LogWriters
{
    /// <summary>
    /// Formats <see cref="LogEventArgs"/> and writes the log entry representation into the Windows Event Log
    /// </summary>
    public class EventLogWriter : ILogWriter, IDisposable
    {
        #region Fields

        private readonly ILogEventArgsFormatter _logEventArgsFormatter;
        private readonly EventLogTraceListener _traceListener;
        private bool _disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Defines a new instance of the <see cref="EventLogWriter" /> with the provided callback function to creates a <see cref="ILogEventArgsFormatter">log event args formatter</see> and the name of the event source.
        /// </summary>
        /// <param name="logEventArgsFormatterFunc">Function to create the<see cref="ILogEventArgsFormatter"/> to be used</param>
        /// <param name="eventSource">The name of the event source where the entries in the log should be written to</param>
        public EventLogWriter(Func<ILogEventArgsFormatter> logEventArgsFormatterFunc, string eventSource)
        {
            // The formatter factory runs before the source name is checked, so it is invoked even
            // when the constructor then throws for a null or empty source.
            _logEventArgsFormatter = logEventArgsFormatterFunc();
            eventSource.ArgumentNotNullOrEmpty(nameof(eventSource));
            // All entries from this writer are recorded under this event source.
            _traceListener = new EventLogTraceListener(eventSource);
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="EventLogWriter" /> class.
        /// </summary>
        ~EventLogWriter()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Disposes of native ressources used by the <see cref="EventLogWriter"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The listener is already released, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region ILogWriter Implementation

        /// <summary>
        /// Writes the supplied <see cref="LogEventArgs"/> into the Windows Event Log
        /// </summary>
        /// <param name="logEntry">The log entry that shall be written</param>
        public void WriteLog(LogEventArgs logEntry)
        {
            // Each call sends one formatted entry to the listener as a single line.
            _traceListener.WriteLine(_logEventArgsFormatter.ToLogString(logEntry));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Dispose the Window Event Log.
        /// </summary>
        /// <param name="disposing"><c>True</c>, if managed ressources shall be disposed as well; otherwise <c>false</c></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path releases the listener; the finalizer call does
            // nothing. The flag makes repeated Dispose calls no-ops.
            if (disposing && !_disposed)
            {
                _traceListener.Dispose();
                _disposed = true;
            }
        }

        #endregion
    }
}
