/*
 * Runs the application services against the simulated USB folder and checks what they report. Each
 * device test opens a SimulatedUsb and plugs devices with Plug. It unplugs them by deleting their
 * files from the folder. Because detection runs in the background, the tests poll with WaitFor
 * until the expected state shows up. The upgrade tests cover an outdated device, an up-to-date
 * one, two devices at once and an unknown device type. Detection is checked for plug and unplug
 * notifications and for silence after disposal. The language test needs no device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceAndFirmwareSearch;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Localization;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.Tests.Platform;
using Xunit;
using Thread = Norlebex.TelviTro.CalbeTec.ApplicationServices.Common.Thread;

namespace Norlebex.Tests.ApplicationServices
{
    public class ApplicationServicesTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so no state in this service
        /// carries over from one test to the next.
        /// </summary>
        private readonly DeviceFirmwareService _deviceFirmwareService = new DeviceFirmwareService();

        /// <summary>
        /// Each call builds its own accessor and thread, so a detection service stopped in one test
        /// cannot affect another.
        /// </summary>
        private DeviceDetectionService CreateDetection() => new DeviceDetectionService(new DeviceAccessorService(), new Thread());

        [Fact]
        public void UpgradeSelection_FollowsThePluggedDevicesAndTheirFirmware()
        {
            using (var usb = new SimulatedUsb())
            {
                var selection = new UpgradeSelectionService(CreateDetection(), _deviceFirmwareService);
                var subscription = selection.SearchForDevicesAndUpgrades((s, e) => { });

                // The test expects serial 100011 for this device and an offered firmware of 2.1.0,
                // which differs from the firmware plugged here.
                usb.Plug("old", 11, "0105", deviceType: 1099, firmware: 0x02000005);
                Assert.True(SimulatedUsb.WaitFor(() => selection.UpgradeState == UpgradeState.UpgradeAvailable));
                Assert.Equal("2.1.0", selection.Firmware.Version.ToString());
                Assert.Equal("100011", selection.Device.SerialNumber);

                File.Delete(Path.Combine(usb.Folder, "old"));
                // This device's firmware equals the 2.1.0 on offer, so the state must become
                // UpgradeNotNecessary.
                usb.Plug("current", 12, "0105", deviceType: 1099, firmware: 0x02010000);
                Assert.True(SimulatedUsb.WaitFor(() => selection.UpgradeState == UpgradeState.UpgradeNotNecessary));

                usb.Plug("other", 13, deviceType: 1234);
                Assert.True(SimulatedUsb.WaitFor(() => selection.UpgradeState == UpgradeState.MultipleDevicesDetected));
                File.Delete(Path.Combine(usb.Folder, "current"));
                // With "current" gone, only the device of type 1234 is left. No firmware is found
                // for it, so the service reports NoUpgradeAvailable and Firmware is null.
                Assert.True(SimulatedUsb.WaitFor(() => selection.UpgradeState == UpgradeState.NoUpgradeAvailable));
                Assert.Null(selection.Firmware);

                // Unsubscribing must reset the state to Unknown, and the later Dispose must not
                // throw.
                subscription.Unsubscribe();
                Assert.Equal(UpgradeState.Unknown, selection.UpgradeState);
                subscription.Dispose();
            }
        }

        [Fact]
        public void DeviceDetection_NotifiesPlugAndUnplugAndStopsWhenUnsubscribed()
        {
            using (var usb = new SimulatedUsb())
            {
                var detection = CreateDetection();
                var notifications = 0;
                var subscription = detection.DetectDevices((s, e) => Interlocked.Increment(ref notifications));

                usb.Plug("tv", 11, "0105", deviceType: 1099);
                Assert.True(SimulatedUsb.WaitFor(() => detection.DetectedDevices.Count == 1 && notifications == 1));
                File.Delete(Path.Combine(usb.Folder, "tv"));
                Assert.True(SimulatedUsb.WaitFor(() => detection.DetectedDevices.Count == 0 && notifications == 2));

                subscription.Dispose();
                // The half-second sleep gives a detector that is still running time to notice the
                // plug. The count must stay at 2 and the list empty. Unsubscribe after Dispose
                // must not throw.
                Assert.True(SimulatedUsb.WaitFor(() => detection.DetectedDevices.Count == 0));
                usb.Plug("later", 12, "0105", deviceType: 1099);
                System.Threading.Thread.Sleep(500);
                Assert.Equal(2, notifications);
                Assert.Empty(detection.DetectedDevices);
                subscription.Unsubscribe();
            }
        }

        [Fact]
        public void FirmwareUpgrade_InstallsAndForwardsProgressAndAFailedInstallFaultsItsTask()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("tv", 11, "0105", deviceType: 1099, firmware: 0x02000005);
                // The device is found with a one-off detection, not a subscription, so it is read
                // at this moment only.
                var device = new UpgradableDevice(new DeviceAccessorService().DetectUsbDevice(true).Single());
                var service = new FirmwareUpgradeService(_deviceFirmwareService);
                var firmware = _deviceFirmwareService.GetFirmwareForStrategy(device.Device, true);
                var progress = new List<uint>();

                service.InstallFirmware(device, firmware, (p, m) => progress.Add(p)).Wait();
                // Progress must never go backwards and must end at 100. A fresh detection then has
                // to read the installed 2.1.0 from the device.
                Assert.Equal(progress.OrderBy(p => p), progress);
                Assert.Equal(100u, progress.Last());
                Assert.Equal("2.1.0", new DeviceAccessorService().DetectUsbDevice(true).Single().FirmwareVersion.ToString());

                // The image file does not exist, so the install fails. The failure must show on
                // the returned task, which is faulted, and Wait wraps it in an AggregateException
                // rather than the exception reaching the caller directly.
                var missing = new Firmware(new FileInfo(Path.Combine(usb.Folder, "missing.helios")), 1099, firmware.Version);
                var failed = service.InstallFirmware(device, missing, (p, m) => { });
                Assert.Throws<AggregateException>(() => failed.Wait());
                Assert.True(failed.IsFaulted);
            }
        }

        [Fact]
        public void LanguageService_OffersFiveLanguagesAndFallsBackToEnglish()
        {
            var languages = new LanguageService();
            // The order of the list is checked as well as its contents. "fr" is a neutral name,
            // not one of the offered culture names, so it falls back to en-US, as null does.
            Assert.Equal(new[] { "en-US", "de-DE", "es-ES", "da-DK", "fr-FR" }, languages.Languages.Select(c => c.Name));
            Assert.Equal("fr-FR", languages.GetValidLanguageOrDefault("fr-FR"));
            Assert.Equal("en-US", languages.GetValidLanguageOrDefault("fr"));
            Assert.Equal("en-US", languages.GetValidLanguageOrDefault(null));
        }
    }
}
