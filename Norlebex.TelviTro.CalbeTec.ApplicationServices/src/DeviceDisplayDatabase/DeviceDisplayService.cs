/*
 * Supplies the name and picture of the device currently selected for upgrade, caching the database
 * entry for the last device type it saw.
 */
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.General.Presentation.ValueConverters;
using System.Windows.Media;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    public class DeviceDisplayService : IDeviceContentService
    {
        readonly IUpgradeSelectionService _upgradableDevice;
        readonly IDbDeviceHandler _dbDeviceHandler;

        public DeviceDisplayService(IUpgradeSelectionService upgradableDevice, IDbDeviceHandler dbDeviceHandler)
        {
            _upgradableDevice = upgradableDevice;
            _dbDeviceHandler = dbDeviceHandler;
        }

        IDeviceDisplayContent _device;

        public ImageSource GetDeviceImage()
        {
            return GetDevice().DeviceImage;
        }

        public string GetDeviceName()
        {
            return GetDevice().DeviceName;
        }

        IDeviceDisplayContent GetDevice()
        {
            // Reloads when nothing is cached or when the selected device's type differs from the
            // cached one. Callers need a selected device, since Device is null unless exactly one
            // device is detected.
            if (_device.IsNullOrUnsetValue() || _device.DeviceTypeId != _upgradableDevice.Device.Device.Type)
            {
                _device = _dbDeviceHandler.GetDevice(_upgradableDevice.Device.Device.Type);
            }

            return _device;
        }
    }
}
