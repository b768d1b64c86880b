/*
 * Central entry point that owns a LogWriterContainer and a LogServiceManager and passes itself to
 * both as log folder provider and global configuration, so they read its LogFolder, severities and
 * enabled flag when they resolve writers. Registration calls are forwarded unchanged.
 * ResolveNamedLogWriter asks the service manager for a writer, an adjusted category and an
 * effective severity and wraps them together. The formatter type may be set once, and the
 * formatter is built on first request and cached until the type or configuration changes.
 */
using System;
using Norlebex.General.Logging.Formatters;
using Norlebex.General.Logging.LogWriters;
using Norlebex.General.Logging.Management;

namespace Norlebex.General.Logging.Infrastructure
{
    public sealed class LogFacilitiesManager : ILogFacilitiesManager, ILogFolderProvider, ILogFacilitiesManagerConfiguration, IGlobalLogConfiguration ,IDisposable
    {
        private readonly LogWriterContainer _container;
        private readonly LogServiceManager _logServiceManager;

        private LogEventFormatter _logEventFormatterType;
        private LogEventFormatterConfiguration _logEventFormatterConfiguration;
        private bool _disposed;

        public LogFacilitiesManager(string logFolder, ICategoryNameAdjuster categoryNameAdjuster)
        {
            // The adjuster is checked before the folder, so with both invalid the adjuster's
            // exception is the one raised.
            categoryNameAdjuster.ArgumentNotNull(nameof(categoryNameAdjuster));
            logFolder.ArgumentNotNullOrEmpty(nameof(logFolder));

            LogFolder = logFolder;
            // The same instance is handed over twice, once per interface, so later changes to its
            // properties affect writers and severities resolved afterwards.
            _container = new LogWriterContainer(this, this);
            _logServiceManager = new LogServiceManager(_container, this, categoryNameAdjuster);
            MinimalSeverity = LogSeverity.Off;
            DefaultServiceSeverity = LogSeverity.Debug;
            IsLoggingEnabled = true;
        }

        public LogSeverity DefaultServiceSeverity { get; set; }

        public bool IsLoggingEnabled { get; set; }

        public string LogFolder { get; private set; }

        public LogSeverity MinimalSeverity { get; set; }

        /// <summary>
        /// The _disposed flag makes repeated calls harmless. Only the container, which holds the
        /// created writers, is disposed.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _container.Dispose();
                _disposed = true;
            }
        }

        public void RegisterAssignment(string logServiceCategoryPattern, string logWriterName, LogSeverity? serviceSeverity)
        {
            _logServiceManager.RegisterAssignment(logServiceCategoryPattern, logWriterName, serviceSeverity);
        }

        public void RegisterDefaultAssignment(string defaultLogWriterName)
        {
            _logServiceManager.RegisterDefaultAssignment(defaultLogWriterName);
        }

        public void RegisterLogWriter<T>(string name, Func<string, T> creationCallback)
            where T : class, ILogWriter
        {
            _container.RegisterLogWriter(name, creationCallback);
        }

        public void RegisterLogWriterAssignments(string name, LogWriterAssignment[] assignments)
        {
            _container.RegisterLogWriterAssignments(name, assignments);
        }

        /// <summary>
        /// Throws if a type was already set, then rejects the enum's default value and any value
        /// the enum does not declare. Clearing _formatter makes the next resolve build a formatter
        /// of the new type.
        /// </summary>
        public void SetLogEventFormatterType(LogEventFormatter logEventFormatterType)
        {
            if (_logEventFormatterType!=default(LogEventFormatter))
            {
                throw new InvalidOperationException(FormattableString.Invariant($"Type of log event formatter already defined as {_logEventFormatterType}."));
            }

            if (logEventFormatterType==default(LogEventFormatter) || !Enum.IsDefined(typeof(LogEventFormatter), logEventFormatterType))
            {
                throw new ArgumentException("Type of log event formatter must be defined.");
            }
 
            _logEventFormatterType = logEventFormatterType;
            _formatter = null;
        }

        /// <summary>
        /// Unlike the type, the configuration can be replaced at any time. Clearing the cache makes
        /// the next resolve build a Classic formatter from the new configuration.
        /// </summary>
        public void SetLogEventFormatterConfiguration(LogEventFormatterConfiguration logEventFormatterConfiguration)
        {
            _logEventFormatterConfiguration = logEventFormatterConfiguration;
            _formatter = null;
        }

        /// <summary>
        /// Each call builds a new NamedLogWriter, but the writer inside it comes from the container
        /// and is shared between calls.
        /// </summary>
        public INamedLogWriter ResolveNamedLogWriter(string categoryName)
        {
            LogSeverity severity;
            string adjustedCategoryName;
            return new NamedLogWriter(_logServiceManager.ResolveLogWriter(categoryName, out severity, out adjustedCategoryName), adjustedCategoryName, severity);
        }

        /// <summary>
        /// Null until the first resolve and again after either setter runs.
        /// </summary>
        private ILogEventArgsFormatter _formatter;
        public ILogEventArgsFormatter ResolveLogEventArgsFormatter()
        {
            if (_formatter != null)
            {
                return _formatter;
            }

            switch (_logEventFormatterType)
            {
                case LogEventFormatter.Classic:
                    return _formatter = (new ClassicLogEventArgsFormatter(_logEventFormatterConfiguration));
                case LogEventFormatter.Json:
                    return _formatter = (new JsonLogEventArgsFormatter());
                default:
                    // Reached while no type has been set, so SetLogEventFormatterType must be
                    // called before the first formatter is requested.
                    throw new InvalidOperationException();
            }
        }
    }
}
