/*
 * An immutable IDevice whose four values are fixed by its constructor; DeviceAccessorService
 * builds one for each detected device.
 */
namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    internal class Device : IDevice
    {
        public Device(uint id, ushort type, FirmwareVersion firmwareVersion, string displayedSerialNumber)
        {
            Id = id;
            Type = type;
            FirmwareVersion = firmwareVersion;
            DisplayedSerialNumber = displayedSerialNumber;
        }

        public uint Id { get; }

        public ushort Type { get; }

        public FirmwareVersion FirmwareVersion { get; }

        public string DisplayedSerialNumber { get; }
    }
}
