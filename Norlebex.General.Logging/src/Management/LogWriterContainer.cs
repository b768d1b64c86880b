/*
 * Name-keyed registry of writer registrations, either a single writer created on first use or a
 * group built from other single writers. Resolve looks a name up and creates its writer if needed.
 * Dispose disposes all created writers and empties the registry. As group provider, the container
 * wraps each member writer in a severity filter. The filter uses Off when logging is disabled,
 * otherwise the member's severity capped by MinimalSeverity.
 */
using System;
using System.Collections.Generic;
using Norlebex.General.Logging.LogWriters;
using Norlebex.General.Logging.Management.Internal;

namespace Norlebex.General.Logging.Management
{
    public sealed class LogWriterContainer : ILogWriterContainer, LogWriterAssignmentsRegistration.ILogWriterProvider, ILogWriterContainerRegistration, IDisposable
    {
        private readonly IGlobalLogConfiguration _globalLogConfiguration;
        private readonly ILogFolderProvider _logFolderProvider;
        private readonly Dictionary<string, LogWriterRegistrationBase> _logWriters = new Dictionary<string, LogWriterRegistrationBase>();

        public LogWriterContainer(ILogFolderProvider logFolderProvider, IGlobalLogConfiguration globalLogConfiguration)
        {
            _logFolderProvider = Guard.ArgumentNotNull(logFolderProvider, nameof(logFolderProvider));
            _globalLogConfiguration = Guard.ArgumentNotNull(globalLogConfiguration, nameof(globalLogConfiguration));
        }

        public void Dispose()
        {
            // Groups ignore this call, while single registrations dispose their own writer.
            // Clearing afterwards makes a later Resolve throw "not registered", and a second
            // Dispose finds nothing to do.
            foreach (var logWriter in _logWriters.Values)
            {
                logWriter.DisposeLogWriter();
            }
            _logWriters.Clear();
        }

        ILogWriter LogWriterAssignmentsRegistration.ILogWriterProvider.GetOrCreateLogWriterForAssignment(LogWriterAssignment assignment)
        {
            var registration = GetLogWriterRegistration(assignment.LogWriterName);
            // Groups may only name single writers, not other groups. This is checked when the
            // group's writer is first built, not when the group is registered.
            if (!(registration is LogWriterRegistration))
            {
                throw new InvalidOperationException("Invalid dependency on {0}. LogWriter assignments cannot point to other assignments!".Invariant(assignment.LogWriterName));
            }

            // Read when the group's writer is built. The group caches that writer, so changing
            // IsLoggingEnabled or MinimalSeverity later does not change its filters. Example:
            // member severity 3 with MinimalSeverity 1 gives 1.
            var severity = LogSeverity.Off;
            if (_globalLogConfiguration.IsLoggingEnabled)
            {
                var minimalSeverity = _globalLogConfiguration.MinimalSeverity;
                severity = assignment.Severity > minimalSeverity ? minimalSeverity : assignment.Severity;
            }

            // A new wrapper is made per group member, but the inner writer belongs to the
            // registration, so groups naming the same writer share it.
            return new SeverityBasedLogWriterWrapper(registration.GetOrCreateLogWriter(), severity);
        }

        public void RegisterLogWriter<T>(string name, Func<string, T> creationCallback) where T : class, ILogWriter
        {
            Guard.ArgumentNotNull(name, nameof(name));
            Guard.ArgumentNotNull(creationCallback, nameof(creationCallback));

            // The class constraint lets Func<string, T> convert to Func<string, ILogWriter>
            // through delegate variance. Dictionary.Add throws on a duplicate name, compared
            // case-sensitively.
            _logWriters.Add(name, new LogWriterRegistration(_logFolderProvider, creationCallback));
        }

        public void RegisterLogWriterAssignments(string name, LogWriterAssignment[] assignments)
        {
            Guard.ArgumentNotNull(name, nameof(name));
            Guard.ArgumentNotNull(assignments, nameof(assignments));

            // Passing this as provider makes group members resolve from this same registry.
            _logWriters.Add(name, new LogWriterAssignmentsRegistration(assignments, this));
        }

        public ILogWriter Resolve(string name)
        {
            Guard.ArgumentNotNull(name, nameof(name));

            return GetLogWriterRegistration(name).GetOrCreateLogWriter();
        }

        LogWriterRegistrationBase GetLogWriterRegistration(string name)
        {
            LogWriterRegistrationBase logWriter;
            if (!_logWriters.TryGetValue(name, out logWriter))
            {
                // An unknown name throws here for Resolve and for group members alike.
                throw new InvalidOperationException("LogWriter with name {0} not registered".Invariant(name));
            }
            return logWriter;
        }
    }
}
