#region namespaces

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Xml.Linq;
using Norlebex.TelviTro.Platform.Device.Devices.Common;
using Norlebex.TelviTro.Platform.Device.Interface;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.Bootloader.Protocol.Helios;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

#endregion

namespace Norlebex.TelviTro.Platform.Device.Devices.Helios
{
	/// <summary>
	/// this class provides bootloader commands for helios devices. It's the base class
	/// for all helios bootloader. Bootloader device can be instantiated only by 
	/// DeviceFinder on Windows or Mac and through MCKeys on Linux. Once a device has
	/// been instantiate, the concrete device class correspond to the device and correct type
	/// is returned by Type property.
	/// </summary>
	public class HeliosBootloaderDevice : BootloaderBaseDevice, IRebootClass, IElrotoDevice, IHeliosBootloaderBaseClass, IHeliosFirmwareClass
	{
		private uint id;
		private byte version;
		private byte revision;
		private byte minorRevision;
		private uint deviceType;

		internal HeliosBootloaderDevice(HidDevice hidDevice) : base(hidDevice)
		{
			// Sets the report ID on HeliosPacket (static, judging by the class-name access) before
			// the first bootloader command, because GetVersion below sends one.
			HeliosPacket.ReportID = 0x01;
			byte paramVersion = 0;
			byte paramRevision = 0;
			byte paramMinor_revision = 0;
			uint paramDeviceType = 0;
			uint paramDeviceUniqueID = 0;

			// The constructor reads the version so that the Id, Version and DeviceType properties
			// are filled. If that read fails, they stay at zero.
			GetVersion(ref paramVersion, ref paramRevision, ref paramMinor_revision, ref paramDeviceType, ref paramDeviceUniqueID);
		}

		/// <summary>
		/// device id
		/// </summary>
		public override UInt32 Id
		{
			get { return id; }
		}

		/// <summary>
		/// Return type of Helios based device.
		/// </summary>
		public override ElrotoDeviceType Type
		{
			get { return ElrotoDeviceType.DEVICE_HELIOS_BOOTLOADER; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "Helios Bootloader"; }
		}

		/// <summary>
		/// Version of the bootloader 
		/// </summary>
		public override uint Version
		{
			get { return version; }
		}
		/// <summary>
		/// Revision of the bootloader
		/// </summary>
		public override uint Revision
		{
			get { return revision; }
		}

		/// <summary>
		/// Minor Revision of the bootloader
		/// </summary>
		public override uint MinorRevision
		{
			get { return minorRevision; }
		}

		/// <summary>
		/// Return Helios device type.
		/// </summary>
		public uint DeviceType
		{
			get { return deviceType; }
		}

		/// <summary>
		/// Return Helios device unique ID.
		/// </summary>
		public uint DeviceUID
		{
			// DeviceUID and Id return the same field.
			get { return id; }
		}

		/// <summary>
		/// Return a text corresponding to device.
		/// </summary>
		/// <returns>Hex representation of the device id</returns>
		public override string ToString()
		{
			// The Id is shown as eight hex digits in uppercase, for example 0x0000ABCD.
			return string.Format(CultureInfo.InvariantCulture, "Helios Bootloader 0x{0:X8}", id);
		}

		/// <summary>
		/// Reboot the device in the lowest power possible
		/// </summary>
		/// <param name="type">
		/// REBOOT_TYPE_FIRMWARE: reboot into firmware.
		/// REBOOT_TYPE_BOOTLOADER: reboot into bootloader.
		/// REBOOT_TYPE_BOOTLOADER_IN_LOWEST_POWER_MODE: reboot into bootloader into memory.
		/// REBOOT_TYPE_SOFT_RESET: reboot the firmware.
		/// </param>
		/// <returns>True if the operation succeed otherwise return false.</returns>
		public bool RebootInMode(RebootType type)
		{
			switch (type)
			{
				case RebootType.REBOOT_TYPE_BOOTLOADER_IN_LOWEST_POWER_MODE:
				case RebootType.REBOOT_TYPE_BOOTLOADER:
				case RebootType.REBOOT_TYPE_FIRMWARE:
					// The enum value minus one is the mode byte sent to the device. This relies on
					// the declared order of the RebootType members.
					return HeliosBootloaderCommandsImpl.RebootInMode(this, (byte)((int)type - 1));

				case RebootType.REBOOT_TYPE_SOFT_RESET:
				default:
					// A soft reset and any unknown value both send mode 0.
					return HeliosBootloaderCommandsImpl.RebootInMode(this, 0);
			}
		}

