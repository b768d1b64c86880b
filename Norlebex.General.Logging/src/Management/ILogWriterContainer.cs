/*
 * Contract that looks up a log writer by its name.
 */
using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Management
{
    public interface ILogWriterContainer
    {
        ILogWriter Resolve(string name);
    }
}
