/*
 * Contract for setting up logging, made of global severities and an on switch, log writers
 * registered by name with factory callbacks, and assignments of category patterns to writers. It
 * also sets the event formatter's type and configuration, and resolves the args formatter.
 */
using System;
using Norlebex.General.Logging.Formatters;
using Norlebex.General.Logging.LogWriters;
using Norlebex.General.Logging.Management;

namespace Norlebex.General.Logging.Infrastructure
{
    /// <summary>
    /// The set-up face of the log facilities.
    /// </summary>
    public interface ILogFacilitiesManagerConfiguration
    {
        LogSeverity DefaultServiceSeverity { get; set; }

        LogSeverity MinimalSeverity { get; set; }

        bool IsLoggingEnabled { get; set; }

        /// <summary>
        /// The callback takes a string and returns the writer, which must be a reference type
        /// implementing ILogWriter.
        /// </summary>
        void RegisterLogWriter<T>(string name, Func<string, T> creationCallback) where T : class, ILogWriter;

        void RegisterLogWriterAssignments(string name, LogWriterAssignment[] assignments);

        void RegisterAssignment(string logServiceCategoryPattern, string logWriterName, LogSeverity? serviceSeverity);

        void RegisterDefaultAssignment(string defaultLogWriterName);

        void SetLogEventFormatterType(LogEventFormatter logEventFormatterType);

        void SetLogEventFormatterConfiguration(LogEventFormatterConfiguration logEventFormatterConfiguration);

        ILogEventArgsFormatter ResolveLogEventArgsFormatter();
    }
}
