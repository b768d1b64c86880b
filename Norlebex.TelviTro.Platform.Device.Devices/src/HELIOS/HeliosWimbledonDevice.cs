#region namespaces

using System;
using System.Security.Permissions;
using System.Text;
using Norlebex.TelviTro.Platform.Device.Devices.Common;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;

#endregion

namespace Norlebex.TelviTro.Platform.Device.Devices.HELIOS
{
	/// <summary>
	/// Microphone device that manages licence units through WAPlink config items and the shared
	/// command implementation; it also implements the licence management interface.
	/// </summary>
	public class HeliosWimbledonDevice : Norlebex.TelviTro.Platform.Device.Devices.Helios.HeliosDevice, IRogerLicenseMngClass
	{
		#region Constructor / destructor / closure
		internal HeliosWimbledonDevice(HidDevice hidDevice) : base(hidDevice){}

		/// <summary>
		/// The finalizer sets destructionAsked before Dispose so the shared dispose path can tell a
		/// finalizer call from an explicit one.
		/// </summary>
		~HeliosWimbledonDevice()
		{
			destructionAsked = true;
			Dispose();
		}
		#endregion

		#region IRogerLicenseMngClass implementation
		public bool RemoveRogerLicense(byte nbOfLicenses, ref byte status, ref LicenseRemovalFailure failure)
		{
			return WAPlinkCommandImpl.RemoveRogerLicense(this, nbOfLicenses, ref status, ref failure);
		}

		public bool AllowLicenseRefill()
		{
			// Only these four accessory type codes allow a licence refill; every other DeviceType
			// returns false.
			return this.AccessoryInfo.DeviceType == 0x0451 || 		//Roger Clip-On Standard - CliOnB
					this.AccessoryInfo.DeviceType == 0x043C || 		//Roger Click On Mic - CliOnC
					this.AccessoryInfo.DeviceType == 0x043E || 		//Desktop Roger Mic - DeskRogMic
					this.AccessoryInfo.DeviceType == 0x043F; 		//Roger Select In Desktop DeskTop
		}

		// return the information about the number of license units
		public bool GetUnlimitedLicenseFlag(ref bool unlimitedLicenses)
		{
			const string configItemName = "UnlimitedLicenses";
			// by default the license is limited
			unlimitedLicenses = false;

			// The item is looked up by name to get its index, and its value is then read from the
			// device by that index.
			ConfigItem configItem = ConfigItems.GetItem(this as IWAPlinkBaseClass, configItemName);

			if (configItem == null)
			{
				return false;
			}
		
			configItem = WAPlinkCommandImpl.ReadData(this, configItem.Index);

			// The read must come back under the same name, or the index was taken by another item
			// and the result is rejected.
			if (configItem == null || configItem.Name != configItemName)
			{
				return false;
			}

			// Only "1" and "0" are accepted. Any other text returns false, and unlimitedLicenses
			// keeps the false set above.
			if (configItem.StringValue == "1")
			{
				unlimitedLicenses = true;
			}
			else if (configItem.StringValue == "0")
			{
				unlimitedLicenses = false;
			}
			else
			{
				return false;
			}
			return true;
		}

		// return the current value of the license refill counter
		public bool GetRefillLicenseCounter(ref byte refillLicenseCounter)
		{
			const string configItemName = "RogerLicenseRefillCounter";
			ConfigItem configItem;
			configItem = ConfigItems.GetItem(this as IWAPlinkBaseClass, configItemName);
			
			// if the config item doesn't exists, it's an older device where refillLicenseCounter 
			// was represented by HomoCommand1
			if (configItem == null)
			{
				// If RogerLicenseRefillCounter is missing, HomoCommand1 holds the counter. The
				// same fallback is used in IncreaseRefillCounter.
				configItem = ConfigItems.GetItem(this as IWAPlinkBaseClass, "HomoCommand1");

				if (configItem == null)
				{
					return false;
				}
			}

			// Unlike the other getters, the returned name is not checked here, because either of
			// the two item names may have been used.
			configItem = WAPlinkCommandImpl.ReadData(this, configItem.Index);

			if (configItem == null)
			{
				return false; 
			}

			// read the reference to the actual license counter
			refillLicenseCounter = configItem.Data[0];

			return true;
		}

