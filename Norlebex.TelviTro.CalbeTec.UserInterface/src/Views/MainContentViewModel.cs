using System.ComponentModel;
using Norlebex.General.Core;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    /// <summary>
    /// The view model of the screen the main content shows; the navigator sets it.
    /// </summary>
    public class MainContentViewModel : IMainContentViewModel
    {
        private object _currentView;

        public event PropertyChangedEventHandler PropertyChanged;

        public object CurrentView
        {
            get { return _currentView; }
            set { PropertyChanged.ChangeAndNotify(ref _currentView, value, this, nameof(CurrentView)); }
        }
    }
}
