/*
 * Base class for devices that speak WAPlink over HID. The constructor runs the accessory-info
 * command at once, so creating an object talks to the device and throws a WAPlinkException if the
 * answer fails. Read, write and reboot calls delegate to WAPlinkCommandImpl, which locks on this
 * object so that commands to one device never interleave.
 */
using System;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;

namespace Norlebex.TelviTro.Platform.Device.Devices.Common
{
    /// <summary>
    /// A device that speaks WAPlink over HID. Its accessory info is read when it is created.
    /// </summary>
    public abstract class WAPlinkBaseDevice : IElrotoDevice, IWAPlinkBaseClass, IConfigurationClass, IRebootClass, IDisposable
    {
        /// <summary>
        /// The platform generation, set by each device class.
        /// </summary>
        protected int platformGen;

        private readonly bool _isISRU;

        protected WAPlinkBaseDevice(HidDevice hidDevice)
        {
            // Must be set before GetAccessoryInfo, because Transact writes and reads through
            // device.HidDevice.
            HidDevice = hidDevice;
            int layoutVersion, commonLayout;
            // The layout bytes and the ISRU flag come from payload bytes 11 to 13 of the same
            // answer.
            AccessoryInfo = WAPlinkCommandImpl.GetAccessoryInfo(this, out layoutVersion, out commonLayout, out _isISRU);
            LayoutVersion = layoutVersion;
            commonLayoutVersion = commonLayout;
        }

        internal HidDevice HidDevice { get; }

        /// <summary>
        /// Taken from the accessory info, so it is fixed for the life of the object.
        /// </summary>
        public uint Id => AccessoryInfo.InternalId;

        public virtual ElrotoDeviceType Type => ElrotoDeviceType.Undefined;

        public virtual string TypeDescription => string.Empty;

        public string HidProduct => HidDevice.Product;

        public AccessoryInfo AccessoryInfo { get; }

        public int LayoutVersion { get; }

        public int commonLayoutVersion { get; }

        /// <summary>
        /// Cast of platformGen; it stays 0 unless a subclass sets it.
        /// </summary>
        public byte platformGeneration => (byte)platformGen;

        public bool IsISRU()
        {
            return _isISRU;
        }

        public ConfigItem ReadData(ushort index)
        {
            return WAPlinkCommandImpl.ReadData(this, index);
        }

        public bool WriteData(ConfigItem item)
        {
            return WAPlinkCommandImpl.WriteData(this, item);
        }

        public bool RebootInMode(RebootType type)
        {
            return WAPlinkCommandImpl.RebootInMode(this, type);
        }

        /// <summary>
        /// The device owns the HID handle it was created with.
        /// </summary>
        public void Dispose()
        {
            HidDevice.Dispose();
        }
    }
}
