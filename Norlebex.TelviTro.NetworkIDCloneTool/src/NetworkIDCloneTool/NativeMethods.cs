namespace Norlebex.TelviTro.NetworkIDCloneTool
{
    using System;
    using System.Runtime.InteropServices;

    internal class NativeMethods
    {
        /// <summary>
        /// Posting to this handle sends the message to every top-level window, not to one target
        /// window.
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Registered at class load; every process registering the same name gets the same id, so
        /// separate instances of the tool can signal each other.
        /// </summary>
        public static readonly int WM_SHOWME = RegisterWindowMessage("WM_SHOWME");

        /// <summary>
        /// An explicit static constructor runs the registration at the first use of a member, not
        /// earlier, so a start without user32 only fails where the message is needed.
        /// </summary>
        static NativeMethods()
        {
        }
        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
    }
}
