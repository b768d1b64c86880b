// Stand-in (not product code): a simulated HID bus with simulated Roger devices, for machines
// without Windows' setupapi/hid/kernel32. NativeMethods (Platform.Device.Interface, Protocols.HID) hands its calls here.
// The folder named by TELVITRO_SIMULATED_USB holds one file per plugged device (see README.md);
// adding or removing a file plugs or unplugs it, and what a program writes is kept in the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;

namespace Norlebex.TelviTro.Platform.Stubs
{
    internal static class SimulatedHidBus
    {
        public const string FolderVariable = "TELVITRO_SIMULATED_USB";
        public static readonly Guid HidGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");

        /// <summary>
        /// How long a rebooting device stays off the bus.
        /// </summary>
        public static TimeSpan RebootTime = TimeSpan.FromMilliseconds(800);

        private static readonly object Lock = new object();
        private static readonly Dictionary<IntPtr, string[]> InfoSets = new Dictionary<IntPtr, string[]>();
        private static readonly Dictionary<IntPtr, OpenDevice> Handles = new Dictionary<IntPtr, OpenDevice>();
        private static readonly Dictionary<string, DateTime> OfflineUntil = new Dictionary<string, DateTime>();
        private static int _lastHandle = 0x1000;

        private class OpenDevice
        {
            public string File;
            public readonly Queue<byte[]> Replies = new Queue<byte[]>();
        }

        #region Enumeration

        /// <summary>
        /// Unlike SetupDiGetClassDevs, which lists only the devices of the requested class and
        /// flags, this stub takes no class or flags and lists every online file in the simulated
        /// folder in ordinal name order.
        /// </summary>
        public static IntPtr GetClassDevs()
        {
            var folder = Environment.GetEnvironmentVariable(FolderVariable);
            var files = folder == null || !Directory.Exists(folder) ? new string[0] : Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Where(IsOnline).ToArray();
            lock (Lock)
            {
                var handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
                InfoSets[handle] = files;
                return handle;
            }
        }

        public static bool HasDevice(IntPtr infoSet, int index)
        {
            lock (Lock) return index < InfoSets[infoSet].Length;
        }

        public static string GetPath(IntPtr infoSet, int index)
        {
            string file;
            lock (Lock) file = InfoSets[infoSet][index];
            var device = Load(file);
            return string.Format(@"\\?\hid#vid_{0:x4}&pid_{1:x4}#{2}#{{{3}}}", Hex(device, "vendorId"), ProductId(device), file, HidGuid);
        }

        public static string GetDescription(IntPtr infoSet, int index)
        {
            lock (Lock) return Value(Load(InfoSets[infoSet][index]), "description");
        }

        public static bool DestroyDeviceInfoList(IntPtr infoSet)
        {
            lock (Lock) return InfoSets.Remove(infoSet);
        }

        public static int StringSize(string text)
        {
            return Encoding(text).Length;
        }

        public static bool WriteString(string text, IntPtr buffer, int size)
        {
            var bytes = Encoding(text);
            if (bytes.Length > size) return false;
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            return true;
        }

        private static byte[] Encoding(string text)
        {
            return (Marshal.SystemDefaultCharSize == 1 ? System.Text.Encoding.UTF8 : System.Text.Encoding.Unicode).GetBytes(text + "\0");
        }

        #endregion

        #region Device handles

        public static IntPtr Open(string path)
        {
            var file = path.Split('#')[2];
            if (!File.Exists(file) || !IsOnline(file)) return new IntPtr(-1);
            lock (Lock)
            {
                var handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
                Handles[handle] = new OpenDevice { File = file };
                return handle;
            }
        }

        public static bool Close(IntPtr handle)
        {
            lock (Lock) return Handles.Remove(handle);
        }

        public static ushort GetVendorId(IntPtr handle)
        {
            return Hex(Load(Device(handle).File), "vendorId");
        }

        public static ushort GetProductId(IntPtr handle)
        {
            return ProductId(Load(Device(handle).File));
        }

        /// <summary>
        /// The real HID string calls return false when the device has no such string; this stub
        /// turns a missing key into an empty string and still returns true. It also copies at most
        /// buffer.Length - 2 bytes, so a longer value is cut short with no error.
        /// </summary>
        public static bool GetString(IntPtr handle, string key, byte[] buffer)
        {
            var bytes = System.Text.Encoding.Unicode.GetBytes(Value(Load(Device(handle).File), key) ?? string.Empty);
            Array.Copy(bytes, buffer, Math.Min(bytes.Length, buffer.Length - 2));
            return true;
        }

