/*
 * Carries the window source and the rectangle taken from a DPI_CHANGED message's lParam, which is
 * the size and position Windows suggests for the window at its new DPI.
 */
using System;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public class DpiChangedMessageReceivedEventArgs : EventArgs
    {
        public DpiChangedMessageReceivedEventArgs(IHwndSource hwndSource, NativeMethods.RECT rect)
        {
            HwndSource = hwndSource;
            Rect = rect;
        }

        public IHwndSource HwndSource { get; private set; }

        public NativeMethods.RECT Rect { get; private set; }
    }
}