		/// <summary>
		/// reboot into a mode specified: 
		/// NOT USED because no real difference with simple reboot. We don't need to reboot into bootloader for fitting device
		/// if device needs to be update IRecognition will do so after analysis
		/// </summary>
		/// <param name="type">
		/// REBOOT_TYPE_FIRMWARE: reboot into firmware (default mode).
		/// REBOOT_TYPE_BOOTLOADER: reboot into bootloader.
		/// REBOOT_TYPE_BOOTLOADER_IN_LOWEST_POWER_MODE: reboot into bootloader into memmory.
		/// REBOOT_TYPE_SOFT_RESET: reboot the firmware.
		/// </param>
		/// <param name="bLeaveIOHandleOpened">
		/// true will keep IO open (on windows), keep him as false on MAC. If reboot in lowest 
		/// power mode pass false. This flag is not used by Helios bootloader.
		/// </param>
		/// <returns>True if the operation succeed otherwise return false.</returns>
		public bool RebootInMode(RebootType type, bool bLeaveIOHandleOpened)
		{
			switch (type)
			{
				case RebootType.REBOOT_TYPE_BOOTLOADER_IN_LOWEST_POWER_MODE:
				case RebootType.REBOOT_TYPE_BOOTLOADER:
				case RebootType.REBOOT_TYPE_FIRMWARE:
					// Same mapping as the one-argument overload. bLeaveIOHandleOpened is ignored.
					return HeliosBootloaderCommandsImpl.RebootInMode(this, (byte)((int)type - 1));

				case RebootType.REBOOT_TYPE_SOFT_RESET:
				default:
					return HeliosBootloaderCommandsImpl.RebootInMode(this, 0);
			}
		}

		/// <summary>
		/// Calculate and get Red Solomon check sum on specified memory area of firmware 
		/// </summary>
		/// <param name="startAddress">check sum start address</param>
		/// <param name="size">number bytes to calculate</param>
		/// <returns>fw checksum</returns>
		public HeliosFirmwareChecksum ReadChecksum(uint startAddress, uint size)
		{
			return HeliosBootloaderCommandsImpl.ReadChecksum(this, startAddress, size);
		}

		/// <summary>
		/// Retrieve the firmware information from a Helios update file
		/// </summary>
		/// <param name="info">Firmware file info</param>
		/// <param name="dllGeneration">DLL generation</param>
		/// <param name="imageInfos">Returns firmware information corresponding to the image file</param>
		/// <param name="nbOfSteps">Returns number of steps of update process</param>
		/// <returns>True if the operation succeed otherwise return false.</returns>
		public bool RetrieveFWInfoFromHeliosFile(FileInfo info, uint dllGeneration, ref string imageInfos, ref uint nbOfSteps)
		{
			return HeliosBootloaderCommandsImpl.GetInfoAboutHeliosFile(info, dllGeneration, ref imageInfos, ref nbOfSteps);
		}

		/// <summary>
		/// retrieve the DLL generation (a unique number in the database) corresponding to the 
		/// accessory into bootloader mode and the fw version of the firmware update file.
		/// </summary>
		/// <param name="targetFwVersion">firmware version of the update file</param>
		/// <param name="deviceType">The accessory type</param>
		/// <returns>DLL number generation associated to the two parameters provided in inputs</returns>
		public uint RetrieveDLLGeneration(string targetFwVersion, ushort deviceType)
		{
			HeliosFirmwareInfo firmwareInfo = HeliosBootloaderCommandsImpl.GetVersion(this);

			// A device type of zero means the version read failed, so 0 is returned as "no
			// generation".
			if (firmwareInfo._deviceType > 0)
			{
				return GetDLLGenerationFromFirmwareInformation(targetFwVersion, "heliosHelper_generation", deviceType);
			}
			return 0;
		}

		/// <summary>
		/// get the dll generation corresponding to connected accessory from fw exception list
		/// </summary>
		/// <param name="fwVersion">Firmware version of the file specified by IRecognition</param>
		/// <param name="sTag">TAG name in the firmware exception list file to be read</param>
		/// <param name="accessoryType">Accessory type (same as MARS)</param>
		/// <returns>returns the value corresponding to the parameter of <see cref="sTag" /></returns>
		private uint GetDLLGenerationFromFirmwareInformation(string fwVersion, string sTag, ushort accessoryType)
		{
			try
			{                         
				using (Stream tempStream = Database.GetStream(Database.FirmwareExceptionList_FileName, false))
				{
					// Entries match when device_type (parsed as UInt16) and fw_version (exact,
					// case-sensitive) are equal. A missing element throws and is caught below.
					var query = from xe in XDocument.Load(tempStream).Root.Elements() 
					where Convert.ToUInt16(xe.Element("device_type").Value) == accessoryType
					&& String.Equals(xe.Element("fw_version").Value, fwVersion) select xe;

					if (query.Count() == 0)
					{
						return 0;
					}
					else
					{
						// When several entries match, the first one in the document wins.
						return Convert.ToUInt32(query.First().Element(sTag).Value);
					}
					
				}
			}
			catch (Exception) 
			{
				// Any failure, including a missing file, bad XML or a non-numeric value, is turned
				// into 0, the same as no match.
				return 0;
			}
		}

