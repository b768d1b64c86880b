using System.Configuration;
using System.Linq;
using Norlebex.General.Logging.Config.LogWriterSets;
using Norlebex.General.Logging.Formatters;
using Norlebex.General.Logging.Infrastructure;

namespace Norlebex.General.Logging.Config
{
    /// <summary>
    /// The "LogConfiguration" section of an application configuration file.
    /// </summary>
    public class LogConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Logging stays on unless the file turns it off.
        /// </summary>
        [ConfigurationProperty("isLoggingEnabled", DefaultValue = true)]
        public bool IsLoggingEnabled => (bool)this["isLoggingEnabled"];

        [ConfigurationProperty("minimalSeverity", DefaultValue = LogSeverity.Off)]
        public LogSeverity MinimalSeverity => (LogSeverity)this["minimalSeverity"];

        [ConfigurationProperty("defaultServiceSeverity", DefaultValue = LogSeverity.Debug)]
        public LogSeverity DefaultServiceSeverity => (LogSeverity)this["defaultServiceSeverity"];

        [ConfigurationProperty("formatter", DefaultValue = LogEventFormatter.Classic)]
        public LogEventFormatter Formatter => (LogEventFormatter)this["formatter"];

        [ConfigurationProperty("timeStampFormat", DefaultValue = LogEventFormatterConfiguration.DefaultTimeStampFormat)]
        public string TimeStampFormat => (string)this["timeStampFormat"];

        [ConfigurationProperty("defaultLogWriter", DefaultValue = "")]
        public string DefaultLogWriter => (string)this["defaultLogWriter"];

        /// <summary>
        /// Without AddItemName, writers and assignments are written as &lt;add&gt; entries.
        /// </summary>
        [ConfigurationProperty("logWriters")]
        public KeyedConfigurationElementCollection<LogWriterElement> LogWriters => (KeyedConfigurationElementCollection<LogWriterElement>)this["logWriters"];

        /// <summary>
        /// AddItemName lets set entries be written as &lt;logWriterSet&gt; instead of &lt;add&gt;.
        /// </summary>
        [ConfigurationProperty("logWriterSets")]
        [ConfigurationCollection(typeof(LogWriterSetElement), AddItemName = "logWriterSet")]
        public KeyedConfigurationElementCollection<LogWriterSetElement> LogWriterSets => (KeyedConfigurationElementCollection<LogWriterSetElement>)this["logWriterSets"];

        [ConfigurationProperty("assignments")]
        public KeyedConfigurationElementCollection<AssignmentElement> Assignments => (KeyedConfigurationElementCollection<AssignmentElement>)this["assignments"];

        /// <summary>
        /// Hands the settings, writers, writer sets and assignments of this section to the log facilities.
        /// </summary>
        public void Configure(ILogFacilitiesManagerConfiguration configuration)
        {
            // Global settings are copied before any writer, set or assignment is registered.
            configuration.IsLoggingEnabled = IsLoggingEnabled;
            configuration.MinimalSeverity = MinimalSeverity;
            configuration.DefaultServiceSeverity = DefaultServiceSeverity;
            configuration.SetLogEventFormatterType(Formatter);
            // Only the time stamp format is set; the other formatter settings keep their defaults.
            configuration.SetLogEventFormatterConfiguration(new LogEventFormatterConfiguration { TimeStampFormat = TimeStampFormat });

            // Each writer element registers itself and picks the writer class from its type.
            foreach (LogWriterElement logWriter in LogWriters)
            {
                logWriter.Register(configuration);
            }
            foreach (LogWriterSetElement logWriterSet in LogWriterSets)
            {
                // Each set is registered under its own name. ToArray converts its assignments
                // before the call.
                configuration.RegisterLogWriterAssignments(logWriterSet.Name, logWriterSet.Assignments.Select(a => a.ToLogWriterAssignment()).ToArray());
            }
            // Assignments are registered in file order, the order that the first-match rule
            // depends on.
            foreach (AssignmentElement assignment in Assignments)
            {
                configuration.RegisterAssignment(assignment.CategoryPattern, assignment.LogWriterName, assignment.ServiceSeverity);
            }
            // Empty, the default, means no default assignment is registered.
            if (DefaultLogWriter.Length != 0)
            {
                configuration.RegisterDefaultAssignment(DefaultLogWriter);
            }
        }
    }
}
