/*
 * Sets a window's Desktop Window Manager frame margin and reports the native result code.
 */
using System;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows.DesktopWindowManager
{
    public interface IDwmApi
    {
        HResult SetDwmMargin(IntPtr windowHandle, int margin);
    }
}
