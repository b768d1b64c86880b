using System;
using System.Globalization;

namespace Norlebex.General.Logging.Formatters
{
    /// <summary>
    /// One text line per entry: time stamp, severity, category and message, then the exception if any.
    /// </summary>
    public class ClassicLogEventArgsFormatter : ILogEventArgsFormatter
    {
        private readonly string _timeStampFormat;

        /// <param name="configuration">The options; null takes the defaults.</param>
        public ClassicLogEventArgsFormatter(LogEventFormatterConfiguration configuration)
        {
            // A null configuration and a null format both fall back to the default format.
            _timeStampFormat = configuration?.TimeStampFormat ?? LogEventFormatterConfiguration.DefaultTimeStampFormat;
        }

        public string LoggingEntryDelimiter => string.Empty;

        /// <summary>
        /// This is evaluated on every read, so the tag carries the time it is requested, in the
        /// invariant form yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        public string LoggingEpisodeBeginTag => "==== log started " + DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " ====";

        public string LoggingEpisodeEndTag => "==== log ended ====";

        public string ToLogString(LogEventArgs logEventArgs)
        {
            // Without arguments the message is used as is, so braces in it are never treated as
            // placeholders.
            var message = logEventArgs.MessageArguments == null || logEventArgs.MessageArguments.Length == 0
                ? logEventArgs.Message
                : logEventArgs.Message.Invariant(logEventArgs.MessageArguments);
            var text = "{0} [{1}] {2}: {3}".Invariant(logEventArgs.TimeStamp.ToString(_timeStampFormat, CultureInfo.InvariantCulture), logEventArgs.Severity, logEventArgs.Category, message);
            // The exception text starts on a line of its own.
            return logEventArgs.Exception == null ? text : text + Environment.NewLine + logEventArgs.Exception;
        }
    }
}
