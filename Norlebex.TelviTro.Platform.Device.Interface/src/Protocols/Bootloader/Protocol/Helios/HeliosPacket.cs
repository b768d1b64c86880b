using System.Linq;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.Bootloader.Protocol.Helios
{
    /// <summary>
    /// A Helios bootloader packet: [report ID][command][payload]. The answer is
    /// [report ID][command][status][payload], status 0 meaning success; numbers are little-endian.
    /// </summary>
    public static class HeliosPacket
    {
        public const int StatusOffset = 2;
        public const int PayloadOffset = 3;

        /// <summary>
        /// The HID report ID of bootloader packets.
        /// </summary>
        public static byte ReportID { get; set; }

        internal static byte[] Build(byte command, params byte[] payload)
        {
            return new[] { ReportID, command }.Concat(payload).ToArray();
        }
    }
}
