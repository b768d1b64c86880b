/*
 * Contract that resolves the writer for a category, giving back the severity and adjusted category
 * through out parameters, and registers pattern and default assignments.
 */
using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Management
{
    public interface ILogServiceManager
    {
        ILogWriter ResolveLogWriter(string logServiceCategory, out LogSeverity severity, out string adjustedLogServiceCategory);

        void RegisterDefaultAssignment(string defaultLogWriterName);

        void RegisterAssignment(string logServiceCategoryPattern, string logWriterName, LogSeverity? serviceSeverity);
    }
}
