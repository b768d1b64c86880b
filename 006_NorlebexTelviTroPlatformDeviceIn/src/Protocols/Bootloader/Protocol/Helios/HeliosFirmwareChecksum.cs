namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.Bootloader.Protocol.Helios
{
    /// <summary>
    /// The checksum of a memory area: the sum of its bytes.
    /// </summary>
    public class HeliosFirmwareChecksum
    {
        public HeliosFirmwareChecksum(uint startAddress, uint size, uint checksum)
        {
            StartAddress = startAddress;
            Size = size;
            Checksum = checksum;
        }

        public uint StartAddress { get; }

        public uint Size { get; }

        public uint Checksum { get; }
    }
}
