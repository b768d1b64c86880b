using System.Collections.Generic;

namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    public interface IDeviceAccessorService
    {
        /// <summary>
        /// The attached devices; with <paramref name="applicationDevicesOnly"/> a device in its bootloader is left out.
        /// </summary>
        IList<IDevice> DetectUsbDevice(bool applicationDevicesOnly);
    }
}
