using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Xunit;

namespace Norlebex.Tests.Platform
{
    public class DeviceTasksTests
    {
        private readonly DeviceAccessorService _accessor = new DeviceAccessorService();
        private readonly DeviceFirmwareService _firmwareService = new DeviceFirmwareService();

        [Fact]
        public void DetectUsbDevice_ListsTypeSerialNumberAndFirmwareVersion()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("tv", 11, "0105", deviceType: 1099, firmware: 0x02000005);
                usb.Plug("on3", 12);

                var devices = _accessor.DetectUsbDevice(true);
                Assert.Equal(new[] { "11 1099 100011 2.0.5", "12 1234 100012 4.1.0" }, devices.Select(d => $"{d.Id} {d.Type} {d.DisplayedSerialNumber} {d.FirmwareVersion}"));
            }
        }

        [Fact]
        public void GetFirmwareForStrategy_FindsTheStoresImageForTheTypeOrNull()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("tv", 11, "0105", deviceType: 1099, firmware: 0x02000005);
                usb.Plug("on3", 12);
                var devices = _accessor.DetectUsbDevice(true);

                var firmware = _firmwareService.GetFirmwareForStrategy(devices[0], true);
                Assert.Equal("2.1.0", firmware.Version.ToString());
                Assert.Equal(1, firmware.Version.CompareTo(devices[0].FirmwareVersion));
                Assert.Equal(-1, devices[0].FirmwareVersion.CompareTo(firmware.Version));
                Assert.Null(_firmwareService.GetFirmwareForStrategy(devices[1], true));
            }
        }

        [Fact]
        public void InstallFirmware_ReportsRisingProgressAndLeavesTheDeviceOnTheNewVersion()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("tv", 11, "0105", deviceType: 1099, firmware: 0x02000005);
                var device = _accessor.DetectUsbDevice(true).Single();
                var progress = new List<uint>();

                _firmwareService.InstallFirmware(device, _firmwareService.GetFirmwareForStrategy(device, true), (p, m) => progress.Add(p));

                Assert.Equal(progress.OrderBy(p => p), progress);
                Assert.Equal(new uint[] { 0, 100 }, new[] { progress.First(), progress.Last() });
                Assert.True(progress.Count > 5);
                Assert.Equal("2.1.0", _accessor.DetectUsbDevice(true).Single().FirmwareVersion.ToString());
            }
        }

        [Fact]
        public void InstallFirmware_ThrowsWhenTheDeviceRefusesTheImageAndTheDeviceStaysUsable()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("charger", 21, "0105", deviceType: 1088, firmware: 0x01020000);
                var device = _accessor.DetectUsbDevice(true).Single();
                var image = _firmwareService.GetFirmwareForStrategy(device, true);
                var corrupt = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".helios");
                File.WriteAllLines(corrupt, File.ReadAllLines(image.File.FullName).Select(l => l.StartsWith("checksum=") ? "checksum=1" : l));

                Assert.Throws<InvalidOperationException>(() => _firmwareService.InstallFirmware(device, new Firmware(new FileInfo(corrupt), 1088, image.Version), (p, m) => { }));
                File.Delete(corrupt);

                Assert.True(SimulatedUsb.WaitFor(() => _accessor.DetectUsbDevice(true).Count == 1));
                Assert.Equal("1.2.0", _accessor.DetectUsbDevice(true).Single().FirmwareVersion.ToString());
            }
        }
    }
}
