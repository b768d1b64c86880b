/*
 * Platform invoke declarations into user32 and gdi32 for system metrics, device contexts and their
 * capabilities, and the desktop work area.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.General.Presentation.Win32
{
    public static class UnsafeNativeMethods
    {
        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Only the driver name is required; the defaults pass null for the device, the output and
        /// the mode. A context made here is freed with DeleteDC.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateDC(string lpszDriver, string lpszDeviceName = null, string lpszOutput = null, IntPtr devMode = default(IntPtr));

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(HandleRef hDC);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(HandleRef hDC, int nIndex);

        /// <summary>
        /// A context from GetDC is given back with ReleaseDC, not DeleteDC.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(HandleRef hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(HandleRef hWnd, HandleRef hDC);

        /// <summary>
        /// nAction selects the query; with SPI_GETWORKAREA the result is written into rc.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SystemParametersInfo(int nAction, int nParam, ref NativeMethods.RECT rc, int nUpdate);
    }
}
