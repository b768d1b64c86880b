using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.TelviTro.Platform.Tasks.Infrastructure;

namespace Norlebex.TelviTro.Platform.Tasks
{
    /// <summary>
    /// Registers the device task services, one instance of each.
    /// </summary>
    public class ContainerConfigurator
    {
        public void Configure(IContainerRegistration registration)
        {
            registration.RegisterSingleton<IDeviceAccessorService, DeviceAccessorService>();
            registration.RegisterSingleton<IDeviceFirmwareService, DeviceFirmwareService>();
        }
    }
}
