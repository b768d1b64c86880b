/*
 * Wraps a HID device as a Roger Mic, giving its type and display text, and forwards synchro-stop
 * and ping requests to shared command helpers, passing itself as the target.
 */
using Norlebex.TelviTro.Platform.Device.Devices.Common;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
	public class RogerMic : HeliosDevice
	{
		internal RogerMic(HidDevice hidDevice)
			: base(hidDevice)
		{
			this.platformGen = 2;
		}
		#region Description
		public override ElrotoDeviceType Type { get { return ElrotoDeviceType.RogerMic; } }
		public override string TypeDescription { get { return "Roger Mic"; } }
		public override string ToString()
		{
			// Joins the description and serial number with a space, e.g. "Roger Mic 123".
			return TypeDescription + " " + this.AccessoryInfo.DeviceSerialNumber;
		}
		#endregion
		#region TransmitterCommands 
		public bool StopSynchro()
		{
			return WAPlinkCommandImpl.StopSynchro(this);
		}
		#endregion
		#region WAPlinkCommands
		public bool Ping()
		{
			// Default overload: timeout 1000 and test value 19.
			return this.Ping(1000, 19);
		}
		public bool Ping(ushort timeout, byte testValue)
		{
			return WAPlinkCommandImpl.Ping(this, timeout, testValue);
		}

		#endregion WAPlinkCommands
	}
}
