/*
 * Checks that a firmware image the device refuses makes InstallFirmware throw, and that the device
 * afterwards is detected again with its old firmware. The test takes the image chosen for the
 * device, writes a copy with a wrong checksum line, and installs that copy. It then polls
 * detection until exactly one device is back.
 */
using System;
using System.IO;
using System.Linq;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Xunit;

namespace Norlebex.Tests.Platform
{
    public class DeviceTasksTests
    {
        /// <summary>
        /// xUnit creates a new test instance per test, so these services are not shared between
        /// tests.
        /// </summary>
        private readonly DeviceAccessorService _accessor = new DeviceAccessorService();
        private readonly DeviceFirmwareService _firmwareService = new DeviceFirmwareService();

        [Fact]
        public void InstallFirmware_ThrowsWhenTheDeviceRefusesTheImageAndTheDeviceStaysUsable()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("charger", 21, "0105", deviceType: 1088, firmware: 0x01020000);
                var device = _accessor.DetectUsbDevice(true).Single();
                var image = _firmwareService.GetFirmwareForStrategy(device, true);
                var corrupt = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".helios");
                // Every line of the chosen image is copied except the checksum line, which is
                // replaced with "checksum=1" so that the device rejects the image.
                File.WriteAllLines(corrupt, File.ReadAllLines(image.File.FullName).Select(l => l.StartsWith("checksum=") ? "checksum=1" : l));

                // The corrupt copy keeps the real image's version and device type 1088, so only
                // its checksum differs.
                Assert.Throws<InvalidOperationException>(() => _firmwareService.InstallFirmware(device, new Firmware(new FileInfo(corrupt), 1088, image.Version), (p, m) => { }));
                File.Delete(corrupt);

                // The device may disappear during the failed install, so detection is polled until
                // it shows exactly one device again.
                Assert.True(SimulatedUsb.WaitFor(() => _accessor.DetectUsbDevice(true).Count == 1));
                // The version is unchanged after the refused image.
                Assert.Equal("1.2.0", _accessor.DetectUsbDevice(true).Single().FirmwareVersion.ToString());
            }
        }
    }
}
