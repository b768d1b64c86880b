using System;

using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPlink;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
    /// <summary>
    /// Device class for the Roger On 3. Besides the ping and pairing calls shared with the other
    /// Helios classes, it implements ISetShipModeClass, so callers can put the unit into shipping
    /// mode through that interface.
    /// </summary>
    public class RogerOn3 : HeliosDevice, ISetShipModeClass
    {
        /// <summary>
        /// Only code inside this assembly can construct it, from an HID device that has already
        /// been opened. The base class keeps that handle for every later command.
        /// </summary>
        internal RogerOn3(HidDevice hidDevice) : base(hidDevice)
        {
            // Marks the unit as second platform generation. Each Helios class sets this value in
            // its own constructor, so a new class that leaves it out keeps whatever default the
            // base class gives.
            this.platformGen = 2;
        }

        public override ElrotoDeviceType Type
        {
            get { return ElrotoDeviceType.RogerOn3; }
        }

        public override string TypeDescription
        {
            get { return "Roger On 3"; }
        }

        public override string ToString()
        {
            // The serial number is read from AccessoryInfo each time the text is built, so the
            // result follows that property rather than a value stored when the object was made.
            return "Roger On 3 " + this.AccessoryInfo.DeviceSerialNumber;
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
            // All WAPlink commands for these models go through the shared Common implementation. A
            // change in that implementation changes this behaviour for every class that calls it.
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
            // The 1000 here is in the same unit as the timeout parameter. The summary calls this
            // default 1 second, so a firmware that needs longer to answer can make this overload
            // report false even when the unit is working.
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
            return Common.WAPlinkCommandImpl.Ping(this, timeout, testValue);
        }

        /// <summary>
        /// <p>
        /// Sets a device in "shipping mode".
        /// </p>
        /// <p><b>
        /// Equivalent of ElrotoControl API FN_SD_SetDeviceInShipMode function.
        /// </b></p>
        /// </summary>
        /// <returns><c>true</c> if the device has been set in ship mode,
        /// <c>false</c> otherwise.</returns>
        ///
        /// <exception cref="HidException">If an error occurred during
        /// communicating with the device through the HID
        /// protocol.</exception>
        /// <exception cref="WAPlinkException">If an error occurred during
        /// communicating with the device through the WAP<i>link</i>
        /// protocol.</exception>
        public bool EnterShipMode()
        {
            // The status starts at zero and the failure starts at shipModeNone. Both are passed by
            // ref only to satisfy the detailed overload, and whatever the device writes back into
            // them is dropped, so the return value is all the caller sees.
            Byte status = 0;
            SetShipModedFailure failure = SetShipModedFailure.shipModeNone;
            return this.SetDeviceInShipMode(ref status, ref failure);
        }

        /// <summary>
        /// <p>
        /// Sets a device in "shipping mode".
        /// </p>
        /// <p><b>
        /// Equivalent of ElrotoControl API FN_SD_SetDeviceInShipMode function.
        /// </b></p>
        /// </summary>
        /// <param name="status">The set ship mode status</param>
        /// <param name="failure">The set ship mode failure</param>
        /// <returns><c>true</c> if the device has been set in ship mode,
        /// <c>false</c> otherwise.</returns>
        ///
        /// <exception cref="HidException">If an error occurred during
        /// communicating with the device through the HID
        /// protocol.</exception>
        /// <exception cref="WAPlinkException">If an error occurred during
        /// communicating with the device through the WAP<i>link</i>
        /// protocol.</exception>
        public bool SetDeviceInShipMode(ref Byte status, ref SetShipModedFailure failure)
        {
            // The status and failure results are written into the caller's variables by the shared
            // implementation.
            return Common.WAPlinkCommandImpl.SetDeviceInShipMode(this, ref status, ref failure);
        }
    }
}
