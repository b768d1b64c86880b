/*
 * Registers the user interface services, mapping each interface to its class with
 * RegisterSingleton. The constructor of DialogWindowService takes an IWindowResourceProvider, so
 * the container must be able to resolve one.
 */
using Norlebex.Chinook.UserInterface;
using Norlebex.TelviTro.Platform.Library.Presentation.DpiScaling;
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;

namespace Norlebex.TelviTro.Platform.UserInterface
{
    /// <summary>
    /// Registers the dialog windows and the per-monitor DPI scaling.
    /// </summary>
    public class ContainerConfigurator
    {
        public void Configure(IContainerRegistration containerRegistration)
        {
            containerRegistration.RegisterSingleton<IDialogWindowService, DialogWindowService>();
            containerRegistration.RegisterSingleton<IPerMonitorWindowScalerFactory, PerMonitorWindowScalerFactory>();
        }
    }
}
