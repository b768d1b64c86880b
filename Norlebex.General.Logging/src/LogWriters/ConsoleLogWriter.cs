/*
 * Writes each log event to the console as one formatted line.
 */
using System;

namespace Norlebex.General.Logging.LogWriters
{
    public class ConsoleLogWriter : ILogWriter
    {
        readonly ILogEventArgsFormatter _logEventArgsFormatter;

        public ConsoleLogWriter(Func<ILogEventArgsFormatter> logEventArgsFormatterFunc)
        {
            // The factory is called once here, so a formatter replaced later in the manager is not
            // seen by this writer.
            _logEventArgsFormatter = logEventArgsFormatterFunc();
        }

        public void WriteLog(LogEventArgs logEntry)
        {
            Console.WriteLine(_logEventArgsFormatter.ToLogString(logEntry));
        }
    }
}
