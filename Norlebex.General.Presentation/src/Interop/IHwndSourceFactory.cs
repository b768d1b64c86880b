/*
 * Contract that gets an IHwndSource from a window handle, a Window, a Visual or a
 * WindowInteropHelper.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Norlebex.General.Presentation.Interop
{
    public interface IHwndSourceFactory
    {
        IHwndSource From(IntPtr hwnd);

        IHwndSource From(Window window);

        IHwndSource From(Visual visual);

        IHwndSource From(WindowInteropHelper windowInteropHelper);
    }
}