		// Only suited for Clip-Off devices
		public bool RefillLicenses()
		{
			// read the serial number of the mic
			const string configItemName = "DisplayedSerialNumber";
			
			// get the item for the serial number
			ConfigItem configItem = ConfigItems.GetItem(this as IWAPlinkBaseClass, configItemName);

			if (configItem == null)
			{
				return false; 
			}

			// actually read the serial number
			configItem = WAPlinkCommandImpl.ReadData(this, configItem.Index);

			// Same check on the name as in GetUnlimitedLicenseFlag. No write happens unless the
			// serial number was read back.
			if (configItem == null || configItem.Name != configItemName)
			{
				return false; 
			}
			
			// get the display serial number
			string displayedSerialNumber = configItem.StringValue;

			// build the new license string
			string serialNumberLicenseStatus1 = "1" + displayedSerialNumber.Substring(1);
			// The first character of the serial number is replaced by the licence slot digit. For
			// example, "X12345" gives "112345" and "212345". An empty serial number throws here.
			string serialNumberLicenseStatus2 = "2" + displayedSerialNumber.Substring(1);

			// write device number for license 1 from serial number
			ConfigItem rogerDeviceId = ConfigItems.GetItem(this as IWAPlinkBaseClass, "RogerLicenseId1");
			// The licence items are taken from ConfigItems without a null check, so any missing
			// name throws before its write.
			rogerDeviceId.Value = Encoding.ASCII.GetBytes(serialNumberLicenseStatus1);
			// The results of the WriteData calls are ignored, so this method returns true even if
			// a write fails.
			WAPlinkCommandImpl.WriteData(this, rogerDeviceId);
			
			// write device number for license 2 from serial number
			rogerDeviceId = ConfigItems.GetItem(this as IWAPlinkBaseClass, "RogerLicenseId2");
			rogerDeviceId.Value = Encoding.ASCII.GetBytes(serialNumberLicenseStatus2);
			WAPlinkCommandImpl.WriteData(this, rogerDeviceId);

			byte validLicense = (byte)1;
			//write the 1 in the status for license1 available
			ConfigItem rogerStatus = ConfigItems.GetItem(this as IWAPlinkBaseClass, "RogerLicenseStatus1");
			// The IDs for both slots are written first, then both statuses are set to 1.
			rogerStatus.Value = validLicense;
			WAPlinkCommandImpl.WriteData(this, rogerStatus);

			//write the 1 in the status for license2 available
			rogerStatus = ConfigItems.GetItem(this as IWAPlinkBaseClass, "RogerLicenseStatus2");
			rogerStatus.Value = validLicense;
			WAPlinkCommandImpl.WriteData(this, rogerStatus);
			
			return true;
		}

		// increase the license refill counter by one
		public bool IncreaseRefillCounter()
		{
			const string refillLicenseCounterItemName = "RogerLicenseRefillCounter";

			ConfigItem configItem;
			configItem = ConfigItems.GetItem(this as IWAPlinkBaseClass, refillLicenseCounterItemName);
			
			if (configItem == null)
			{
				// workaround for the old devices when RogerLicenseRefillCounter was not defined
				configItem = ConfigItems.GetItem(this as IWAPlinkBaseClass, "HomoCommand1");

				if (configItem == null)
				{
					return false;
				}
			}

			configItem = WAPlinkCommandImpl.ReadData(this, configItem.Index);

			if (configItem == null)
			{
				return false; 
			}

			// A byte counter wraps at 255: 255 + 1 becomes 0.
			if (configItem.Value is byte)
			{
				// change the license counter
				byte byteConfigItem = (byte)configItem.Value;
				byteConfigItem++;
			
				// write the cLicenseCounter
				configItem.Value = byteConfigItem;
				WAPlinkCommandImpl.WriteData(this, configItem);
			}
			else if (configItem.Data != null)
			{
				// change the license counter
				uint uIntConfigItem = (uint)configItem.Value;
				uIntConfigItem++;
			
				// write the cLicenseCounter
				configItem.Value = uIntConfigItem;
				WAPlinkCommandImpl.WriteData(this, configItem);
			}
			else
			{
				return false;
			}
			return true;
		}

		public bool GetTransferrableRogerLicense(ref byte nNbOfTransferrableLicense, ref LicenseReadFailure failure)
		{
			return WAPlinkCommandImpl.GetTransferrableRogerLicense(this, ref nNbOfTransferrableLicense, ref failure);
		}

		public bool TransferRogerLicense(ref byte status, ref LicenseTransferFailure failure)
		{
			return WAPlinkCommandImpl.TransferRogerLicense(this, ref status, ref failure);
		}
		/// <summary>
		/// SyncADevice passes productName by ref, so the call may replace the caller's string.
		/// </summary>
		public bool LaunchASync(ref byte status, ref LicenseSyncFailure failure, ref string productName, uint networkId)
		{
			return WAPlinkCommandImpl.SyncADevice(this, ref status, ref failure, ref productName, networkId);
		}
		#endregion
	}
}
