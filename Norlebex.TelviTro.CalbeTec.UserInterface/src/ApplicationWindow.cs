using System;
using System.Runtime.InteropServices;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;
using Norlebex.General.Presentation.Windows;

namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    /// <summary>
    /// Base class for windows that need to be able to be shown when a message is broadcast by another instance of the application.
    /// </summary>
    public class ApplicationWindow : ChromeWindow
    {
        /// <summary>
        /// Posts the registered show message to every top-level window; returns false if posting
        /// failed or threw.
        /// </summary>
        public static bool SendShowApplicationWindow()
        {
            return NativeMethods.PostShowApplicationWindowMessage();
        }

        /// <summary>
        /// The base procedure runs first and its result is returned unchanged, so handling the show
        /// message adds behaviour without changing what the base reports.
        /// </summary>
        protected override IntPtr WindowProc(IntPtr hwnd, WindowMessage msg, IParam wParam, IParam lParam, ref bool handled)
        {
            IntPtr result = base.WindowProc(hwnd, msg, wParam, lParam, ref handled);

            if ((int) msg == NativeMethods.ShowApplicationWindowMessage)
            {
                ShowApplicationWindow();
            }

            return result;
        }

        private void ShowApplicationWindow()
        {
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                // WindowState must be set to "Normal" before calling Activate();
                // otherwise the window is brought to front (Activated), but still in Minimized state.
                WindowState = System.Windows.WindowState.Normal;
            }
            Activate();
        }
        private static class NativeMethods
        {
            private const int HWND_BROADCAST = 0xffff;

            /// <summary>
            /// Registered by name, so every instance that registers the same string gets the same
            /// message id within the session and can recognise the broadcast.
            /// </summary>
            public static readonly int ShowApplicationWindowMessage = RegisterWindowMessage("WM_SHOWDMFIRMWAREUPGRADEAPP");

            public static bool PostShowApplicationWindowMessage()
            {
                // Use PostMessage since a broadcast SendMessage to a hung application will cause the sender to stop responding as well
                try
                {
                    return PostMessage((IntPtr) HWND_BROADCAST, ShowApplicationWindowMessage, IntPtr.Zero, IntPtr.Zero);
                }
                catch
                {
                    // Any failure of the native call is reported as false instead of propagating
                    // to the caller.
                    return false;
                }
            }

            [DllImport("user32", SetLastError = true)]
            private static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

            [DllImport("user32", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern int RegisterWindowMessage(string message);
        }
    }
}
