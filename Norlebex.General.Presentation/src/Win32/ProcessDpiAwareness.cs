/*
 * How a process handles DPI: unaware, one system DPI, or per monitor.
 */
namespace Norlebex.General.Presentation.Win32
{
    public enum ProcessDpiAwareness
    {
        PROCESS_DPI_UNAWARE = 0,
        PROCESS_SYSTEM_DPI_AWARE = 1,
        PROCESS_PER_MONITOR_DPI_AWARE = 2
    }
}
