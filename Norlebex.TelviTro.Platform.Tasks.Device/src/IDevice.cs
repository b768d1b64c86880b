namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    /// <summary>
    /// A snapshot of one attached device.
    /// </summary>
    public interface IDevice
    {
        uint Id { get; }

        /// <summary>
        /// The accessory type code.
        /// </summary>
        ushort Type { get; }

        FirmwareVersion FirmwareVersion { get; }

        string DisplayedSerialNumber { get; }
    }
}
