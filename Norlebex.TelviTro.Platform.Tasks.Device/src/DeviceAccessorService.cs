/*
 * Lists the attached USB devices as Device snapshots, sorted by Id. A device with configuration
 * and WAPlink access takes its values from configuration items. A Helios bootloader is listed only
 * when applicationDevicesOnly is false.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.TelviTro.Platform.Device.Devices;
using Norlebex.TelviTro.Platform.Device.Devices.Helios;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;

namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    public class DeviceAccessorService : DeviceBaseServices, IDeviceAccessorService
    {
        public IList<IDevice> DetectUsbDevice(bool applicationDevicesOnly)
        {
            var devices = new List<IDevice>();
            foreach (var elrotoDevice in USBDeviceMonitor.Devices)
            {
                if (elrotoDevice is IConfigurationClass configurationDevice && elrotoDevice is IWAPlinkBaseClass waplinkDevice)
                {
                    uint firmwareVersion;
                    // A missing or non-numeric value leaves firmwareVersion at 0, which reads as
                    // 0.0.0.
                    uint.TryParse(GetItemValue(configurationDevice, "FirmwareVersion"), out firmwareVersion);
                    devices.Add(new Device(elrotoDevice.Id, waplinkDevice.AccessoryInfo.DeviceType, new FirmwareVersion(firmwareVersion), GetItemValue(configurationDevice, "DisplayedSerialNumber")));
                }
                else if (!applicationDevicesOnly && elrotoDevice is HeliosBootloaderDevice bootloader)
                {
                    // Packs the parts as major.minor.build; for example, 2, 5 and 17 give
                    // 0x02050011, which reads as 2.5.17. A bootloader reports no serial number.
                    devices.Add(new Device(bootloader.Id, (ushort)bootloader.DeviceType, new FirmwareVersion(bootloader.Version << 24 | bootloader.Revision << 16 | bootloader.MinorRevision), string.Empty));
                }
            }
            return devices.OrderBy(d => d.Id).ToList();
        }
    }
}
