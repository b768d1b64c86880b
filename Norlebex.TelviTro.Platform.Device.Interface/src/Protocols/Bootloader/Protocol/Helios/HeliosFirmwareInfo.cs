namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.Bootloader.Protocol.Helios
{
    /// <summary>
    /// The bootloader's answer to GetVersion; a device type of 0 means the read failed.
    /// </summary>
    public struct HeliosFirmwareInfo
    {
        public byte _version;
        public byte _revision;
        public byte _minor_revision;
        public uint _deviceType;
        public uint _deviceUID;
    }
}
