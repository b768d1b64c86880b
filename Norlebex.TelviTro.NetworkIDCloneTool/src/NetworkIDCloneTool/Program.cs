/*
 * Reads a network ID from one USB-attached device and copies it onto another, logging each step to
 * a rich text box on the main form. readDeviceOnUSB and writeDeviceOnUSB each poll
 * DetectDevicesOnUSB up to six times, half a second apart. Each poll rebuilds the
 * ValidDevicesOnUSB map through CreateDMDeviceInfo and checks the device type with
 * isDetectedDeviceExpectedOne. The read path parses ReadAllDeviceInformation output into the
 * static unique-ID and network-ID fields, and writeDeviceOnUSB refuses to run until both flags are
 * set, so a successful read must come before any write. Main allows a single running instance
 * through a named mutex.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using Norlebex.TelviTro.Platform.Device.Devices;
using Norlebex.TelviTro.Platform.Device.Devices.Common;
using Norlebex.TelviTro.Platform.Device.Devices.Helios;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;
using System.Diagnostics;
using Norlebex.TelviTro.NetworkIDCloneTool.UserInterface;
using Norlebex.TelviTro.RogerNetworkCloneTool;
using Norlebex.TelviTro.RogerNetworkCloneTool.Properties;

namespace Norlebex.TelviTro.NetworkIDCloneTool {
	internal static class Program {

		#region Items used in 'MainForm' component
		/// <summary>
		/// Shared state between the read and write paths: readDeviceOnUSB sets these four fields,
		/// and writeDeviceOnUSB reads them to decide whether to write and which value to write.
		/// They persist across calls, so one successful read can feed several writes.
		/// </summary>
		private static bool bNetworkIdAcquired = false;
		private static bool bUniqueIdAcquired = false;
		private static uint nNetIdValue = 0;
		private static uint nUIDValue = 0;

		/// <summary>
		/// Takes one snapshot of the monitor's device list and converts every device to a
		/// DeviceInfo, starting the monitor first if needed; callers poll this repeatedly because
		/// devices may not be listed yet right after plugging.
		/// </summary>
		public static DeviceInfo[] DetectDevicesOnUSB() {
			if(!USBDeviceMonitor.IsStarted) {
				USBDeviceMonitor.Start();
			}

			try {
				List<DeviceInfo> devicesInfo = new List<DeviceInfo>();
				// Replacing the map on every scan means it holds only devices seen in the latest
				// snapshot; CreateDMDeviceInfo fills it as a side effect.
				ValidDevicesOnUSB = new Dictionary<uint, DeviceInfo>();
				foreach(IElrotoDevice device in USBDeviceMonitor.Devices) {
					DeviceInfo deviceInfo = CreateDMDeviceInfo(device);
					if(deviceInfo != null) {
						devicesInfo.Add(deviceInfo);
					}
				}
				return devicesInfo.ToArray();
			}
			catch(Exception) {
				// Any failure while enumerating is reported as an empty array, which callers treat
				// the same as no device plugged in.
				List<DeviceInfo> devicesInfo = new List<DeviceInfo>();
				return devicesInfo.ToArray();
			}
		}

		/// <summary>
		/// Builds detection information for a device attached with USB cable.
		/// </summary>
		/// <returns>Device information, marked as not supported when the device cannot be handled.</returns>
		private static DeviceInfo CreateDMDeviceInfo(IElrotoDevice elrotoDevice) {
			// Devices that do not expose the WAPlink interface cannot be queried for accessory
			// info, so they fall through to the NotSupported branch below.
			IWAPlinkBaseClass waplinkDevice = elrotoDevice as IWAPlinkBaseClass;
			DeviceInfo returnedDevice = new DeviceInfo();
			if(waplinkDevice != null) {
				returnedDevice.internalId = waplinkDevice.AccessoryInfo.InternalId;
				returnedDevice.versionMajor = waplinkDevice.AccessoryInfo.VersionMajor;
				returnedDevice.versionIntermediate = waplinkDevice.AccessoryInfo.VersionIntermediate;
				returnedDevice.versionMinor = waplinkDevice.AccessoryInfo.VersionMinor;
				returnedDevice.versionDev = waplinkDevice.AccessoryInfo.VersionDev;
				returnedDevice.deviceType = waplinkDevice.AccessoryInfo.DeviceType;
				returnedDevice.internalId = waplinkDevice.AccessoryInfo.InternalId;
				returnedDevice.deviceSerialNumber = waplinkDevice.AccessoryInfo.DeviceSerialNumber;
				returnedDevice.LayoutVersion = waplinkDevice.LayoutVersion;
				returnedDevice.commonLayoutVersion = waplinkDevice.commonLayoutVersion;
				returnedDevice.platformGeneration = waplinkDevice.platformGeneration;
				returnedDevice.phkDeviceType = elrotoDevice.Type;
				// Valid is the starting assumption; only the ISRU checks below can downgrade it to
				// NotSupported.
				returnedDevice.State = DetectionState.Valid;
				bool hasDeterminedISRU = false;

				try {
					// When CompareVersionWith(4, 0, 0) returns zero or less, an ISRU device is
					// flagged IsISRU; otherwise it is flagged NotISRU and marked NotSupported.
					if(waplinkDevice.IsISRU()) {
						if(waplinkDevice.AccessoryInfo.CompareVersionWith(4, 0, 0) <= 0) {
							returnedDevice.isISRU = ISRUFlag.IsISRU;
						}
						else {
							returnedDevice.isISRU = ISRUFlag.NotISRU;
							returnedDevice.State = DetectionState.NotSupported;
						}
					}
					else {
						returnedDevice.isISRU = ISRUFlag.NotISRU;
					}
				}
				catch(Exception) {
					// If IsISRU throws, isISRU keeps its default value unless
					// CompareVersionWith(4, 0, 0) is positive, in which case the device is marked
					// NotSupported.
					hasDeterminedISRU = true;
					if(waplinkDevice.AccessoryInfo.CompareVersionWith(4, 0, 0) > 0) {
						returnedDevice.isISRU = ISRUFlag.NotISRU;
						returnedDevice.State = DetectionState.NotSupported;
					}
				}
				// The device is registered when the ISRU check completed without throwing, or when
				// it threw and the version comparison is positive; a throw with a comparison of
				// zero or less leaves it out of the map but still returns its info.
				if(!hasDeterminedISRU || (waplinkDevice.AccessoryInfo.CompareVersionWith(4, 0, 0) > 0)) {
					// Dictionary.Add throws on a duplicate key, so an earlier entry with the same
					// InternalId is removed first and the latest info wins.
					if(ValidDevicesOnUSB.ContainsKey(waplinkDevice.AccessoryInfo.InternalId)) {
						ValidDevicesOnUSB.Remove(waplinkDevice.AccessoryInfo.InternalId);
					}
					ValidDevicesOnUSB.Add(waplinkDevice.AccessoryInfo.InternalId, returnedDevice);
				}
			}
			else {
				// The returned object is never null; unsupported devices are reported through
				// State instead.
				returnedDevice.State = DetectionState.NotSupported;
			}
			return returnedDevice;
		}

		/// <summary>
		/// Gateway to the USB device monitor instance.
		/// </summary>
		private static USBDeviceMonitor USBMonitor {
			// Lazily starts the monitor and caches its instance; used by the write path to fetch
			// the live device object.
			get {
				if(_usbMonitor == null) {
					if(!USBDeviceMonitor.IsStarted) {
						USBDeviceMonitor.Start();
						// Busy-waits until the monitor reports it is registered, so GetInstance is
						// only called on a registered monitor; this call blocks the calling thread
						// until then.
						do {
						} while(!USBDeviceMonitor.IsRegistered);
					}
					_usbMonitor = USBDeviceMonitor.GetInstance();
				}
				return _usbMonitor;
			}
		}
		private static USBDeviceMonitor _usbMonitor = null;

		/// <summary>
		/// List of valid products detected connected with USB cable.
		/// </summary>
		private static IDictionary<uint, DeviceInfo> ValidDevicesOnUSB {
			// Lazy creation lets CreateDMDeviceInfo use the map even if DetectDevicesOnUSB has not
			// assigned one yet.
			get {
				if(_validDevicesOnUSB == null) {
					_validDevicesOnUSB = new Dictionary<uint, DeviceInfo>();
				}
				return _validDevicesOnUSB;
			}
			set {
				_validDevicesOnUSB = value;
			}
		}
		private static IDictionary<uint, DeviceInfo> _validDevicesOnUSB = null;

		/// <summary>
		/// Positions of each reported item in the arrays built by ReadAllDeviceInformation;
		/// readDeviceOnUSB uses them as switch case labels, so they must stay constants.
		/// </summary>
		public const byte serialItemToReportIdx = 0;
		public const byte fwVerItemToReportIdx = 1;
		public const byte hwVerItemToReportIdx = 2;
		public const byte UIDItemToReportIdx = 3;
		public const byte netIDItemToReportIdx = 4;
		/// <summary>
		/// Array length for the report; it must be larger than the largest index above, currently
		/// 4.
		/// </summary>
		private const byte totalNbOfItemsToReport = 5;

		/// <summary>
		/// Serial number of Roger products unique ID item in configuration.
		/// </summary>
		private const string DisplayedSNItemName = "DisplayedSerialNumber";
		/// <summary>
		/// Reads address configuration items by these numeric indices through ReadData, while the
		/// write path looks up the network ID item by its name.
		/// </summary>
		private const ushort DisplayedSNItemIdx = 2050;

		/// <summary>
		/// Firmware version of Roger products unique ID item in configuration.
		/// </summary>
		private const string FirmwareVersionItemName = "FirmwareVersion";
		private const ushort FirmwareVersionItemIdx = 2052;

		/// <summary>
		/// Hardware version of Roger products unique ID item in configuration.
		/// </summary>
		private const string HardwareVersionItemName = "hardwareVersion";
		private const ushort HardwareVersionItemIdx = 2064;

		/// <summary>
		/// Name and Idx of Roger products Network ID item in configuration.
		/// </summary>
		private const string NetworkIDItemName = "NetworkId";
		private const ushort NetworkIDItemIdx = 2057;

		/// <summary>
		/// Returns true when the monitor's device with the same Id as the detection snapshot has
		/// one of the eight accepted device types; a null argument gives false.
		/// </summary>
		public static bool isDetectedDeviceExpectedOne(DeviceInfo detectedDevice) {
			if(detectedDevice != null) {
				foreach(IElrotoDevice createdDevice in USBDeviceMonitor.Devices) {
					// Device types are matched by Id between the monitor's device list and the
					// detection snapshot. This list must stay in line with the one in
					// ReadAllDeviceInformation and with GetProductNameFromElrotoType.
					if(createdDevice.Id == detectedDevice.internalId) {
						if(createdDevice.Type == ElrotoDeviceType.MiniMic2 ||
                           createdDevice.Type == ElrotoDeviceType.RogerNorlebex ||
                           createdDevice.Type == ElrotoDeviceType.miniMic2RogerRX ||
                           createdDevice.Type == ElrotoDeviceType.RogerOn ||
                           createdDevice.Type == ElrotoDeviceType.RogerOnIN ||
                           createdDevice.Type == ElrotoDeviceType.RogerOnV2 ||
                           createdDevice.Type == ElrotoDeviceType.RogerOnIN_V2 ||
                           createdDevice.Type == ElrotoDeviceType.RogerOn2) {
							return true;
						}
					}//if(createdDevice.Id == detectedDevice.internalId) {
					return false;
				}//foreach(IElrotoDevice createdDevice in USBDeviceMonitor.Devices) {
			}//if(detectedDevice != null) {
			return false;
		}//public static bool isDetectedDeviceExpectedOne(DeviceInfo detectedDevice) {

		/// <summary>
		/// Fills two parallel arrays of five entries, values and labels, for the device whose Id
		/// matches the snapshot, and returns true only for the eight accepted types. Each item is
		/// read independently, so a failed read puts a placeholder in that slot instead of aborting
		/// the rest.
		/// </summary>
		public static bool ReadAllDeviceInformation(DeviceInfo detectedDevice,
													out string[] deviceInfo,
													out string[] deviceInfoHeader) {

			// Initialize device information and header to empty.
			string[] infoStrings = new string[totalNbOfItemsToReport];
			string[] headerStrings = new string[totalNbOfItemsToReport];
			// Empty strings mark unfilled slots; the display loop in readDeviceOnUSB skips any
			// slot whose value or label is empty.
			for(int hdrCnt=0; hdrCnt < totalNbOfItemsToReport; hdrCnt++) {
				infoStrings[hdrCnt] = "";
				headerStrings[hdrCnt] = "";
			}

			if(detectedDevice != null) {
				foreach(IElrotoDevice elrotoDevice in USBDeviceMonitor.Devices) {
					if(elrotoDevice.Id == detectedDevice.internalId) {
						if(elrotoDevice.Type == ElrotoDeviceType.RogerNorlebex ||
						   elrotoDevice.Type == ElrotoDeviceType.MiniMic2 ||
						   elrotoDevice.Type == ElrotoDeviceType.miniMic2RogerRX ||
						   elrotoDevice.Type == ElrotoDeviceType.RogerOn ||
						   elrotoDevice.Type == ElrotoDeviceType.RogerOnIN ||
						   elrotoDevice.Type == ElrotoDeviceType.RogerOnV2 ||
						   elrotoDevice.Type == ElrotoDeviceType.RogerOnIN_V2 ||
                           elrotoDevice.Type == ElrotoDeviceType.RogerOn2) {

							// Parsing device.
							ConfigItem currItem;
							// The cast relies on every accepted type above being a HeliosDevice; a
							// different class would throw InvalidCastException here, outside the
							// per-item try blocks.
							HeliosDevice heliosDevice = (HeliosDevice)elrotoDevice;

							#region 1. Serial Number
							// Get serial number.
							try {
								currItem = heliosDevice.ReadData(DisplayedSNItemIdx);
								infoStrings[serialItemToReportIdx] = currItem.Value.ToString();
								headerStrings[serialItemToReportIdx] = "Device serial number: ";
							}
							catch(Exception) {
								infoStrings[serialItemToReportIdx] = "???";
								headerStrings[serialItemToReportIdx] = "Device serial number: ";
							}
							#endregion

							#region 2. Firmware Version
							// Get firmware version.
							try {
								currItem = heliosDevice.ReadData(FirmwareVersionItemIdx);
								uint firmwareVersion = UInt32.Parse(currItem.Value.ToString());
								// The top byte becomes the first field, the next byte the second,
								// and the low 16 bits the third: for example 0x01020003 gives
								// "1.2.3".
								infoStrings[fwVerItemToReportIdx] = string.Format("{0}.{1}.{2}",
																				   firmwareVersion >> 24,
																				   (firmwareVersion >> 16) & 0xFF,
																				   firmwareVersion & 0xFFFF);
								headerStrings[fwVerItemToReportIdx] = "Firmware version: ";

							}
							catch(Exception) {
								// On a read or parse failure, the value becomes the placeholder
								// "?.?.?" and the label is still set, so the slot is still
								// displayed.
								infoStrings[fwVerItemToReportIdx] = "?.?.?";
								headerStrings[fwVerItemToReportIdx] = "Firmware version: ";
							}
							#endregion

							#region 3. Hardware Version
							// Get hardware version.
							try {
								currItem = heliosDevice.ReadData(HardwareVersionItemIdx);
								ushort hardwareVersion = UInt16.Parse(currItem.Value.ToString());
								// The high byte becomes the first field and the low byte the
								// second: for example 515 (0x0203) gives "2.3".
								infoStrings[hwVerItemToReportIdx] = string.Format("{0}.{1}",
																				  hardwareVersion >> 8,
																				  hardwareVersion & 0xFF);
								headerStrings[hwVerItemToReportIdx] = "Hardware version: ";
							}
							catch(Exception) {
								infoStrings[hwVerItemToReportIdx] = "?.?";
								headerStrings[hwVerItemToReportIdx] = "Hardware version: ";
							}
							#endregion

							#region 4. Device identifier (Unique Id)
							// Get unique id
							UInt32 uniqueId = heliosDevice.AccessoryInfo.InternalId;
							// The unique ID comes from the accessory info already held by the
							// device rather than from a configuration read, so it has no fallback;
							// readDeviceOnUSB later parses this string back into nUIDValue.
							infoStrings[UIDItemToReportIdx] = string.Format("{0}", uniqueId);
							headerStrings[UIDItemToReportIdx] = "Unique ID: ";
							#endregion

							#region 5. Network ID
							// Get network ID
							try {
								currItem = heliosDevice.ReadData(NetworkIDItemIdx);
								uint networkId = UInt32.Parse(currItem.Value.ToString());
								infoStrings[netIDItemToReportIdx] = string.Format("{0}", networkId);
								headerStrings[netIDItemToReportIdx] = "Network ID: ";
							}
							catch(Exception) {
								// The "?" placeholder fails UInt32.TryParse in readDeviceOnUSB,
								// which turns an unreadable network ID into the "Can't read
								// network configuration" message.
								infoStrings[netIDItemToReportIdx] = "?";
								headerStrings[netIDItemToReportIdx] = "Network ID: ";
							}
							#endregion

							// Cloning is supported by this device : fill output with data.
							deviceInfo = infoStrings;
							deviceInfoHeader = headerStrings;
							return true;
						}
						else {
							// Out parameters must be assigned on every return path; null in both
							// signals that the device cannot be read.
							deviceInfo = null;
							deviceInfoHeader = null;
							return false;
						}
					}//if(elrotoDevice.Id == detectedDevice.internalId) {
					else {
						deviceInfo = null;
						deviceInfoHeader = null;
						return false;
					}
				}//foreach(IElrotoDevice elrotoDevice in USBDeviceMonitor.Devices) {
				deviceInfo = null;
				deviceInfoHeader = null;
				return false;
			}//if(detectedDevice != null)
			deviceInfo = null;
			deviceInfoHeader = null;
			return false;
		}

		/// <summary>
		/// Maps an accepted device type to the display name written in bold at the start of the log
		/// line; any other type yields an empty string.
		/// </summary>
		private static string GetProductNameFromElrotoType(ElrotoDeviceType elrotoDevice) {
			try {
				switch(elrotoDevice) {
					case ElrotoDeviceType.MiniMic2:
					return "Roger Touchscreen Mic";
					case ElrotoDeviceType.RogerNorlebex:
					return "Roger Base Station";
					case ElrotoDeviceType.miniMic2RogerRX:
					return "Roger Multimedia Hub";
					case ElrotoDeviceType.RogerOn:
					return "Roger On";
					case ElrotoDeviceType.RogerOnIN:
					return "Roger On iN";
					case ElrotoDeviceType.RogerOnV2:
					return "Roger On V2";
					case ElrotoDeviceType.RogerOnIN_V2:
					return "Roger On iN V2";
					case ElrotoDeviceType.RogerOn2:
					return "Roger On 3";
					default:
					return string.Empty;
				}
			}
			catch {
				return string.Empty;
			}
		}


		/// <summary>
		/// Function implementing low-level SDK access to product.
		/// </summary>
		/// <param name="logPanel">RichTextBOx containing execution log to complement</param>
		/// <returns>The detected device, or null in case of error.</returns>

		private const int MaxDetectionAttempts = 6;
		/// <summary>
		/// Polls for exactly one accepted device, reads its information, logs it on one line, and
		/// stores its unique ID and network ID in the static fields. It returns the device that was
		/// read, or null after logging why nothing was read.
		/// </summary>
		public static DeviceInfo readDeviceOnUSB(ref RichTextBox logPanel) {

			// Fixes the thread culture so the number parsing and formatting done here and in
			// ReadAllDeviceInformation does not depend on the machine's regional settings.
			Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-GB");

			// init.
			bool detectionLoop = true;
			DeviceInfo[] detectedDevicesOnUSB = new DeviceInfo[] { };

            try {
                // Up to MaxDetectionAttempts polls of 500 ms each, about three seconds at most;
                // the loop ends early once the outcome is known.
                for(int nCpt=0; nCpt < MaxDetectionAttempts & detectionLoop; nCpt++) {
				    detectedDevicesOnUSB = Program.DetectDevicesOnUSB();
				    // More than one device ends polling immediately, because that case is reported
				    // as an error below whatever later polls return.
				    if(detectedDevicesOnUSB.Length > 1) {
					    detectionLoop = false;
				    }

				    // A single device of an accepted type ends polling; a single device of another
				    // type keeps polling in case the list changes.
				    if(detectedDevicesOnUSB.Length == 1) {
					    if(isDetectedDeviceExpectedOne(detectedDevicesOnUSB[0])) {
						    detectionLoop = false;
					    }
				    }

				    // Each empty poll adds a dot to the log as progress, and DoEvents lets the
				    // form repaint during this blocking loop.
				    if(detectedDevicesOnUSB.Length == 0) {
					    logPanel.AppendText(".", false);
					    Application.DoEvents();
				    }

				    // The sleep also runs after the poll that ended the loop, so even a quick
				    // detection takes at least half a second.
				    Thread.Sleep(500);
			    }
            }
            catch (Exception)
            {

            }

			logPanel.AppendText("\n", false);
			// The three checks below run in order: too many devices, none, then wrong type. Each
			// clears the network flag, which alone is enough to make writeDeviceOnUSB refuse until
			// the next successful read.
			if(detectedDevicesOnUSB.Length > 1) {
				logPanel.AppendErrorMsg("More than one Roger product is actually plugged on USB.\n", true);
				logPanel.AppendErrorMsg("Network configuration is empty.\n\n", true);
				bNetworkIdAcquired = false;
				nNetIdValue = 0;
				return null;
			}

			if(detectedDevicesOnUSB.Length <= 0) {
				logPanel.AppendWarningMsg("No Roger product is actually plugged on USB.\n", true);
				logPanel.AppendErrorMsg("Network configuration is empty.\n\n", true);
				bNetworkIdAcquired = false;
				nNetIdValue = 0;
				return null;
			}

			if(!isDetectedDeviceExpectedOne(detectedDevicesOnUSB[0])) {
				logPanel.AppendErrorMsg("A Roger product has been detected. But not of the expected type.\n", true);
				logPanel.AppendErrorMsg("Network configuration is empty.\n\n", true);
				bNetworkIdAcquired = false;
				nNetIdValue = 0;
				return null;
			}

			// Parsing devices to find actually connected device.
			string[] deviceInformation, header;
			// After the checks above the array holds exactly one device, so this loop reads that
			// device and returns on success.
			foreach(DeviceInfo currentDevice in detectedDevicesOnUSB) {
				if(ReadAllDeviceInformation(currentDevice, out deviceInformation, out header)) {

					if(deviceInformation != null && header != null) {
						// Report device information in text box.
						logPanel.AppendText("", true);
						logPanel.AppendText(GetProductNameFromElrotoType(currentDevice.phkDeviceType),
											Color.Black,
											fontType.bold,
											false);
						// Slots are handled in index order, so the unique ID at index 3 is parsed
						// before the network ID at index 4; the network ID case depends on that
						// order.
						for(int hdrCnt=0; hdrCnt < deviceInformation.Length; hdrCnt++) {
							if((header[hdrCnt] != "") && (deviceInformation[hdrCnt] != "")) {
								switch(hdrCnt) {
									case serialItemToReportIdx:
									logPanel.AppendText(" serial number:'"+deviceInformation[hdrCnt]+"'",
														false);
									break;
									case fwVerItemToReportIdx:
									logPanel.AppendText(" FW ver.:"+deviceInformation[hdrCnt],
														false);
									break;
									case hwVerItemToReportIdx:
									logPanel.AppendText(" HW ver.:"+deviceInformation[hdrCnt],
														false);
									break;
									case UIDItemToReportIdx:
									// TryParse writes straight into the static field; on failure
									// both the value and the flag are reset so no stale identifier
									// remains.
									if(UInt32.TryParse(deviceInformation[hdrCnt], out Program.nUIDValue)) {
										Program.bUniqueIdAcquired = true;
									}
									else {
										Program.bUniqueIdAcquired = false;
										Program.nUIDValue = 0;
										logPanel.AppendText("\n", false);
										logPanel.AppendText("", true);
										logPanel.AppendText("Can't read device identifier.\n",
															Color.Red,
															fontType.bold,
															false);
										logPanel.AppendErrorMsg("Network configuration is empty.\n", true);
									}
									break;
									case netIDItemToReportIdx:
									// The network ID is stored only when the unique ID was parsed
									// in this same pass, so writeDeviceOnUSB always sees both
									// values from one device.
									if(bUniqueIdAcquired) {
										if(UInt32.TryParse(deviceInformation[hdrCnt], out Program.nNetIdValue)) {
											Program.bNetworkIdAcquired = true;
											logPanel.AppendText("\n", false);
											logPanel.AppendText("", true);
											logPanel.AppendText("Network configuration read successfully.\n",
																Color.Green,
																fontType.bold,
																false);
										}
										else {
											Program.bNetworkIdAcquired = false;
											Program.nNetIdValue = 0;
											logPanel.AppendText("\n", false);
											logPanel.AppendText("", true);
											logPanel.AppendText("Can't read network configuration.\n",
																Color.Red,
																fontType.bold,
																false);
											logPanel.AppendErrorMsg("Network configuration is empty.\n", true);
										}
									}
									break;
									default:
									break;
								}
							}//if((header[hdrCnt] != "") && (deviceInformation[hdrCnt] != "")) {
						}//for(int hdrCnt=0; hdrCnt < deviceInformation.Length; hdrCnt++) {
						logPanel.AppendText("\n", false);
					}//if(deviceInformation != null && header != null) {
					return currentDevice;
				}
			}
			return null;
		}


		/// <summary>
		/// Copies the stored network ID onto the single accepted device now on USB, then reboots
		/// it, logging every outcome to the panel.
		/// </summary>
		public static bool writeDeviceOnUSB(ref RichTextBox logPanel) {

			Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-GB");

			// Check no source network configuration exists.
			if(!bNetworkIdAcquired || !bUniqueIdAcquired) {
				// Both flags are required because the write needs the network ID value and uses
				// the unique ID to keep the source device from being overwritten.
				logPanel.AppendText("\n", false);
				logPanel.AppendErrorMsg("No network configuration is existing.\n", true);
				logPanel.AppendErrorMsg("Please read network configuration from a device actually attached on USB.\n", true);
				logPanel.AppendErrorMsg("Consult help in case.\n\n", true);
			
				return false;
			}

			// Detect everything that is possibly connected on USB.
			bool detectionLoop = true;
			DeviceInfo[] detectedDevicesOnUSB=new DeviceInfo[]{};

            try {
                // Same polling as readDeviceOnUSB: up to six half-second attempts, ending early on
                // several devices or one accepted device.
                for(int nCpt=0; nCpt < MaxDetectionAttempts & detectionLoop; nCpt++) {
                    detectedDevicesOnUSB = DetectDevicesOnUSB();
                    if(detectedDevicesOnUSB.Length > 1) {
                        detectionLoop = false;
                    }

                    if(detectedDevicesOnUSB.Length == 1) {
                        if(isDetectedDeviceExpectedOne(detectedDevicesOnUSB[0])) {
                            detectionLoop = false;
                        }
                    }

                    if(detectedDevicesOnUSB.Length == 0) {
                        logPanel.AppendText(".", false);
                        Application.DoEvents();
                    }

                    Thread.Sleep(500);
                }
            }
            catch (Exception)
            {


            }


			// The checks below mirror readDeviceOnUSB but leave the stored source values
			// untouched, so the user can swap devices and retry without reading again.
			logPanel.AppendText("\n", false);
			// Check number of attached devices to be one and only one.
			if(detectedDevicesOnUSB.Length > 1) {
				logPanel.AppendErrorMsg("More than one Roger product is actually plugged on USB.\n", true);
				logPanel.AppendErrorMsg("Attempt to write network configuration failed.\n\n", true);
				return false;
			}

			if(detectedDevicesOnUSB.Length <= 0) {
				logPanel.AppendWarningMsg("No Roger product is actually plugged on USB.\n", true);
				logPanel.AppendErrorMsg("Attempt to write network configuration failed.\n\n", true);
				return false;
			}

			//check connected device is one of the product supporting cloning.
			if(!isDetectedDeviceExpectedOne(detectedDevicesOnUSB[0])) {
				logPanel.AppendErrorMsg("A Roger product has been detected. But not of the expected type.\n", true);
				logPanel.AppendErrorMsg("Attempt to write network configuration failed.\n\n", true);
				return false;
			}
			//check connected device and source of configuration are not identical.
			if(detectedDevicesOnUSB[0].internalId != nUIDValue) {
				// Get USB port device and try to write netword configuration.
				bool isNotInList = false;
				// A device whose internalId equals the stored unique ID is the source device; the
				// comparison just above routes it to the cancellation message at the end instead
				// of writing.
				IElrotoDevice elrotoDevice=USBMonitor.GetUSBDevice(detectedDevicesOnUSB[0].internalId,ref isNotInList);
				IConfigurationClass deviceConfiguration=elrotoDevice as IConfigurationClass;
				if(deviceConfiguration == null) {
					logPanel.AppendErrorMsg("An internal error occured and writing to the device is impossible.\n", true);
					logPanel.AppendErrorMsg("Please report this issue to Northwind Audio Ltd.\n", true);
					logPanel.AppendErrorMsg("Sorry for the inconvenience.\n\n", true);
					return false;
				}

				ConfigItem currentConfItem;
				// The item is looked up by its configuration name on the target device rather than
				// by index.
				currentConfItem = ConfigItems.GetItem((IWAPlinkBaseClass)deviceConfiguration,NetworkIDItemName);

				if(currentConfItem != null) {
					// Converts the stored uint to the runtime type of the item's current value, so
					// WriteData receives a value of the type it already holds.
					currentConfItem.Value = Convert.ChangeType(nNetIdValue,currentConfItem.Value.GetType());
					if(deviceConfiguration.WriteData(currentConfItem)) {
						logPanel.AppendText("", true);
						logPanel.AppendText("Network configuration written successfully.\n",
											Color.Green,
											fontType.bold,
											false);
                        logPanel.AppendText("", true);
                        logPanel.AppendText("Please wait for device reboot prior to unplug this last.\n",
											Color.Green,
											fontType.bold,
											false);
                        // DoEvents lets the panel show the wait message before the reboot call
                        // blocks this thread.
                        Application.DoEvents();

                        // The reboot follows a successful write; whether it succeeds decides which
                        // final message is logged.
                        if((elrotoDevice as IRebootClass).RebootInMode(RebootType.Common)) {
                            logPanel.AppendText("", true);
                            logPanel.AppendText("Device has rebooted. Network configuration successfully written.\n\n",
                                                Color.Green,
                                                fontType.bold,
                                                false);
                        }
                        else {
                            logPanel.AppendErrorMsg("An error occured and device's reboot failed. The result is uncertain.\n", true);
                            logPanel.AppendErrorMsg("Please repeat the operation.\n\n", true);
                        }
					}
					else {
						logPanel.AppendErrorMsg("An error occured and device's could not be written.\n", true);
						logPanel.AppendErrorMsg("Please repeat the operation.\n\n", true);
					}
				}
				else {
					logPanel.AppendErrorMsg("An error occured and device's could not be written.\n", true);
					logPanel.AppendErrorMsg("Please repeat the operation.\n\n", true);
				}
			}
			else {
				// Writing back to the source device is refused.
				logPanel.AppendErrorMsg("You are trying to write the network configuration on the same product.\n", true);
				logPanel.AppendErrorMsg("This operation has been canceled.\n\n", true);
			}
			return false;
		}
		#endregion /////////////

		/// <summary>
		/// Keeps instance of this software.
		/// </summary>
		private static Mutex mutex = new Mutex(true, "{51672489-81B6-4458-BE6F-AE104CD0BF20}");

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
	        // A zero-timeout wait returns true only in the process whose constructor took
	        // ownership of the named mutex, so a second instance goes to the else branch straight
	        // away.
	        if(mutex.WaitOne(TimeSpan.Zero, true)) {
				// Routes exceptions that escape every handler to a message box with the message
				// and stack trace.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				try {
					Application.Run(new MainForm());
					// The mutex is released here only when Run returns normally; on an exception
					// the catch below runs instead.
					mutex.ReleaseMutex();
				}
				catch(Exception ex) {
					// Missing libraries, missing files and type initializer failures each get
					// their own message box before exiting; any other exception ends Main without
					// a message.
					if(ex is DllNotFoundException) {
						if(MessageBox.Show("Some .DLLs are missing to run this application. Exiting", "Application closing", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK) {
							Application.Exit();
						}
					}
					else if(ex is System.IO.FileNotFoundException) {
						if(MessageBox.Show("Some files are missing to run this application. Exiting", "Application closing", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK) {
							Application.Exit();
						}
					}
					else if(ex is TypeInitializationException) {
						if(MessageBox.Show("Some files are incompatible with the requirements to run this application (.NET versioning). Exiting", "Application closing", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK) {
							Application.Exit();
						}
					}
				}
			}
			else {
				// Broadcasts the WM_SHOWME message to all top-level windows before this second
				// instance reports the conflict and exits.
				NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST, NativeMethods.WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
				if(MessageBox.Show("Another instance of this application is already running. Exiting", "Application closing", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK) {
					Application.Exit();
				}
			}//if(mutex.WaitOne(TimeSpan.Zero, true)) {
		}

		/// <summary>
		/// The as-cast filters out thrown objects that are not Exception instances, which are
		/// ignored.
		/// </summary>
		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) {
			Exception ex = e.ExceptionObject as Exception;
			if(ex != null) {
				MessageBox.Show(ex.Message+ex.StackTrace);
			}
		}
	}
}
