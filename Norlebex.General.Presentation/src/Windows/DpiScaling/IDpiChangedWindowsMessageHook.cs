using System;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    /// <summary>
    /// Watches a window's messages for DPI changes.
    /// </summary>
    public interface IDpiChangedWindowsMessageHook
    {
        /// <summary>
        /// Starts watching; false where per-monitor DPI is not available.
        /// </summary>
        bool Initialize();

        event EventHandler<DpiChangedMessageReceivedEventArgs> DpiChangedMessageReceived;

        event EventHandler<DpiChangedEventArgs> DpiChanged;
    }
}