        /// <summary>
        /// Takes one output report and queues the device's answer.
        /// </summary>
        public static bool Write(IntPtr handle, byte[] report)
        {
            var device = Device(handle);
            if (device == null || !File.Exists(device.File) || !IsOnline(device.File)) return false;
            var reply = Answer(device.File, report);
            lock (Lock) device.Replies.Enqueue(reply);
            return true;
        }

        /// <summary>
        /// A blocking ReadFile on a real HID handle waits until an input report arrives. This stub
        /// never waits: it returns false at once when nothing is queued. Input exists only as the
        /// one queued answer to each earlier Write, so a device never sends a report on its own.
        /// </summary>
        public static bool Read(IntPtr handle, byte[] buffer)
        {
            var device = Device(handle);
            lock (Lock)
            {
                if (device == null || device.Replies.Count == 0) return false;
                var reply = device.Replies.Dequeue();
                Array.Copy(reply, buffer, Math.Min(reply.Length, buffer.Length));
                return true;
            }
        }

        private static OpenDevice Device(IntPtr handle)
        {
            lock (Lock) return Handles.TryGetValue(handle, out var device) ? device : null;
        }

        #endregion

        #region The simulated device

        // WAPlink framing, as WAPlinkCommandImpl (Platform.Device.Devices) defines it: request [report ID][command][payload],
        // answer [report ID][command][status][payload]; status 0 is success.
        private const byte GetAccessoryInfo = 0x01, ReadData = 0x02, WriteData = 0x03, Reboot = 0x04, Ping = 0x05, StopSynchro = 0x06, SetShipMode = 0x07;

        // The Helios bootloader's framing, as HeliosBootloaderCommandsImpl (Platform.Device.Interface) defines it: the same
        // layout with report ID 1. A device rebooted into its bootloader shows bootloader product ID 0100.
        private const byte GetVersion = 0x10, BootloaderReboot = 0x11, ReadChecksum = 0x12, StartDownload = 0x13, DataBlock = 0x14, EndDownload = 0x15;
        private const ushort BootloaderProductId = 0x0100;
        private static readonly Dictionary<string, byte[]> Downloads = new Dictionary<string, byte[]>();

        private static ushort ProductId(Dictionary<string, string> device)
        {
            return Value(device, "mode") == "bootloader" ? BootloaderProductId : Hex(device, "productId");
        }

        private static byte[] Answer(string file, byte[] report)
        {
            var device = Load(file);
            var command = report[1];
            if (Value(device, "mode") == "bootloader")
            {
                return AnswerAsBootloader(file, device, report);
            }
            var payload = new List<byte>();
            byte status = 0;
            switch (command)
            {
                case GetAccessoryInfo:
                    var version = Value(device, "version").Split('.').Select(ushort.Parse).ToArray();
                    payload.AddRange(BitConverter.GetBytes(uint.Parse(Value(device, "internalId"))));
                    payload.AddRange(new[] { (byte)version[0], (byte)version[1], (byte)version[2] });
                    payload.AddRange(BitConverter.GetBytes(version[3]));
                    payload.AddRange(BitConverter.GetBytes(ushort.Parse(Value(device, "deviceType"))));
                    payload.AddRange(new[] { byte.Parse(Value(device, "layoutVersion") ?? "1"), byte.Parse(Value(device, "commonLayoutVersion") ?? "1"), byte.Parse(Value(device, "isru") ?? "0") });
                    payload.AddRange(System.Text.Encoding.ASCII.GetBytes(Value(device, "serial") ?? string.Empty));
                    break;
                case ReadData:
                    var index = BitConverter.ToUInt16(report, 2);
                    var item = ConfigItems.GetItem(index);
                    var stored = Value(device, "item." + index);
                    if (item == null || stored == null)
                    {
                        status = 1;
                        break;
                    }
                    item.Value = stored;
                    payload.AddRange(BitConverter.GetBytes(index));
                    payload.Add((byte)item.Data.Length);
                    payload.AddRange(item.Data);
                    break;
                case WriteData:
                    var written = ConfigItems.GetItem(BitConverter.ToUInt16(report, 2));
                    // A device file with writeProtected=1 refuses every write.
                    if (written == null || Value(device, "writeProtected") == "1")
                    {
                        status = 1;
                        break;
                    }
                    written.Data = report.Skip(5).Take(report[4]).ToArray();
                    Store(file, "item." + written.Index, written.StringValue);
                    break;
                case Reboot:
                    if (report[2] == 2 || report[2] == 3)
                    {
                        Store(file, "mode", "bootloader");
                    }
                    lock (Lock) OfflineUntil[file] = DateTime.UtcNow + RebootTime;
                    break;
                case Ping:
                    payload.Add(report[2]);
                    break;
                case StopSynchro:
                case SetShipMode:
                    break;
                default:
                    status = 0xFF;
                    break;
            }
            return new byte[] { 0, command, status }.Concat(payload).ToArray();
        }

