using System;
using System.Configuration;

namespace Norlebex.General.Logging.Config
{
    /// <summary>
    /// Routes the categories that match a pattern to a writer or writer set; the first match wins.
    /// </summary>
    public class AssignmentElement : KeyedConfigurationElement
    {
        [ConfigurationProperty("categoryPattern", IsRequired = true, IsKey = true)]
        public string CategoryPattern => (string)this["categoryPattern"];

        [ConfigurationProperty("logWriterName", IsRequired = true)]
        public string LogWriterName => (string)this["logWriterName"];

        /// <summary>
        /// The service severity; empty keeps the default.
        /// </summary>
        [ConfigurationProperty("severity", DefaultValue = "")]
        public string Severity => (string)this["severity"];

        public override object Key => CategoryPattern;

        public LogSeverity? ServiceSeverity => Severity.Length == 0 ? null : (LogSeverity)Enum.Parse(typeof(LogSeverity), Severity, true);
    }
}
