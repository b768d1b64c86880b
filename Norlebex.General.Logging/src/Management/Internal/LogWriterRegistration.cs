/*
 * Single registered writer, created on first use by calling the creation callback with the log
 * folder.
 */
using System;

using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Management.Internal
{
    public class LogWriterRegistration : LogWriterRegistrationBase
    {
        private readonly Lazy<ILogWriter> _logWriter;

        public LogWriterRegistration(ILogFolderProvider logFolderProvider, Func<string, ILogWriter> originalCreationCallback)
        {
            // The folder is read when the writer is first created, not when it is registered.
            _logWriter = new Lazy<ILogWriter>(() => originalCreationCallback(logFolderProvider.LogFolder));
        }

        public override void DisposeLogWriter()
        {
            // The IsValueCreated check avoids creating a writer only to dispose it. Writers that
            // are not IDisposable are left alone.
            if (_logWriter.IsValueCreated)
            {
                (_logWriter.Value as IDisposable)?.Dispose();
            }
        }

        public override ILogWriter GetOrCreateLogWriter()
        {
            return _logWriter.Value;
        }
    }
}
