/*
 * A firmware image file together with the device type and version read from its header; all three
 * values are fixed at construction.
 */
using System.IO;

namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    /// <summary>
    /// A firmware image of the firmware store.
    /// </summary>
    public class Firmware
    {
        public Firmware(FileInfo file, ushort deviceType, FirmwareVersion version)
        {
            File = file;
            DeviceType = deviceType;
            Version = version;
        }

        public FileInfo File { get; }

        public ushort DeviceType { get; }

        public FirmwareVersion Version { get; }
    }
}
