using System;

using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPlink;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
    /// <summary>
    /// Device class for the Roger Table Mic 3, with the pairing-stop and ping commands only.
    /// </summary>
    public class RogerTableMic3 : HeliosDevice
    {
        /// <summary>
        /// Only code inside this assembly can construct it, from an HID device that has already
        /// been opened.
        /// </summary>
        internal RogerTableMic3(HidDevice hidDevice) : base(hidDevice)
        {
            // Second-generation platform. The base class may rely on this value when it decides
            // which protocol to use.
            this.platformGen = 2;
        }

        public override ElrotoDeviceType Type
        {
            get { return ElrotoDeviceType.RogerTableMic3; }
        }

        public override string TypeDescription
        {
            get { return "Roger Table Mic 3"; }
        }

        public override string ToString()
        {
            // The serial number is read from AccessoryInfo each time this text is built.
            return "Roger Table Mic 3 " + this.AccessoryInfo.DeviceSerialNumber;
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
            // Delegates to the shared WAPlink implementation.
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
            // Default ping of 1000 with test value 19. Use the overload below when a longer
            // timeout is needed.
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
            // The timeout is a ushort, so it cannot be larger than 65535.
            return Common.WAPlinkCommandImpl.Ping(this, timeout, testValue);
        }
    }
}
