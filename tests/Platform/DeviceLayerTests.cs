/*
 * Checks the device layer over the simulated USB folder: the USB monitor that maps plugged devices
 * to device classes, reading and writing config items by index across a reboot, and the HID
 * enumeration filter. Devices are plugged by writing files into the folder and unplugged by
 * deleting them. The monitor's device list reflects these changes, and after a reboot the test
 * waits for the device to disappear and come back.
 */
using System.IO;
using System.Linq;
using Norlebex.TelviTro.Platform.Device.Devices;
using Norlebex.TelviTro.Platform.Device.Devices.Helios;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;
using Xunit;

namespace Norlebex.Tests.Platform
{
    public class DeviceLayerTests
    {
        [Fact]
        public void Monitor_ListsEachPluggedDeviceAsItsClassUntilUnplugged()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("on3", 1001);
                usb.Plug("select3", 1002, "0102");
                // Started after plugging, so both devices are present in the first snapshot.
                USBDeviceMonitor.Start();

                // Sorted by id so the assertions can index the devices by position.
                var devices = USBDeviceMonitor.Devices.OrderBy(d => d.Id).ToList();
                Assert.IsType<RogerOn3>(devices[0]);
                Assert.IsType<RogerSelect3>(devices[1]);
                var info = ((IWAPlinkBaseClass)devices[0]).AccessoryInfo;
                Assert.Equal(new object[] { 1001u, 1001u, "SN1001", (ushort)1234, 1 }, new object[] { devices[0].Id, info.InternalId, info.DeviceSerialNumber, info.DeviceType, info.CompareVersionWith(4, 0, 0) });
                Assert.Equal("on3", devices[0].HidProduct);

                File.Delete(Path.Combine(usb.Folder, "select3"));
                // After the file is deleted, the next read of Devices shows only the remaining
                // device.
                Assert.Equal(new[] { 1001u }, USBDeviceMonitor.Devices.Select(d => d.Id));
            }
        }

        [Fact]
        public void ConfigItems_AreReadAndWrittenByIndexAndKeptOverAReboot()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("on3", 1001);
                var device = (RogerOn3)USBDeviceMonitor.Devices.Single();

                Assert.Equal("101001", device.ReadData(2050).Value);
                // Item 2052 holds Plug's default firmware value 0x04010000, which is 67174400 in
                // decimal.
                Assert.Equal(67174400u, device.ReadData(2052).Value);
                Assert.Equal((ushort)513, device.ReadData(2064).Value);
                // An index the device does not hold reads back as null.
                Assert.Null(device.ReadData(9999));

                var networkId = ConfigItems.GetItem(device, "NetworkId");
                networkId.Value = 777u;
                Assert.True(device.WriteData(networkId));
                // The "NetworkId" config item is index 2057, read back here as a string.
                Assert.Equal("777", device.ReadData(2057).StringValue);
                Assert.True(device.Ping());

                Assert.True(device.RebootInMode(RebootType.Common));
                // The reboot first removes the device from the monitor and then brings it back;
                // each step is polled for up to about five seconds.
                Assert.True(SimulatedUsb.WaitFor(() => !USBDeviceMonitor.Devices.Any()));
                Assert.True(SimulatedUsb.WaitFor(() => USBDeviceMonitor.Devices.Any()));
                Assert.Equal(777u, ((RogerOn3)USBDeviceMonitor.Devices.Single()).ReadData(2057).Value);
                // The written value ends up in the device file, so it survives the reboot.
                Assert.Equal("777", usb.Stored("on3", "item.2057"));
            }
        }

        [Fact]
        public void HidDevices_KeepOnlyTheAskedVendorsAndRefuseAZeroVendor()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("roger", 1001);
                usb.Plug("other", 1002, vendorId: "1234");

                // Vendor id 0x2c4e matches the default "2c4e", and the product id filter of 0 lets
                // every product through, so only "roger" is returned.
                var roger = HidDevices.EnumerateHIDDevicesWithFilterOptions(new ushort[] { 0x2c4e }, 0, null, null, null);
                Assert.Equal(new[] { "roger" }, roger.Select(d => d.Product));
                Assert.Equal(2, HidDevices.EnumerateHIDDevicesWithFilterOptions(new ushort[] { 0x2c4e, 0x1234 }, 0, null, null, null).Count);
                // A zero anywhere in the vendor list makes the call return nothing at all.
                Assert.Empty(HidDevices.EnumerateHIDDevicesWithFilterOptions(new ushort[] { 0x2c4e, 0 }, 0, null, null, null));
                // A product id filter of 0x0102 excludes "roger", whose product id is 0101.
                Assert.Empty(HidDevices.EnumerateHIDDevicesWithFilterOptions(new ushort[] { 0x2c4e }, 0x0102, null, null, null));
                roger.ForEach(d => d.Dispose());
            }
        }
    }
}
