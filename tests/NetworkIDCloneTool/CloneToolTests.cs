/*
 * Checks the clone tool's read and write commands against device files in the simulated USB
 * folder. A read stores a device's network configuration, and a later write copies it into a
 * different device and reboots it. Both commands report every outcome as text in the shared
 * RichTextBox, which the helpers clear before each call and then return. The order matters: a
 * write only succeeds after a successful read, and never onto the device that was read.
 */
using System.IO;
using System.Windows.Forms;
using Norlebex.TelviTro.NetworkIDCloneTool;
using Norlebex.Tests.Platform;
using Xunit;

namespace Norlebex.Tests.NetworkIDCloneTool
{
    public class CloneToolTests
    {
        /// <summary>
        /// The log box is passed by ref to the tool's methods, so it is a non-readonly field; each
        /// test instance has its own.
        /// </summary>
        private RichTextBox _log = new RichTextBox();

        private string Read()
        {
            _log.Clear();
            Program.readDeviceOnUSB(ref _log);
            return _log.Text;
        }

        private string Write()
        {
            _log.Clear();
            Program.writeDeviceOnUSB(ref _log);
            return _log.Text;
        }

        [Fact]
        public void ReadThenWrite_ClonesTheNetworkIdIntoAnotherDeviceAndRebootsIt()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("source", 1001, networkId: "4242");
                var read = Read();
                // The serial number shown comes from item 2050, which the simulated device sets to
                // 100000 + internal id, so 1001 gives "101001".
                Assert.Contains("Roger On 3 serial number:'101001' FW ver.:4.1.0 HW ver.:2.1", read);
                Assert.Contains("Network configuration read successfully.", read);

                // Deleting a device's file unplugs it, leaving only the target for the write.
                File.Delete(Path.Combine(usb.Folder, "source"));
                usb.Plug("target", 2002, networkId: "1");
                var written = Write();
                Assert.Contains("Device has rebooted. Network configuration successfully written.", written);
                // The target started with network id "1"; after the write, its item 2057 holds the
                // copied "4242".
                Assert.Equal("4242", usb.Stored("target", "item.2057"));
            }
        }

        [Fact]
        public void Read_RefusesNoSeveralOrUnsupportedDevicesAndThenNothingCanBeWritten()
        {
            using (var usb = new SimulatedUsb())
            {
                Assert.Contains("No Roger product is actually plugged on USB.", Read());
                // No read has succeeded yet, so the write has nothing to copy.
                Assert.Contains("No network configuration is existing.", Write());

                // Product 0102 is a device class the tool does not accept.
                usb.Plug("select", 1003, "0102");
                Assert.Contains("A Roger product has been detected. But not of the expected type.", Read());
                usb.Plug("on3", 1001);
                Assert.Contains("More than one Roger product is actually plugged on USB.", Read());
                // The failed reads left no configuration, so writing is still refused.
                Assert.Contains("No network configuration is existing.", Write());
            }
        }

        [Fact]
        public void Write_RefusesTheDeviceThatWasReadAndNoOrSeveralOrUnsupportedDevices()
        {
            using (var usb = new SimulatedUsb())
            {
                usb.Plug("source", 1001);
                Read();
                // The only plugged device is the one just read, so the write is refused as a copy
                // onto itself.
                Assert.Contains("You are trying to write the network configuration on the same product.", Write());

                usb.Plug("other", 2002);
                Assert.Contains("More than one Roger product is actually plugged on USB.", Write());
                File.Delete(Path.Combine(usb.Folder, "source"));
                File.Delete(Path.Combine(usb.Folder, "other"));
                Assert.Contains("No Roger product is actually plugged on USB.", Write());
                usb.Plug("select", 1003, "0102");
                Assert.Contains("But not of the expected type.", Write());

                File.Delete(Path.Combine(usb.Folder, "select"));
                // Plug returns the device file's path. The appended flag makes the device reject
                // writes, so the tool reports a write failure.
                File.AppendAllText(usb.Plug("protected", 2003), "writeProtected=1\n");
                Assert.Contains("An error occured and device's could not be written.", Write());
            }
        }
    }
}
