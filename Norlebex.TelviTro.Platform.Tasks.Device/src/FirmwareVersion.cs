using System;

namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    /// <summary>
    /// A firmware version major.minor.build, packed in a device as major &lt;&lt; 24 | minor &lt;&lt; 16 | build.
    /// </summary>
    public class FirmwareVersion : IComparable<FirmwareVersion>
    {
        public FirmwareVersion(uint packed)
        {
            Major = (byte)(packed >> 24);
            Minor = (byte)(packed >> 16);
            Build = (ushort)packed;
        }

        public byte Major { get; }

        public byte Minor { get; }

        public ushort Build { get; }

        private uint Packed => (uint)Major << 24 | (uint)Minor << 16 | Build;

        /// <summary>
        /// 1 if this version is newer than the other (or the other is null), 0 if equal, -1 if older.
        /// </summary>
        public int CompareTo(FirmwareVersion other)
        {
            return other == null ? 1 : Math.Sign(Packed.CompareTo(other.Packed));
        }

        public override string ToString()
        {
            return Major + "." + Minor + "." + Build;
        }
    }
}
