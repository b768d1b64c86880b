/*
 * Registration whose writer is a MultiLogWriter, built on first use from several named writers
 * obtained through a provider.
 */
using System;

using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Management.Internal
{
    public sealed class LogWriterAssignmentsRegistration : LogWriterRegistrationBase
    {
        readonly LogWriterAssignment[] _assignments;
        private readonly ILogWriterProvider _logWriterProvider;
        readonly Lazy<MultiLogWriter> _logWriter;

        public LogWriterAssignmentsRegistration(LogWriterAssignment[] assignments, ILogWriterProvider logWriterProvider)
        {
            this._assignments = assignments;
            _logWriterProvider = logWriterProvider;
            _logWriter = new Lazy<MultiLogWriter>(CreateMultiLogWriter);
        }

        public override void DisposeLogWriter()
        {
            // Ignore, a.k.a the dependent LogWriters will be disposed.
        }

        public override ILogWriter GetOrCreateLogWriter()
        {
            return _logWriter.Value;
        }

        /// <summary>
        /// Asks the provider for each assignment in array order. Lazy in its default mode caches an
        /// exception thrown here, so every later GetOrCreateLogWriter call rethrows it.
        /// </summary>
        MultiLogWriter CreateMultiLogWriter()
        {
            var logWriter = new MultiLogWriter();
            foreach (var assignment in _assignments)
            {
                logWriter.Add(_logWriterProvider.GetOrCreateLogWriterForAssignment(assignment));
            }
            return logWriter;
        }

        /// <summary>
        /// Implemented by LogWriterContainer, which wraps each named writer with the assignment's
        /// severity.
        /// </summary>
        public interface ILogWriterProvider
        {
            ILogWriter GetOrCreateLogWriterForAssignment(LogWriterAssignment assignment);
        }
    }
}
