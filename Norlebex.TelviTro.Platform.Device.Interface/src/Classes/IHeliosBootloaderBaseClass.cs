using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// A device in its Helios bootloader; the bootloader commands go through its HID device.
    /// </summary>
    public interface IHeliosBootloaderBaseClass
    {
        HidDevice HidDevice { get; }
    }
}
