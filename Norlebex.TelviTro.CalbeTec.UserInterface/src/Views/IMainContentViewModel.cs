/*
 * Exposes a settable CurrentView, which Navigator replaces on each navigation, and raises
 * property-change notifications.
 */
using System.ComponentModel;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    public interface IMainContentViewModel : INotifyPropertyChanged
    {
        object CurrentView { get; set; }
    }
}
