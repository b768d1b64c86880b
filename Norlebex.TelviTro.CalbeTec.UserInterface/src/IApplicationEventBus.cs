using System;
using System.ComponentModel;

namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    /// <summary>
    /// Application-wide events; a handler of MainWindowClosing can cancel the closing.
    /// </summary>
    public interface IApplicationEventBus
    {
        event EventHandler<CancelEventArgs> MainWindowClosing;

        void RaiseMainWindowClosing(object sender, CancelEventArgs args);
    }
}
