using System;
using System.Linq;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPlink;

namespace Norlebex.TelviTro.Platform.Device.Devices.Common
{
    /// <summary>
    /// The WAPlink commands. Framing: a request report is [report ID 0][command][payload]; the
    /// answer is [report ID 0][command][status][payload], status 0 meaning success. Numbers are
    /// little-endian.
    /// </summary>
    public static class WAPlinkCommandImpl
    {
        private const byte GetAccessoryInfoCommand = 0x01;
        private const byte ReadDataCommand = 0x02;
        private const byte WriteDataCommand = 0x03;
        private const byte RebootCommand = 0x04;
        private const byte PingCommand = 0x05;
        private const byte StopSynchroCommand = 0x06;
        private const byte SetShipModeCommand = 0x07;

        private const int StatusOffset = 2;
        private const int PayloadOffset = 3;

        /// <summary>
        /// Answer payload: internal ID (4), version major, intermediate, minor (1 each), version
        /// dev (2), device type (2), layout version, common layout version, ISRU flag (1 each), serial number (ASCII).
        /// </summary>
        internal static AccessoryInfo GetAccessoryInfo(WAPlinkBaseDevice device, out int layoutVersion, out int commonLayoutVersion, out bool isISRU)
        {
            var answer = Transact(device, GetAccessoryInfoCommand);
            Check(answer);
            layoutVersion = answer[PayloadOffset + 11];
            commonLayoutVersion = answer[PayloadOffset + 12];
            isISRU = answer[PayloadOffset + 13] != 0;
            return new AccessoryInfo
            {
                InternalId = BitConverter.ToUInt32(answer, PayloadOffset),
                VersionMajor = answer[PayloadOffset + 4],
                VersionIntermediate = answer[PayloadOffset + 5],
                VersionMinor = answer[PayloadOffset + 6],
                VersionDev = BitConverter.ToUInt16(answer, PayloadOffset + 7),
                DeviceType = BitConverter.ToUInt16(answer, PayloadOffset + 9),
                DeviceSerialNumber = System.Text.Encoding.ASCII.GetString(answer, PayloadOffset + 14, answer.Length - PayloadOffset - 14).TrimEnd('\0')
            };
        }

        /// <summary>
        /// Reads a configuration item by index; null if the catalog or the device does not know it.
        /// Answer payload: index (2), length (1), data.
        /// </summary>
        public static ConfigItem ReadData(WAPlinkBaseDevice device, ushort index)
        {
            var item = ConfigItems.GetItem(index);
            if (item == null)
            {
                return null;
            }
            var answer = Transact(device, ReadDataCommand, BitConverter.GetBytes(index));
            if (answer[StatusOffset] != 0)
            {
                return null;
            }
            item.Data = answer.Skip(PayloadOffset + 3).Take(answer[PayloadOffset + 2]).ToArray();
            return item;
        }

        /// <summary>
        /// Writes a configuration item. Request payload: index (2), length (1), data.
        /// </summary>
        public static bool WriteData(WAPlinkBaseDevice device, ConfigItem item)
        {
            var data = item.Data;
            return Transact(device, WriteDataCommand, BitConverter.GetBytes(item.Index).Concat(new[] { (byte)data.Length }).Concat(data).ToArray())[StatusOffset] == 0;
        }

        /// <summary>
        /// Reboots the device; the mode byte is the reboot type. The device leaves the bus for a while.
        /// </summary>
        public static bool RebootInMode(WAPlinkBaseDevice device, RebootType type)
        {
            return Transact(device, RebootCommand, (byte)type)[StatusOffset] == 0;
        }

        /// <summary>
        /// True if the device echoes the test value. The timeout is sent along for the device.
        /// </summary>
        public static bool Ping(WAPlinkBaseDevice device, ushort timeout, byte testValue)
        {
            var answer = Transact(device, PingCommand, new[] { testValue }.Concat(BitConverter.GetBytes(timeout)).ToArray());
            return answer[StatusOffset] == 0 && answer[PayloadOffset] == testValue;
        }

        public static bool StopSynchro(WAPlinkBaseDevice device)
        {
            return Transact(device, StopSynchroCommand)[StatusOffset] == 0;
        }

        public static bool SetDeviceInShipMode(WAPlinkBaseDevice device, ref byte status, ref SetShipModedFailure failure)
        {
            status = Transact(device, SetShipModeCommand)[StatusOffset];
            failure = status == 0 ? SetShipModedFailure.shipModeNone : SetShipModedFailure.shipModeRefused;
            return status == 0;
        }

        private static byte[] Transact(WAPlinkBaseDevice device, byte command, params byte[] payload)
        {
            lock (device)
            {
                device.HidDevice.Write(new byte[] { 0, command }.Concat(payload).ToArray());
                var answer = device.HidDevice.Read();
                if (answer[1] != command)
                {
                    throw new WAPlinkException("Unexpected answer to WAPlink command " + command);
                }
                return answer;
            }
        }

        private static void Check(byte[] answer)
        {
            if (answer[StatusOffset] != 0)
            {
                throw new WAPlinkException("WAPlink command " + answer[1] + " failed with status " + answer[StatusOffset]);
            }
        }
    }
}
