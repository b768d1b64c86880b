using Norlebex.TelviTro.Platform.Device.Devices.Common;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
	/// <summary>
	/// this device represents a TV Streamer (Vega 8). It's connected to the PC on 
	/// USB. It has no sound connector.
	/// </summary>
	public class CalaisMediaStreamerDolby : HeliosDevice
	{
		/// <summary>
		/// Media streamer class for the Dolby variant. It differs from CalaisMediaStreamer only in
		/// its Type and in its text.
		/// </summary>
		internal CalaisMediaStreamerDolby(HidDevice hidDevice) : base(hidDevice)
		{
			// This constructor sets the Generation3 platform after the base constructor has run.
			platformGen = (int)DeviceGen.Generation3;
		}

		/// <summary>
		/// ElrotoDeviceType
		/// </summary>
		public override ElrotoDeviceType Type
		{
			get { return ElrotoDeviceType.DEVICE_TVCONNECTOR_DOLBY; }
		}

		/// <summary>
		/// Type descreption
		/// </summary>
		public override string TypeDescription
		{
			get { return "TV Connector Dolby"; }
		}
		/// <summary>
		/// ToString
		/// </summary>
		/// <returns>Device name</returns>
		public override string ToString()
		{
			return "TV Connector Dolby " + AccessoryInfo.DeviceSerialNumber;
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
			// Default ping values: a timeout of 1000 and test value 19. Any byte from 0 to 255 is
			// a valid test value.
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
			// Sends the ping through WAPlink. The test value is echoed so the reply can be
			// matched, and the timeout bounds the wait.
			return WAPlinkCommandImpl.Ping(this, timeout, testValue);
		}
	}
	/// <summary>
	/// this device represents a TV Streamer (Vega 8). It's connected to the PC on 
	/// USB.
	/// </summary>
	public class CalaisMediaStreamer : HeliosDevice
	{
		/// <summary>
		/// Plain TV Connector. It shares the ping and stop-synchro commands with the Dolby class.
		/// </summary>
		internal CalaisMediaStreamer(HidDevice hidDevice) : base(hidDevice)
		{
			platformGen = (int)DeviceGen.Generation3;
		}

		/// <summary>
		/// ElrotoDeviceType
		/// </summary>
		public override ElrotoDeviceType Type
		{
			get { return ElrotoDeviceType.DEVICE_TVCONNECTOR; }
		}

		/// <summary>
		/// Type descreption
		/// </summary>
		public override string TypeDescription
		{
			get { return "TV Connector"; }
		}
		/// <summary>
		/// ToString
		/// </summary>
		/// <returns>Device name</returns>
		public override string ToString()
		{
			return "TV Connector " + AccessoryInfo.DeviceSerialNumber;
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
			// These are the same defaults as the Dolby streamer. Keep them in step if either one
			// changes.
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
			// Returns false when the device fails to answer within the timeout or answers wrongly,
			// as the WAPlink implementation reports it.
			return WAPlinkCommandImpl.Ping(this, timeout, testValue);
		}
	}
}
