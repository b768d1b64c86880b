using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.UserInterface.Utilities;
using Norlebex.General.Core;
using Norlebex.General.Presentation;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.UserInterface.Views
{
    /// <remarks>
    /// This class is used in the different Tab controls found in the <see cref="MainContentView"/>. Ideally,
    /// the class would only require a <see cref="UserControl"/> (the .NET name being TabItem) and a name, to create the
    /// tab item. Unfortunately, there does not seem to exist a way to bind the same View to all the Tab controls.
    /// Thus, this class is truly needed.
    /// </remarks>
    public class MainScreenItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tabName">Tab name, the one displayed for each tab item.</param>
        /// <param name="viewModel">ViewModel used with the <see cref="MainContentView"/> which displays the individual 
        /// TabItems.</param>
        /// <param name="tabIcon">Icon that symbolizes individual tab</param>
        public MainScreenItem(string tabName, IMainScreenViewModel viewModel, MainTabIcon tabIcon)
        {
            // Rejects null, empty or whitespace-only tab names and a null view model before any
            // field is set. The icon is not checked here.
            Guard.AssertIsTrue(!string.IsNullOrWhiteSpace(tabName));
            Guard.AssertIsTrue(viewModel != null);

            _tabName = tabName;
            _viewModel = viewModel;
            _tabIcon = tabIcon;
        }

        /// <summary>
        /// Has no change notification because the name is fixed at construction.
        /// </summary>
        public string TabName
        {
            get { return this._tabName; }
        }

        /// <summary>
        /// Property is used to set the data context.
        /// </summary>
        public IMainScreenViewModel ViewModel
        {
            get { return _viewModel; }
        }


        /// <summary>
        /// Is used to set the event IsSelected on one of the ViewItems.
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                // Notify is called on every set, even when the value does not change. The string
                // must match the property name, or bound views will not see the change.
                this.PropertyChanged.Notify(this, "IsSelected");
            }
        }

        /// <summary>
        /// Is used by Xaml to access the TabIcon property from the ViewItems.
        /// </summary>
        public MainTabIcon TabIcon
        {
            get { return _tabIcon; }
        }

        /// <summary>
        /// Implementation of interface.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Private Fields

        /// <summary>
        /// Only the selection state is mutable. The other fields are readonly, so they never need a
        /// change notification.
        /// </summary>
        private readonly String _tabName;
        private readonly IMainScreenViewModel _viewModel;
        private readonly MainTabIcon _tabIcon;
        private bool _isSelected;

        #endregion
    }
}
