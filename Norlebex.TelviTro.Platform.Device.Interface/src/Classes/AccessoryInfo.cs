namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// What a WAPlink device tells about itself.
    /// </summary>
    public class AccessoryInfo
    {
        public uint InternalId { get; set; }

        public byte VersionMajor { get; set; }

        public byte VersionIntermediate { get; set; }

        public byte VersionMinor { get; set; }

        public ushort VersionDev { get; set; }

        public ushort DeviceType { get; set; }

        public string DeviceSerialNumber { get; set; }

        /// <summary>
        /// Compares the device's version with the given one: 1 if the device's is newer, 0 if equal, -1 if older.
        /// </summary>
        public int CompareVersionWith(byte major, byte intermediate, byte minor)
        {
            return ((VersionMajor << 16) | (VersionIntermediate << 8) | VersionMinor).CompareTo((major << 16) | (intermediate << 8) | minor);
        }
    }
}
