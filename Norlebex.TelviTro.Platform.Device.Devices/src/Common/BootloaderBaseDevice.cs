/*
 * Base class for devices in bootloader mode. Subclasses supply the identity properties, while the
 * HID handle passed in is owned here and closed by Dispose.
 */
using System;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

namespace Norlebex.TelviTro.Platform.Device.Devices.Common
{
    /// <summary>
    /// A device running its bootloader, reached through its HID device.
    /// </summary>
    public abstract class BootloaderBaseDevice : IDisposable
    {
        protected BootloaderBaseDevice(HidDevice hidDevice)
        {
            // Unlike WAPlinkBaseDevice, nothing is read from the device here.
            HidDevice = hidDevice;
        }

        public HidDevice HidDevice { get; }

        public abstract uint Id { get; }

        public abstract ElrotoDeviceType Type { get; }

        public abstract string TypeDescription { get; }

        public abstract uint Version { get; }

        public abstract uint Revision { get; }

        public abstract uint MinorRevision { get; }

        public string HidProduct => HidDevice.Product;

        public void Dispose()
        {
            // Disposing the device closes its HID handle; do not keep using HidDevice afterwards.
            HidDevice.Dispose();
        }
    }
}
