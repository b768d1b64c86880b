using Norlebex.TelviTro.Platform.Device.Devices.Common;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
    /// <summary>
    /// A device of the Helios platform. Each class overrides Type and TypeDescription.
    /// </summary>
    public abstract class HeliosDevice : WAPlinkBaseDevice
    {
        protected HeliosDevice(HidDevice hidDevice) : base(hidDevice)
        {
        }
    }
}
