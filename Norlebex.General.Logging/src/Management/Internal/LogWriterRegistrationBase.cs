/*
 * Common contract for a registered writer: get-or-create on demand, and disposal.
 */
using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Management.Internal
{
    public abstract class LogWriterRegistrationBase
    {
        public abstract void DisposeLogWriter();
        public abstract ILogWriter GetOrCreateLogWriter();
    }
}
