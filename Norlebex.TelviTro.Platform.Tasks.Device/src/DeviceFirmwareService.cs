/*
 * Chooses firmware images from the Firmware folder beside the assembly and installs one by
 * following the device through three USB appearances: its application, its Helios bootloader, and
 * then its application again. Each appearance is awaited by polling USBDeviceMonitor.Devices for
 * the same Id with the expected interface, for up to RebootTimeout. GetFirmwareForStrategy turns
 * each .helios header into a Firmware, keeps the images for the device's type and chooses one by
 * version.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Norlebex.TelviTro.Platform.Device.Devices;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;

namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    /// <summary>
    /// Finds firmware in the firmware store (the Firmware folder beside this assembly, one
    /// .helios image per file) and installs it through the device's Helios bootloader.
    /// </summary>
    public class DeviceFirmwareService : DeviceBaseServices, IDeviceFirmwareService
    {
        private static readonly TimeSpan RebootTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// An assembly location with no directory gives an empty string here, which leaves just the
        /// relative path Firmware.
        /// </summary>
        public static string FirmwareFolder => Path.Combine(Path.GetDirectoryName(typeof(DeviceFirmwareService).Assembly.Location) ?? string.Empty, "Firmware");

        public Firmware GetFirmwareForStrategy(IDevice device, bool newest)
        {
            if (!Directory.Exists(FirmwareFolder))
            {
                return null;
            }
            // ReadHeader returns null for a file that lacks either header field, and such files
            // are dropped. The sort puts the oldest version first.
            var images = Directory.GetFiles(FirmwareFolder, "*.helios").Select(ReadHeader).Where(f => f != null && f.DeviceType == device.Type).OrderBy(f => f.Version).ToList();
            // When newest is false, the first image above the device's version is chosen, or else
            // the newest. For example, a device on 1.2.0 with images 1.1.0, 1.3.0 and 2.0.0 gets
            // 1.3.0, and a device on 2.1.0 gets 2.0.0. An empty list gives null either way.
            return newest ? images.LastOrDefault() : images.FirstOrDefault(f => f.Version.CompareTo(device.FirmwareVersion) == 1) ?? images.LastOrDefault();
        }

        /// <summary>
        /// Reboots the device into its bootloader, downloads the image and reboots it into the
        /// firmware, which must then report the image's version. The bootloader is always asked to
        /// start the firmware again, so a refused download leaves the device on its old firmware.
        /// </summary>
        public void InstallFirmware(IDevice device, Firmware firmware, Action<uint, string> progress)
        {
            // The device must still be running its application, meaning it can reboot and is not a
            // Helios bootloader, before it is asked to reboot.
            var application = WaitForDevice(d => d.Id == device.Id && d is IRebootClass && !(d is IHeliosFirmwareClass), "the device");
            progress(0, "Restarting the device in its bootloader");
            if (!((IRebootClass)application).RebootInMode(RebootType.REBOOT_TYPE_BOOTLOADER))
            {
                throw new InvalidOperationException("The device did not restart in its bootloader.");
            }

            var bootloader = (IHeliosFirmwareClass)WaitForDevice(d => d.Id == device.Id && d is IHeliosFirmwareClass, "the bootloader");
            bool downloaded;
            try
            {
                // The version is passed as the string major.minor.build. A generation of 0 and a
                // failed header read are both treated as having no helper that can install the
                // image.
                var generation = bootloader.RetrieveDLLGeneration(firmware.Version.ToString(), firmware.DeviceType);
                string imageInfos = null;
                uint steps = 0;
                if (generation == 0 || !bootloader.RetrieveFWInfoFromHeliosFile(firmware.File, generation, ref imageInfos, ref steps))
                {
                    throw new InvalidOperationException("No Helios helper can install " + firmware.File.Name + ".");
                }
                uint percentage = 0;
                var step = 0;
                // The caller's progress callback receives the download's percentage and message as
                // they come.
                downloaded = bootloader.DownloadFirmware(firmware.File, generation, device.DisplayedSerialNumber, (p, m) => progress(p, m), ref percentage, ref step, (int)steps, 99);
            }
            finally
            {
                ((IRebootClass)bootloader).RebootInMode(RebootType.REBOOT_TYPE_FIRMWARE);
            }
            // The finally block has already asked the bootloader to start the firmware, so this
            // failure is raised after the device has been sent back to its old firmware.
            if (!downloaded)
            {
                throw new InvalidOperationException("The device refused the firmware " + firmware.File.Name + ".");
            }

            // After the reboot the device must appear again with configuration access. Its
            // reported version must equal the image's exactly, and an unreadable version counts as
            // 0.0.0.
            var upgraded = (IConfigurationClass)WaitForDevice(d => d.Id == device.Id && d is IConfigurationClass, "the upgraded device");
            uint version;
            uint.TryParse(GetItemValue(upgraded, "FirmwareVersion"), out version);
            if (new FirmwareVersion(version).CompareTo(firmware.Version) != 0)
            {
                throw new InvalidOperationException("The device reports firmware " + new FirmwareVersion(version) + " instead of " + firmware.Version + ".");
            }
            progress(100, "Firmware " + firmware.Version + " installed");
        }

        private static IElrotoDevice WaitForDevice(Func<IElrotoDevice, bool> match, string what)
        {
            // The deadline is taken in UTC, so a daylight-saving shift in local time does not move
            // it.
            var until = DateTime.UtcNow + RebootTimeout;
            while (true)
            {
                // The check comes before the deadline test, so a device that is already present is
                // returned without any wait.
                var device = USBDeviceMonitor.Devices.FirstOrDefault(match);
                if (device != null)
                {
                    return device;
                }
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException("Timed out waiting for " + what + ".");
                }
                // Polls every 100 ms and blocks the calling thread until a match appears or the
                // timeout passes.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The device type and version lines of a .helios image, or null if it has none.
        /// </summary>
        private static Firmware ReadHeader(string fileName)
        {
            // Reads key=value lines up to the first line that starts with data=. Each line splits
            // at its first '=', so a value may itself contain '='. If a key repeats, its first
            // value wins.
            var fields = File.ReadLines(fileName).TakeWhile(l => !l.StartsWith("data=")).Where(l => l.Contains('=')).Select(l => l.Split(new[] { '=' }, 2)).GroupBy(l => l[0]).ToDictionary(l => l.Key, l => l.First()[1]);
            string type, version;
            if (!fields.TryGetValue("deviceType", out type) || !fields.TryGetValue("version", out version))
            {
                return null;
            }
            // The version needs at least three dot-separated unsigned numbers; any parts after the
            // third are ignored. For example, 1.3.7 packs to 0x01030007.
            var parts = version.Split('.').Select(uint.Parse).ToArray();
            return new Firmware(new FileInfo(fileName), ushort.Parse(type), new FirmwareVersion(parts[0] << 24 | parts[1] << 16 | parts[2]));
        }
    }
}
