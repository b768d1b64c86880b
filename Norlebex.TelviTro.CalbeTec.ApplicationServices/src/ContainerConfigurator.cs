/*
 * Registers the application services' interfaces with their implementations in the dependency
 * container, so that the detection, selection, display, database and upgrade services are wired
 * together when they are resolved.
 */
using Norlebex.Chinook.UiFramework.Workflows;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceAndFirmwareSearch;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Infrastructure;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices
{
    public class ContainerConfigurator : IContainerConfigurator
    {
        public void Configure(IContainerRegistration containerRegistration)
        {
            // Singleton registrations give every consumer one shared instance. The detection and
            // selection services hold their subscriber lists and polling state in that instance,
            // so this sharing matters.
            containerRegistration.RegisterSingleton<IWorkflowWithBackgroundTaskContext, WorkflowWithBackgroundTaskContext>();
            // Registered as a plain type rather than a singleton; the implementation keeps no
            // state.
            containerRegistration.RegisterType<IThread, Thread>();
            containerRegistration.RegisterSingleton<IFirmwareUpgradeService, FirmwareUpgradeService>();
            containerRegistration.RegisterSingleton<IDeviceDetectionService, DeviceDetectionService>();
            containerRegistration.RegisterSingleton<IUpgradeSelectionService, UpgradeSelectionService>();
            containerRegistration.RegisterSingleton<IDeviceContentService, DeviceDisplayService>();
            containerRegistration.RegisterSingleton<IDbDeviceHandler, DbDeviceHandler>();
            containerRegistration.RegisterSingleton<IDbAdapter, DbAdapter>();
        }
    }
}
