/*
 * Callers read and set the process DPI awareness, get the DPI of a window, of a monitor or of the
 * primary monitor, and get the matrices that convert coordinates to and from device pixels.
 */
using System;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    /// <summary>
    /// The operating system's per-monitor DPI functions.
    /// </summary>
    public interface IDpiApi
    {
        ProcessDpiAwareness GetPerMonitorDpiAware();

        bool SetPerMonitorDpiAware();

        Dpi2D GetCompositionDpi(IHwndSource hwndSource);

        IScaling2D GetWindowScaling(IHwndSource hwndSource);

        Dpi2D GetWindowDpi(IntPtr hWnd);

        Dpi2D GetPrimaryMonitorDpi();

        Dpi2D GetMonitorDpi(IntPtr hMonitor);
    }
}
