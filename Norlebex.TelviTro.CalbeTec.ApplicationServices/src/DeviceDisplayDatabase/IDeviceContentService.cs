using System.Windows.Media;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase
{
    /// <summary>
    /// The name and picture of the selected device.
    /// </summary>
    public interface IDeviceContentService
    {
        ImageSource GetDeviceImage();

        string GetDeviceName();
    }
}
