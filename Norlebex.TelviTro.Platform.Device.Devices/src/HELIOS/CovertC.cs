using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WACP;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WFU;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
	/// <summary>
	/// this device represents a Roger Covert C device. It's connected to the PC on 
	/// USB. Battery powered
	/// </summary>
	public class CovertC : HeliosDevice, IWFUBaseClass, IWACPBaseClass
	{
		/// <summary>
		/// The relays are created lazily on first access and then reused, so each property always
		/// returns the same instance.
		/// </summary>
		WFURelay _relayWFU = null;
		WACPRelay _relayWACP = null;

		/// <summary>
		/// Covert C device. It also acts as a relay endpoint for WFU and WACP commands.
		/// </summary>
		internal CovertC(HidDevice hidDevice) : base(hidDevice)
		{
			platformGen = (int)DeviceGen.Generation3;
		}

		/// <summary>
		/// ElrotoDeviceType
		/// </summary>
		public override ElrotoDeviceType Type
		{
			get { return ElrotoDeviceType.DEVICE_COVERTC; }
		}
		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "Roger Covert C/2C"; }
		}
		/// <summary>
		/// ToString
		/// </summary>
		/// <returns>Device name</returns>
		public override string ToString()
		{
			return "Roger Covert C/2C " + AccessoryInfo.DeviceSerialNumber;
		}

		/// <summary>
		/// stop the synchro (launch that command if you want to synchro some other devices)
		/// </summary>
		/// <returns>true if the stop is successful</returns>
		public bool StopSynchro()
		{
			return WAPlinkCommandImpl.StopSynchro(this);
		}

		/// <summary>
		/// ping device by sending a default message (used by manufacturing tools)
		/// </summary>
		/// <returns>true if the device is ok, false else</returns>
		public bool Ping()
		{
			const ushort defaultTimeout = 1000;
			const byte defaultTestValue = 19;

			return Ping(defaultTimeout, defaultTestValue);
		}

		/// <summary>
		/// ping device by sending a message provided by arguments (can be used by manufacturing tools).
		/// </summary>
		/// <param name="timeout">time before Helios device gives back to host</param>
		/// <param name="testValue">can be any value from 0 to 255</param>
		/// <returns>true if the device is ok, false else</returns>
		public bool Ping(ushort timeout, byte testValue)
		{
			return WAPlinkCommandImpl.Ping(this, timeout, testValue);
		}

		/// <summary>
		/// The connection over which WFU commands will be relayed.
		/// </summary>
		public WFURelay RelayWFU
		{
			get {
				// This lazy creation has no lock, so concurrent first calls could create two
				// relays.
				if (_relayWFU == null)
					_relayWFU = new WFURelay(this);

				return _relayWFU;
			}
		}

		/// <summary>
		/// The connection over which WACP commands will be relayed.
		/// </summary>
		public WACPRelay RelayWACP
		{
			get
			{
				if (_relayWACP == null)
					_relayWACP = new WACPRelay(this);

				return _relayWACP;
			}
		}
		#region IDevice members
		public uint RelayID
		{
			get
			{
				// The relay is identified by the device Id.
				return this.Id;
			}
		}
		#endregion
	}
}
