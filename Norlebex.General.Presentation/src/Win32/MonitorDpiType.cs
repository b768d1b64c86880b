/*
 * Selects which kind of DPI a per-monitor DPI query reports.
 */
namespace Norlebex.General.Presentation.Win32
{
    public enum MonitorDpiType
    {
        MDT_EFFECTIVE_DPI = 0,
        MDT_ANGULAR_DPI = 1,
        MDT_RAW_DPI = 2
    }
}