        private static byte[] AnswerAsBootloader(string file, Dictionary<string, string> device, byte[] report)
        {
            var command = report[1];
            var payload = new List<byte>();
            byte status = 0;
            byte[] download;
            lock (Lock) Downloads.TryGetValue(file, out download);
            switch (command)
            {
                case GetVersion:
                    var firmware = uint.Parse(Value(device, "item.2052"));
                    payload.AddRange(new[] { (byte)(firmware >> 24), (byte)(firmware >> 16), (byte)firmware });
                    payload.AddRange(BitConverter.GetBytes((uint)ushort.Parse(Value(device, "deviceType"))));
                    payload.AddRange(BitConverter.GetBytes(uint.Parse(Value(device, "internalId"))));
                    break;
                case BootloaderReboot:
                    if (report[2] == 0)
                    {
                        Store(file, "mode", "application");
                    }
                    lock (Lock) OfflineUntil[file] = DateTime.UtcNow + RebootTime;
                    break;
                case ReadChecksum:
                    var start = (int)BitConverter.ToUInt32(report, 2);
                    payload.AddRange(BitConverter.GetBytes(Sum((download ?? new byte[15]).Skip(15 + start).Take((int)BitConverter.ToUInt32(report, 6)))));
                    break;
                case StartDownload:
                    // Kept: device type (4), version (3), length (4), checksum (4), then the data.
                    if (BitConverter.ToUInt32(report, 2) != ushort.Parse(Value(device, "deviceType")))
                    {
                        status = 1;
                        break;
                    }
                    lock (Lock) Downloads[file] = report.Skip(2).Take(15).Concat(new byte[BitConverter.ToInt32(report, 9)]).ToArray();
                    break;
                case DataBlock:
                    if (download == null)
                    {
                        status = 1;
                        break;
                    }
                    Array.Copy(report, 7, download, 15 + BitConverter.ToInt32(report, 2), report[6]);
                    break;
                case EndDownload:
                    if (download == null || Sum(download.Skip(15)) != BitConverter.ToUInt32(download, 11))
                    {
                        status = 2;
                        break;
                    }
                    Store(file, "item.2052", ((uint)download[4] << 24 | (uint)download[5] << 16 | download[6]).ToString());
                    Store(file, "version", string.Format("{0}.{1}.{2}.0", download[4], download[5], download[6]));
                    break;
                default:
                    status = 0xFF;
                    break;
            }
            return new byte[] { 1, command, status }.Concat(payload).ToArray();
        }

        private static uint Sum(IEnumerable<byte> data)
        {
            return data.Aggregate(0u, (sum, b) => sum + b);
        }

        private static bool IsOnline(string file)
        {
            lock (Lock) return !OfflineUntil.TryGetValue(file, out var until) || until <= DateTime.UtcNow;
        }

        private static Dictionary<string, string> Load(string file)
        {
            lock (Lock)
            {
                return File.ReadAllLines(file).Where(l => l.Contains('=') && !l.StartsWith("#")).Select(l => l.Split(new[] { '=' }, 2))
                    .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
            }
        }

        private static void Store(string file, string key, string value)
        {
            lock (Lock)
            {
                var lines = File.ReadAllLines(file).Where(l => !l.StartsWith(key + "=")).ToList();
                lines.Add(key + "=" + value);
                File.WriteAllLines(file, lines);
            }
        }

        private static string Value(Dictionary<string, string> device, string key)
        {
            return device.TryGetValue(key, out var value) ? value : null;
        }

        private static ushort Hex(Dictionary<string, string> device, string key)
        {
            return Convert.ToUInt16(Value(device, key), 16);
        }

        #endregion
    }
}
