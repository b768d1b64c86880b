/*
 * Looks up a device's display content by its numeric device type.
 */
namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    public interface IDbDeviceHandler
    {
        IDeviceDisplayContent GetDevice(int deviceTypeId);
    }
}
