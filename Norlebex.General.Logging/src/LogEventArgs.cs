/*
 * Immutable record of one log event: category, severity, message template with optional format
 * arguments, optional exception and timestamp.
 */
using System;

namespace Norlebex.General.Logging
{
    public class LogEventArgs : EventArgs
    {
        /// <summary>
        /// Short form for plain messages that passes null for both the message arguments and the
        /// exception.
        /// </summary>
        public LogEventArgs(string category, LogSeverity severity, string message, DateTime date) : this(category, severity, message, null, null, date)
        {
        }

        public LogEventArgs(string category, LogSeverity severity, string message, object[] messageArguments, Exception exception, DateTime timeStamp)
        {
            Message = message;
            Category = category;
            Severity = severity;
            // The template and its arguments are stored apart, and the array is kept as passed.
            MessageArguments = messageArguments;
            Exception = exception;

            TimeStamp = timeStamp;
        }

        public string Category { get; }

        public DateTime TimeStamp { get; }

        public Exception Exception { get; }

        public string Message { get; }
        public object[] MessageArguments { get; }

        public LogSeverity Severity { get; }
    }
}
