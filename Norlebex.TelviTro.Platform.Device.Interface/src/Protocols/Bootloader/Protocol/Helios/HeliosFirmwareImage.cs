using System;
using System.IO;
using System.Linq;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.Bootloader.Protocol.Helios
{
    /// <summary>
    /// A .helios firmware image: "key=value" lines with deviceType, version (major.minor.build),
    /// generation (the lowest Helios helper generation that installs it), one step line per
    /// installation step, checksum (the sum of the data bytes) and data (Base64).
    /// </summary>
    internal class HeliosFirmwareImage
    {
        public HeliosFirmwareImage(FileInfo file)
        {
            var lines = File.ReadAllLines(file.FullName).Where(l => l.Contains('=')).Select(l => l.Split(new[] { '=' }, 2)).ToArray();
            Func<string, string> value = key => lines.First(l => l[0] == key)[1];
            DeviceType = uint.Parse(value("deviceType"));
            Version = value("version").Split('.').Select(byte.Parse).ToArray();
            Generation = uint.Parse(value("generation"));
            Steps = lines.Where(l => l[0] == "step").Select(l => l[1]).ToArray();
            Checksum = uint.Parse(value("checksum"));
            Data = Convert.FromBase64String(value("data"));
        }

        public uint DeviceType { get; }

        public byte[] Version { get; }

        public uint Generation { get; }

        public string[] Steps { get; }

        public uint Checksum { get; }

        public byte[] Data { get; }
    }
}
