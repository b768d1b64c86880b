using System.Configuration;
using Norlebex.General.Logging.Management;

namespace Norlebex.General.Logging.Config.LogWriterSets
{
    /// <summary>
    /// One member of a writer set: a writer's name and the threshold it gets in the set.
    /// </summary>
    public class LogWriterAssignmentElement : ConfigurationElement
    {
        [ConfigurationProperty("logWriterName", IsRequired = true)]
        public string LogWriterName => (string)this["logWriterName"];

        [ConfigurationProperty("severity", DefaultValue = LogSeverity.Debug)]
        public LogSeverity Severity => (LogSeverity)this["severity"];

        public LogWriterAssignment ToLogWriterAssignment()
        {
            return new LogWriterAssignment(LogWriterName, Severity);
        }
    }
}
