/*
 * Contract that maps a category name to its named log writer.
 */
using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Infrastructure
{
    public interface ILogFacilitiesManager
    {
        INamedLogWriter ResolveNamedLogWriter(string categoryName);
    }
}
