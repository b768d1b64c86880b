namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.Bootloader.Protocol.Helios
{
    /// <summary>
    /// The checksum of a memory area: the sum of its bytes.
    /// </summary>
    public class HeliosFirmwareChecksum
    {
        public HeliosFirmwareChecksum(uint checksum)
        {
            Checksum = checksum;
        }

        public uint Checksum { get; }
    }
}
