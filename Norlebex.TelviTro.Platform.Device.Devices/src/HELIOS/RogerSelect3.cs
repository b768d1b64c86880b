using System;

using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPlink;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
    /// <summary>
    /// Device class for the Roger Select 3. It exposes only the pairing-stop and ping commands and
    /// does not implement the ship mode interface.
    /// </summary>
    public class RogerSelect3 : HeliosDevice
    {
        /// <summary>
        /// Only code inside this assembly can construct it, from an HID device that has already
        /// been opened.
        /// </summary>
        internal RogerSelect3(HidDevice hidDevice) : base(hidDevice)
        {
            // Second-generation platform, the same value used by the other Helios classes in this
            // group.
            this.platformGen = 2;
        }

        public override ElrotoDeviceType Type
        {
            get { return ElrotoDeviceType.RogerSelect3; }
        }

        public override string TypeDescription
        {
            get { return "Roger Select 3"; }
        }

        public override string ToString()
        {
            // Uses the serial number from AccessoryInfo, so the text depends on that information
            // being there.
            return "Roger Select 3 " + this.AccessoryInfo.DeviceSerialNumber;
        }

        /// <summary>
        /// <p>
        /// Stop synchronization task if it has been started to ask to add accessories in the network.
        /// </p>
        /// <p><b>
        /// Equivalent of PhanetControl API FN_StopSync function.
        /// </b></p>
        /// </summary>
        ///
        /// <returns><c>true</c> if the feature is allowed, <c>false</c>
        /// otherwise</returns>
        ///
        /// <exception cref="HidException">If an error occurred during
        /// communicating with the device through the HID
        /// protocol.</exception>
        /// <exception cref="WAPlinkException">If an error occurred during
        /// communicating with the device through the WAP<i>link</i>
        /// protocol.</exception>
        public bool StopSynchro()
        {
            // Delegates to the shared WAPlink implementation, which any of these classes may call.
            return Common.WAPlinkCommandImpl.StopSynchro(this);
        }

        /// <summary>
        /// <p>
        /// Checks the availability of the device.
        /// </p>
        /// <p>
        /// Depending on the firmware version this command can take more
        /// than 1 second to respond in some cases.
        /// </p>
        /// <p><b>
        /// Equivalent of PhanetControl API FN_Ping function with a default
        /// timeout of 1 second and test value of 19.
        /// </b></p>
        /// </summary>
        /// <returns><c>true</c> if the device isAlive, <c>false</c>
        /// otherwise</returns>
        ///
        /// <exception cref="HidException">If an error occurred during
        /// communicating with the device through the HID
        /// protocol.</exception>
        /// <exception cref="WAPlinkException">If an error occurred during
        /// communicating with the device through the WAP<i>link</i>
        /// protocol.</exception>
        public bool Ping()
        {
            // Default ping of 1000 with test value 19, the same as in the other Helios classes. A
            // slow firmware answer can make this return false.
            return this.Ping(1000, 19);
        }

        /// <summary>
        /// <p>
        /// Checks the availability of the device.
        /// </p>
        /// <p>
        /// Depending on the firmware version this command can take more
        /// than 1 second to respond in some cases.
        /// </p>
        /// <p><b>
        /// Equivalent of PhanetControl API FN_Ping function.
        /// </b></p>
        /// </summary>
        /// <param name="timeout">Maximum duration to wait for the device's
        /// answer before returning an error</param>
        /// <param name="testValue">Value that is sent to the device and that
        /// should be echoed back by the device to effectively ping it</param>
        /// <returns><c>true</c> if the device isAlive, <c>false</c>
        /// otherwise</returns>
        ///
        /// <exception cref="HidException">If an error occurred during
        /// communicating with the device through the HID
        /// protocol.</exception>
        /// <exception cref="WAPlinkException">If an error occurred during
        /// communicating with the device through the WAP<i>link</i>
        /// protocol.</exception>
        public bool Ping(ushort timeout, byte testValue)
        {
            // The device is expected to echo testValue back, so any byte value from 0 to 255 can
            // be used.
            return Common.WAPlinkCommandImpl.Ping(this, timeout, testValue);
        }
    }
}
