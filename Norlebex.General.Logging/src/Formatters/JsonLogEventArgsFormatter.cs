using System.Globalization;
using System.Text;

namespace Norlebex.General.Logging.Formatters
{
    /// <summary>
    /// One JSON object per entry, without episode tags.
    /// </summary>
    public class JsonLogEventArgsFormatter : ILogEventArgsFormatter
    {
        public string LoggingEntryDelimiter => string.Empty;

        public string LoggingEpisodeBeginTag => string.Empty;

        public string LoggingEpisodeEndTag => string.Empty;

        public string ToLogString(LogEventArgs logEventArgs)
        {
            var message = logEventArgs.MessageArguments == null || logEventArgs.MessageArguments.Length == 0
                ? logEventArgs.Message
                : logEventArgs.Message.Invariant(logEventArgs.MessageArguments);
            // Doubled braces are literal braces in the format. Every value is quoted beforehand,
            // so a missing exception becomes JSON null.
            return "{{\"timeStamp\":{0},\"severity\":{1},\"category\":{2},\"message\":{3},\"exception\":{4}}}".Invariant(
                Quote(logEventArgs.TimeStamp.ToString("o", CultureInfo.InvariantCulture)), Quote(logEventArgs.Severity.ToString()),
                Quote(logEventArgs.Category), Quote(message), Quote(logEventArgs.Exception?.ToString()));
        }

        /// <summary>
        /// A null value becomes the bare literal null, not a quoted string.
        /// </summary>
        private static string Quote(string value)
        {
            if (value == null)
            {
                return "null";
            }
            var builder = new StringBuilder("\"");
            foreach (var c in value)
            {
                // Quote and backslash are the characters that would end or break a JSON string.
                if (c == '"' || c == '\\')
                {
                    builder.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.Append('"').ToString();
        }
    }
}
