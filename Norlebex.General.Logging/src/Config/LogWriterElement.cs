using System;
using System.Configuration;
using System.IO;
using Norlebex.General.Logging.Infrastructure;
using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Config
{
    public enum LogWriterType
    {
        File,
        Console,
        Trace,
        EventLog
    }

    /// <summary>
    /// One named writer; a file name is taken relative to the log folder.
    /// </summary>
    public class LogWriterElement : KeyedConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name => (string)this["name"];

        [ConfigurationProperty("type", IsRequired = true)]
        public LogWriterType Type => (LogWriterType)this["type"];

        [ConfigurationProperty("fileName")]
        public string FileName => (string)this["fileName"];

        /// <summary>
        /// Defaults to long.MaxValue, so file length has no practical cap unless configured.
        /// </summary>
        [ConfigurationProperty("maxFileLength", DefaultValue = long.MaxValue)]
        public long MaxFileLength => (long)this["maxFileLength"];

        [ConfigurationProperty("maxBackupFileCount", DefaultValue = 0)]
        public int MaxBackupFileCount => (int)this["maxBackupFileCount"];

        [ConfigurationProperty("canSplitData", DefaultValue = false)]
        public bool CanSplitData => (bool)this["canSplitData"];

        [ConfigurationProperty("eventSource")]
        public string EventSource => (string)this["eventSource"];

        public override object Key => Name;

        public void Register(ILogFacilitiesManagerConfiguration configuration)
        {
            // A method group: each writer calls this delegate later to get its formatter, instead
            // of receiving a formatter now.
            Func<ILogEventArgsFormatter> formatter = configuration.ResolveLogEventArgsFormatter;
            // A value outside these four cases registers nothing.
            switch (Type)
            {
                case LogWriterType.File:
                    // The folder arrives only when the factory runs, and Path.Combine joins it
                    // then. An absolute FileName replaces the folder.
                    configuration.RegisterLogWriter(Name, folder => new FileLogWriter(formatter, Path.Combine(folder, FileName), MaxFileLength, MaxBackupFileCount, CanSplitData));
                    break;
                case LogWriterType.Console:
                    // The console, trace and event log writers ignore the folder and the file
                    // settings.
                    configuration.RegisterLogWriter(Name, folder => new ConsoleLogWriter(formatter));
                    break;
                case LogWriterType.Trace:
                    configuration.RegisterLogWriter(Name, folder => new TraceLogWriter(formatter));
                    break;
                case LogWriterType.EventLog:
                    // EventSource matters only for this writer type.
                    configuration.RegisterLogWriter(Name, folder => new EventLogWriter(formatter, EventSource));
                    break;
            }
        }
    }
}
