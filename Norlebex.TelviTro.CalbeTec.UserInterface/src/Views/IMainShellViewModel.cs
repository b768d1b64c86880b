/*
 * Contract for the main shell's data: its region manager, the user interface environment and the
 * settings view model.
 */
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;
using Norlebex.General.Presentation.Composite;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    public interface IMainShellViewModel
    {
        IRegionManager RegionManager { get; }

        IUserInterfaceEnvironment UserInterfaceEnvironment { get; }

        ISettingsViewModel Settings { get; }
    }
}
