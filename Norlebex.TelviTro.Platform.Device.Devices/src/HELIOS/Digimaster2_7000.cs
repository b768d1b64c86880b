using Norlebex.TelviTro.Platform.Device.Devices.Common;
using System;
using System.Linq;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
	/// <summary>
	/// this device represents a Elroto Digimaster 2.7000 V2 device. It's connected to the PC on USB. It's the second version of the first release with accessory select.
	/// </summary>
	public class Digimaster2_7000 : HeliosDevice
	{
		/// <summary>
		/// This 7000 V2 device is the only one in this set that reports Generation2 instead of
		/// Generation3.
		/// </summary>
		internal Digimaster2_7000(HidDevice hidDevice) : base(hidDevice)
		{
			platformGen = (int)DeviceGen.Generation2;
		}

		public override ElrotoDeviceType Type
		{
			get
			{
				return ElrotoDeviceType.DEVICE_DIGIMASTER2_7000_V2;
			}
		}

		public override string TypeDescription
		{
			get
			{
				return "7000 V2";
			}
		}

		public override string ToString()
		{
			return "7000 V2 " + AccessoryInfo.DeviceSerialNumber;
		}

		/// <summary>
		/// stop the synchro (launch that command if you want to synchro some other devices)
		/// </summary>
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
			// These are the same defaults as the other Helios devices: a timeout of 1000 and test
			// value 19.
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
			// The timeout and the test value are passed unchanged to the WAPlink ping.
			return WAPlinkCommandImpl.Ping(this, timeout, testValue);
		}
	}
}
