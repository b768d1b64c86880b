using System;
using System.IO;
using System.Linq;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.Bootloader.Protocol.Helios
{
    /// <summary>
    /// The Helios bootloader commands (framing: <see cref="HeliosPacket"/>).
    /// </summary>
    public static class HeliosBootloaderCommandsImpl
    {
        private const byte GetVersionCommand = 0x10;
        private const byte RebootCommand = 0x11;
        private const byte ReadChecksumCommand = 0x12;
        private const byte StartDownloadCommand = 0x13;
        private const byte DataBlockCommand = 0x14;
        private const byte EndDownloadCommand = 0x15;

        /// <summary>
        /// Data bytes per block: a report holds 64 bytes after the report ID, less command, offset and length.
        /// </summary>
        private const int BlockSize = 56;

        /// <summary>
        /// Answer payload: version, revision, minor revision (1 each), device type (4), device UID (4).
        /// </summary>
        public static HeliosFirmwareInfo GetVersion(IHeliosBootloaderBaseClass device)
        {
            var answer = Transact(device, GetVersionCommand);
            var payload = HeliosPacket.PayloadOffset;
            return answer[HeliosPacket.StatusOffset] != 0 ? new HeliosFirmwareInfo() : new HeliosFirmwareInfo
            {
                _version = answer[payload],
                _revision = answer[payload + 1],
                _minor_revision = answer[payload + 2],
                _deviceType = BitConverter.ToUInt32(answer, payload + 3),
                _deviceUID = BitConverter.ToUInt32(answer, payload + 7)
            };
        }

        /// <summary>
        /// Mode 0 starts the firmware, 1 the bootloader, 2 the bootloader in its lowest power mode.
        /// </summary>
        public static bool RebootInMode(IHeliosBootloaderBaseClass device, byte mode)
        {
            return Transact(device, RebootCommand, mode)[HeliosPacket.StatusOffset] == 0;
        }

        public static HeliosFirmwareChecksum ReadChecksum(IHeliosBootloaderBaseClass device, uint startAddress, uint size)
        {
            var answer = Transact(device, ReadChecksumCommand, BitConverter.GetBytes(startAddress).Concat(BitConverter.GetBytes(size)).ToArray());
            return answer[HeliosPacket.StatusOffset] != 0 ? null : new HeliosFirmwareChecksum(BitConverter.ToUInt32(answer, HeliosPacket.PayloadOffset));
        }

        /// <summary>
        /// Describes the image and counts its installation steps; false if the helper generation cannot install it.
        /// </summary>
        public static bool GetInfoAboutHeliosFile(FileInfo file, uint dllGeneration, ref string imageInfos, ref uint nbOfSteps)
        {
            var image = new HeliosFirmwareImage(file);
            if (image.Generation > dllGeneration)
            {
                return false;
            }
            imageInfos = string.Format("device type {0}, version {1}", image.DeviceType, string.Join(".", image.Version));
            nbOfSteps = (uint)image.Steps.Length;
            return true;
        }

        /// <summary>
        /// The description of a step, counted from 1.
        /// </summary>
        public static bool GetDetailsAboutCurrentStep(FileInfo file, int dllGeneration, uint actualState, ref string stateDetails)
        {
            var image = new HeliosFirmwareImage(file);
            if (image.Generation > dllGeneration || actualState > image.Steps.Length)
            {
                return false;
            }
            stateDetails = image.Steps[actualState - 1];
            return true;
        }

        /// <summary>
        /// Sends the image: a start packet (device type (4), version (3), length (4), checksum (4)),
        /// the data in blocks (offset (4), length (1), data), then an end packet, which the device
        /// refuses if the data does not match the checksum. Progress runs from the current
        /// percentage to <paramref name="nMaxStepsDuringFWUpdate"/>, and the step advances with it.
        /// </summary>
        public static bool DownloadFirmware(IHeliosBootloaderBaseClass device, FileInfo file, uint dllGeneration, string sHeliosSerial, DownloadProgress cb, ref uint currentPercentage, ref int currentProgressStep, int totalProgressSteps, uint nMaxStepsDuringFWUpdate)
        {
            var image = new HeliosFirmwareImage(file);
            if (image.Generation > dllGeneration)
            {
                return false;
            }
            var start = BitConverter.GetBytes(image.DeviceType).Concat(image.Version).Concat(BitConverter.GetBytes(image.Data.Length)).Concat(BitConverter.GetBytes(image.Checksum));
            if (Transact(device, StartDownloadCommand, start.ToArray())[HeliosPacket.StatusOffset] != 0)
            {
                return false;
            }

            var firstPercentage = currentPercentage;
            for (var offset = 0; offset < image.Data.Length; offset += BlockSize)
            {
                var block = image.Data.Skip(offset).Take(BlockSize).ToArray();
                if (Transact(device, DataBlockCommand, BitConverter.GetBytes(offset).Concat(new[] { (byte)block.Length }).Concat(block).ToArray())[HeliosPacket.StatusOffset] != 0)
                {
                    return false;
                }
                var sent = (long)offset + block.Length;
                currentPercentage = (uint)(firstPercentage + (nMaxStepsDuringFWUpdate - firstPercentage) * sent / image.Data.Length);
                currentProgressStep = (int)Math.Min(totalProgressSteps, 1 + totalProgressSteps * sent / (image.Data.Length + 1));
                string details = null;
                GetDetailsAboutCurrentStep(file, (int)dllGeneration, (uint)currentProgressStep, ref details);
                cb(currentPercentage, sHeliosSerial + ": " + details);
            }
            return Transact(device, EndDownloadCommand)[HeliosPacket.StatusOffset] == 0;
        }

        private static byte[] Transact(IHeliosBootloaderBaseClass device, byte command, params byte[] payload)
        {
            lock (device)
            {
                device.HidDevice.Write(HeliosPacket.Build(command, payload));
                var answer = device.HidDevice.Read();
                if (answer[1] != command)
                {
                    throw new InvalidOperationException("Unexpected answer to Helios bootloader command " + command);
                }
                return answer;
            }
        }
    }
}
