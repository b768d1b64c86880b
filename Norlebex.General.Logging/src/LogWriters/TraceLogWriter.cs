/*
 * Writes each formatted log event through System.Diagnostics.Trace.
 */
using System;
using System.Diagnostics;

namespace Norlebex.General.Logging.LogWriters
{
    public class TraceLogWriter : ILogWriter
    {
        readonly Func<ILogEventArgsFormatter> _logEventArgsFormatter;

        /// <summary>
        /// With autoFlush null, the process-wide Trace.AutoFlush setting is left as it is. Any
        /// other value changes it for all trace listeners.
        /// </summary>
        public TraceLogWriter(Func<ILogEventArgsFormatter> logEventArgsFormatter, bool? autoFlush = null)
        {
            _logEventArgsFormatter = logEventArgsFormatter;
            if (autoFlush != null)
            {
                Trace.AutoFlush = autoFlush.Value;
            }
        }

        public void WriteLog(LogEventArgs logEntry)
        {
            // The formatter factory is called on every write, so a formatter rebuilt by the
            // manager is picked up.
            Trace.WriteLine(_logEventArgsFormatter().ToLogString(logEntry));
        }
    }
}
