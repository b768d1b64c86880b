/*
 * Wraps a platform device behind the upgrade interface. Its firmware version and displayed serial
 * number are read straight from the wrapped device on each access.
 */
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Common
{
    public class UpgradableDevice : IUpgradableDevice
    {
        public UpgradableDevice(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }

        public FirmwareVersion FirmwareVersion => Device.FirmwareVersion;

        public string SerialNumber => Device.DisplayedSerialNumber;
    }
}
