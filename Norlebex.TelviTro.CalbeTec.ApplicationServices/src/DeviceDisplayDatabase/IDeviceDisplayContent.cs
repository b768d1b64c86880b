/*
 * Read-only view of a device type's id, display name and picture.
 */
using System.Windows.Media;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    public interface IDeviceDisplayContent
    {
        int DeviceTypeId { get; }

        string DeviceName { get; }

        ImageSource DeviceImage { get; }
    }
}
