using System;

using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.InApp;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPlink;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WACP;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WFU;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
    /// <summary>
    /// Device class that TypeDescription shows as Roger Touchscreen Mic 3. Beyond ping and pairing
    /// stop, it is the only class in this group that gives access to the wireless firmware update
    /// (WFU) and access control (WACP) relays.
    /// </summary>
    public class TitaniaMicrophone3 : HeliosDevice, IWFUBaseClass, IWACPBaseClass
    {
        /// <summary>
        /// Created the first time RelayWFU is read and then reused, so every caller of this device
        /// gets the same relay object.
        /// </summary>
        private WFURelay _relayWFU = null;
        /// <summary>
        /// Created the first time RelayWACP is read and then reused, the same way as the WFU relay.
        /// </summary>
        private WACPRelay _relayWACP = null;

        internal TitaniaMicrophone3(HidDevice hidDevice) : base(hidDevice)
        {
            // Second-generation platform, the same value as the other Helios classes.
            this.platformGen = 2;
        }

        public override ElrotoDeviceType Type
        {
            get { return ElrotoDeviceType.TitaniaMicrophone3; }
        }

        public override string TypeDescription
        {
            // The text shown here does not match the class name. TypeDescription and ToString both
            // use this text.
            get { return "Roger Touchscreen Mic 3"; }
        }

        public override string ToString()
        {
            return "Roger Touchscreen Mic 3 " + this.AccessoryInfo.DeviceSerialNumber;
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
            // Default ping of 1000 with test value 19.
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
            // The same WAPlink ping call that the other Helios classes use.
            return Common.WAPlinkCommandImpl.Ping(this, timeout, testValue);
        }

        #region WFU: Wireless Firmware Update

        /// <remarks>
        /// Implementation of IWFUBaseClass.RelayWFU
        /// </remarks>
        public WFURelay RelayWFU
        {
            get
            {
                // The null check and the assignment are not locked. If two threads read the
                // property at the same time, each can create its own relay and one of them is
                // replaced.
                if (_relayWFU == null)
                {
                    _relayWFU = new Norlebex.TelviTro.Platform.Device.Interface.Protocols.WFU.WFURelay(this);
                }
                return _relayWFU;
            }
        }

        #endregion

        #region WACP: WireLess Access Control Protocol

        /// <remarks>
        /// Implementation of IWACPBaseClass.RelayWACP
        /// </remarks>
        public WACPRelay RelayWACP
        {
            get
            {
                if (_relayWACP == null)
                {
                    // The relay gets this device object as its owner, so it lives only as long as
                    // this instance.
                    _relayWACP = new Norlebex.TelviTro.Platform.Device.Interface.Protocols.WACP.WACPRelay(this);
                }
                return _relayWACP;
            }
        }

        #endregion

        #region RXAPI: Device serialized programming

        public uint RelayID
        {
            // Returns the base class Id unchanged, so this value equals Id for the device.
            get { return this.Id; }
        }

        #endregion
    }
}