		/// <summary>
		/// Check specified file can be downloaded into device.
		/// </summary>
		/// <param name="file">File to upload into the device</param>
		/// <returns>true if file can be upload into device otherwise false.</returns>
		public bool CanDownloadFirmware(FileInfo file)
		{
			if (file == null)
			{
				throw new ArgumentNullException("file");
			}
			// Only an existing .helios file is accepted; DownloadFirmware refuses other extensions.
			if (file.Extension.Equals(".helios", StringComparison.OrdinalIgnoreCase))
			{
				return file.Exists;
			}
			else
				return false;
		}

		/// <summary>
		/// Upload a file into the device in the pre defined area. We assume
		/// that the file 
		/// </summary>
		/// <param name="file">File to upload into the device</param>
		/// <param name="dllGeneration">to be used when accessing the Helios database</param>
		/// <param name="sHeliosSerial">used to define matching update file (stored in EEPROM)</param>
		/// <param name="cb">Callback to call after each data packet uploaded into the device</param>
		/// <returns>true if the operation succeed otherwise returns false</returns>
		public bool DownloadFirmware(System.IO.FileInfo file, uint dllGeneration,
			string sHeliosSerial, DownloadProgress cb, ref uint currentPercentage,
			ref int currentProgressStep, int totalProgressSteps, uint nMaxStepsDuringFWUpdate)
		{
			if (file == null)
			{
				throw new ArgumentNullException("file");
			}
			if (cb == null)
			{
				throw new ArgumentNullException("cb");
			}
			// dllGeneration is unsigned, so only zero reaches this throw. Zero is also what the
			// generation lookup returns on failure.
			if (dllGeneration <= 0)
			{
				throw new ArgumentOutOfRangeException("dllGeneration");
			}

			// Only .helios files are sent to the device. Every other extension returns false
			// without any I/O.
			if (file.Extension.Equals(".helios", StringComparison.OrdinalIgnoreCase))
				return HeliosBootloaderCommandsImpl.DownloadFirmware(this, file, dllGeneration, sHeliosSerial, cb, ref currentPercentage, ref currentProgressStep, totalProgressSteps, nMaxStepsDuringFWUpdate);

			return false;
		}

		/// <summary>
		/// Read the device bootloader version
		/// </summary>
		/// <param name="paramVersion">major version bootload image</param>
		/// <param name="paramRevision">revision number of bootloader image</param>
		/// <param name="paramMinor_revision">minor revision number of bootloader image</param>
		/// <param name="paramDeviceType">device type: 1024->85000</param>
		/// <param name="paramDeviceUniqueID">device UID build in the factory</param>
		/// <returns>true if the operation succeed otherwise returns false</returns>
		public bool GetVersion(ref byte paramVersion, ref byte paramRevision, ref byte paramMinor_revision, ref uint paramDeviceType, ref uint paramDeviceUniqueID)
		{
			HeliosFirmwareInfo fwInfo = HeliosBootloaderCommandsImpl.GetVersion(this);

			// The ref outputs and the cached fields are updated only on success. On failure both
			// keep their previous values.
			if (fwInfo._deviceType != 0)
			{
				paramVersion = fwInfo._version;
				paramRevision = fwInfo._revision;
				paramMinor_revision = fwInfo._minor_revision;
				paramDeviceType = fwInfo._deviceType;
				paramDeviceUniqueID = fwInfo._deviceUID;
				
				version = fwInfo._version;
				revision = fwInfo._revision;
				minorRevision = fwInfo._minor_revision;
				deviceType = fwInfo._deviceType;
				id = fwInfo._deviceUID;
				
				return true;
			}
			return false;
		}

		/// <summary>
		/// Retrieve the detailed description of the state achieved in upgrade procedure
		/// </summary>
		/// <param name="file"></param>
		/// <param name="dllGeneration"></param>
		/// <param name="actualState"></param>
		/// <param name="stateDetails"></param>
		/// <returns></returns>
		public bool RetrieveProgressStateDetails(FileInfo file, int dllGeneration, uint actualState, ref string stateDetails)
		{
			if (file == null)
			{
				throw new ArgumentNullException("file");
			}
			// Zero is rejected. stateDetails must come in as null, because the implementation
			// fills it.
			if (actualState <= 0)
			{
				throw new ArgumentNullException("actualStep");
			}
			if (stateDetails != null)
			{
				throw new ArgumentNullException("stepDetails");
			}

			if (file.Extension.Equals(".helios", StringComparison.OrdinalIgnoreCase))
				return HeliosBootloaderCommandsImpl.GetDetailsAboutCurrentStep(file, dllGeneration, actualState, ref stateDetails);

			return false;
		}
	}
}
