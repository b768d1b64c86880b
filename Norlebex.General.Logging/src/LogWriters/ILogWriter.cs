/*
 * Contract for a sink that receives log entries as LogEventArgs.
 */
namespace Norlebex.General.Logging.LogWriters
{
    public interface ILogWriter
    {
        void WriteLog(LogEventArgs logEntry);
    }
}
