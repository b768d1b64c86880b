/*
 * Looks up a device type's name and image in the product database. When the lookup fails or finds
 * nothing, it returns a fallback entry with a fixed name and no image.
 */
using Norlebex.General.Core.Logging;
using Norlebex.General.Presentation.ValueConverters;
using System.Data.SQLite;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    public class DbDeviceHandler : IDbDeviceHandler
    {

        public DbDeviceHandler(IDbAdapter dbAdapter, [LogServiceName] ILogService logService)
        {
            _dbAdapter = dbAdapter;
            _logService = logService;
        }
        readonly IDbAdapter _dbAdapter;
        readonly ILogService _logService;

        public IDeviceDisplayContent GetDevice(int deviceTypeId)
        {
            IDeviceDisplayContent device = null;

            try
            {
                // Only SQLiteException is caught and logged. The device then stays null and the
                // fallback below applies; any other exception reaches the caller.
                device = _dbAdapter.Select("select DeviceTypeId, ProductName, Image from ProductImage where DeviceTypeId = " + deviceTypeId);
            }
            catch (SQLiteException exception)
            {
                _logService.Warn($"Could not load device from DB", exception);
            }

            //workaround to display text if the image is not available from DB
            if (deviceTypeId == 1099)
            {
                if (!device.IsNullOrUnsetValue()) return device;

                // Fallback entries pass a null image, so DeviceDisplayContent shows its default
                // picture.
                device = new DeviceDisplayContent(deviceTypeId, "TV Connector", null);
                return device;
            }
            else if (deviceTypeId == 1088)
            {
                if (!device.IsNullOrUnsetValue()) return device;

                device = new DeviceDisplayContent(productName: "Charger Case Go", deviceTypeId: deviceTypeId, image: null);
                return device;
            }

            // Any other type id without a database row gets a placeholder name.
            if (!device.IsNullOrUnsetValue()) return device;

            device = new DeviceDisplayContent(deviceTypeId, "Device not recognized properly !", null);
            return device;
        }
    }
}
