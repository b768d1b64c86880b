/*
 * Relays the shell window's Closing event to MainWindowClosing subscribers and passes its
 * CancelEventArgs on unchanged.
 */
using System;
using System.ComponentModel;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;

namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    public class ApplicationEventBus : IApplicationEventBus
    {
        /// <summary>
        /// Because of the empty initial handler, the event can be raised with no subscribers and
        /// without a null check.
        /// </summary>
        public event EventHandler<CancelEventArgs> MainWindowClosing = delegate { };

        public void RaiseMainWindowClosing(object sender, CancelEventArgs args)
        {
            MainWindowClosing(sender, args);
        }
    }
}
