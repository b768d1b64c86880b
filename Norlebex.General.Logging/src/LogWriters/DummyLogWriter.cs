/*
 * Log writer that discards every event, returned when no default writer is registered.
 */
namespace Norlebex.General.Logging.LogWriters
{
    public class DummyLogWriter : ILogWriter
    {
        public void WriteLog(LogEventArgs logEntry)
        {
        }
    }
}
