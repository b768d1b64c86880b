/*
 * Wraps the Shcore and User32 calls that read or set per-monitor DPI awareness and read the DPI of
 * a monitor, of a window's monitor or of the primary screen, and compares them with the DPI WPF
 * renders at. Monitor and composition lookups fall back to 96 DPI when they cannot get a value,
 * while reading the process awareness throws on failure.
 */
using System;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    internal class DpiApi : IDpiApi
    {
        /// <summary>
        /// 96 DPI is the Windows 100% scale and the base that WPF's device transform factors
        /// multiply.
        /// </summary>
        internal static readonly Dpi2D DefaultDpi = new Dpi2D(96, 96);

        /// <summary>
        /// A null process handle asks for the current process, so no handle is opened.
        /// </summary>
        public ProcessDpiAwareness GetPerMonitorDpiAware()
        {
            ProcessDpiAwareness ret;

            var hResult = Shcore.GetProcessDpiAwareness(
                                        IntPtr.Zero,
                                        out ret);

            // Unlike GetMonitorDpi, this method does not swallow a failure: the HResultException
            // reaches the caller.
            if (hResult != HResult.S_Ok)
                throw new HResultException(hResult, "Unable to read process DPI.");

            return ret;
        }

        public bool SetPerMonitorDpiAware()
        {
            // Any result other than S_Ok gives false, with no detail about the cause.
            return Shcore.SetProcessDpiAwareness(ProcessDpiAwareness.PROCESS_PER_MONITOR_DPI_AWARE) == HResult.S_Ok;
        }

        public Dpi2D GetCompositionDpi(IHwndSource hwndSource)
        {
            // Note: must initialize source before we can use CompositeTarget
            if (hwndSource.CompositionTarget == null)
                return DefaultDpi;

            // Multiplies 96 by the diagonal of the transform, so an M11 of 1.5 gives an X DPI of
            // 144.
            return new Dpi2D(
                        hwndSource.CompositionTarget.TransformToDevice.M11 * DefaultDpi.X,
                        hwndSource.CompositionTarget.TransformToDevice.M22 * DefaultDpi.Y);
        }

        public IScaling2D GetWindowScaling(IHwndSource hwndSource)
        {
            // Divides the DPI of the window's current monitor by the DPI WPF composes at, using
            // Dpi2D's division operator.
            return GetWindowDpi(hwndSource.Handle) / GetCompositionDpi(hwndSource);
        }

        public Dpi2D GetWindowDpi(IntPtr hWnd)
        {
            // MONITOR_DEFAULTTONEAREST maps a window that lies off every monitor to the nearest
            // one, so there is still a monitor to query.
            return GetMonitorDpi(User32.MonitorFromWindow(hWnd, MonitorFlags.MONITOR_DEFAULTTONEAREST));
        }

        public Dpi2D GetPrimaryMonitorDpi()
        {
            return GetMonitorDpi(ScreenInfo.PrimaryScreen.Handle);
        }

        public Dpi2D GetMonitorDpi(IntPtr hMonitor)
        {
            uint dpiX, dpiY;
            var retVal = Shcore.GetDpiForMonitor(hMonitor, MonitorDpiType.MDT_EFFECTIVE_DPI, out dpiX, out dpiY);
            // Effective DPI includes the user's scale setting; on failure the 96 default is
            // returned instead of an error.
            if (retVal.IsFailed)
                return DefaultDpi;
            return new Dpi2D(dpiX, dpiY);
        }
    }
}
