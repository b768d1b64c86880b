/*
 * Sets what a monitor lookup returns when no monitor matches.
 */
namespace Norlebex.General.Presentation.Win32
{
    public enum MonitorFlags : uint
    {
        MONITOR_DEFAULTTONULL = 0,
        MONITOR_DEFAULTTOPRIMARY = 1,
        MONITOR_DEFAULTTONEAREST = 2
    }
}
