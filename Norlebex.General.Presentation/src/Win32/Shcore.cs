/*
 * Platform invoke declarations into shcore that read and set a process's DPI awareness and read a
 * monitor's DPI; each returns an HResult to check with IsFailed.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.General.Presentation.Win32
{
    public static class Shcore
    {
        [DllImport("shcore.dll")]
        public static extern HResult GetProcessDpiAwareness(IntPtr hprocess, out ProcessDpiAwareness value);

        [DllImport("shcore.dll")]
        public static extern HResult SetProcessDpiAwareness(ProcessDpiAwareness value);

        [DllImport("shcore.dll")]
        public static extern HResult GetDpiForMonitor(IntPtr hmonitor, MonitorDpiType dpiType, out uint dpiX, out uint dpiY);
    }
}
