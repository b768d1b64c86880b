/*
 * Gives device tasks shared helpers: one lazily obtained USB device monitor, reading a named
 * configuration item from a device, and resolving a product name for a device type. Product names
 * come from the Elroto device's own properties or, otherwise, from the firmware exception list XML
 * in the database, matched on its device_type element. Name and item lookups return an empty
 * string instead of a value when nothing matches.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Norlebex.TelviTro.Platform.Device.Devices;
using Norlebex.TelviTro.Platform.Device.Interface;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;

namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    #region DeviceBaseServices

    public class DeviceBaseServices
    {
        #region Properties

        // Monitor of USB events.
        private static USBDeviceMonitor _usbMonitor;
        /// <summary>
        /// Once cached, later calls return the same instance and skip the start check.
        /// </summary>
        public static USBDeviceMonitor USBMonitor
        {
            get
            {
                if (_usbMonitor != null) return _usbMonitor;

                // If USB Monitor not yet running, start it and wait until it is ready
                if (!USBDeviceMonitor.IsStarted)
                {
                    // The following loop blocks the calling thread until IsRegistered turns true;
                    // if the monitor was already started, no waiting happens.
                    USBDeviceMonitor.Start();
                    while (!USBDeviceMonitor.IsRegistered) ;
                }
                return (_usbMonitor = USBDeviceMonitor.GetInstance());
            }
        }

        #endregion

        #region Protected Methods

        protected string GetItemValue(IConfigurationClass configDevice, string itemName)
        {
            // The cast throws InvalidCastException unless configDevice also implements
            // IWAPlinkBaseClass.
            var item = ConfigItems.GetItem((IWAPlinkBaseClass)configDevice, itemName);
            if (item == null) return string.Empty;

            // The item found by name only supplies an index; the current value is re-read from the
            // device by that index.
            item = configDevice.ReadData(item.Index);
            // The name check rejects a read whose index maps to a different item.
            if (item == null || item.Name != itemName) return string.Empty;

            return item.StringValue;
        }

        /// <summary>
        /// deviceType is used only by the default branch, which falls back to the exception list.
        /// </summary>
        protected static string GetProductNameFromElrotoType(ushort deviceType, IElrotoDevice elrotoDevice)
        {
            string product;
            try
            {
                switch (elrotoDevice.Type)
                {
                    case ElrotoDeviceType.ElrotoNovaDevice:
                    case ElrotoDeviceType.ElrotoVirtuoDevice:
                    case ElrotoDeviceType.ElrotoQuestTypeIDevice:
                        product = elrotoDevice.TypeDescription;
                        break;

                    // HID I2C devices report their name through HidProduct rather than
                    // TypeDescription.
                    case ElrotoDeviceType.ElrotoHID_I2C:
                        product = elrotoDevice.HidProduct;
                        break;

                    case ElrotoDeviceType.ElrotoTaurus1:
                    case ElrotoDeviceType.ElrotoTaurus2:
                    case ElrotoDeviceType.ElrotoTaurus2Clone:
                    case ElrotoDeviceType.ElrotoTaurus3:
                        product = elrotoDevice.TypeDescription;
                        break;

                    case ElrotoDeviceType.ElrotoTaurus5:
                    case ElrotoDeviceType.ElrotoTaurus5Clone:
                        product = elrotoDevice.TypeDescription;
                        break;

                    default:
                        using (var file = Database.GetStream(Database.FirmwareExceptionList_FileName, false))
                        {
                            // For deviceType 12, the first element whose device_type parses to 12
                            // supplies its product; if none match, FirstOrDefault gives null, the
                            // Element call throws, and the catch returns an empty string.
                            product = XDocument.Load(file).Root.Elements()
                                .Where(query => Convert.ToUInt16(query.Element("device_type").Value) == deviceType)
                                .FirstOrDefault()
                                .Element("product").Value;
                        }
                        break;
                }
            }

            catch
            {
                // Any failure, including a null elrotoDevice or an unreadable exception list,
                // yields an empty string, so callers never see an exception from this method.
                product = string.Empty;
            }

            return product;
        }

        /// <summary>
        /// Same exception list lookup as the default branch above, for callers without a device
        /// object.
        /// </summary>
        public static string GetProductName(ushort deviceType)
        {
            try
            {
                using (var file = Database.GetStream(Database.FirmwareExceptionList_FileName, false))
                    return XDocument.Load(file).Root.Elements()
                        .Where(query => Convert.ToUInt16(query.Element("device_type").Value) == deviceType)
                        .FirstOrDefault()
                        .Element("product").Value;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion
    }

    #endregion
}
