/*
 * Maps each attached Roger HID device to one device object. Devices and GetUSBDevice both call
 * Refresh. Refresh enumerates HID devices with the vendor ID, creates an object for each new path
 * whose product ID is in DeviceClasses, and disposes objects whose path has gone. It holds a lock
 * on _devices throughout, so concurrent look-ups are serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.TelviTro.Platform.Device.Devices.Helios;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID;

namespace Norlebex.TelviTro.Platform.Device.Devices
{
    /// <summary>
    /// Keeps one device object per attached Roger HID device. The HID devices are enumerated
    /// again on each look-up, so arrivals and removals show at once.
    /// </summary>
    public class USBDeviceMonitor
    {
        /// <summary>
        /// The vendor ID of Roger HID devices.
        /// </summary>
        public const ushort RogerVendorId = 0x2C4E;

        /// <summary>
        /// The device class for each product ID.
        /// </summary>
        private static readonly Dictionary<ushort, Func<HidDevice, IElrotoDevice>> DeviceClasses = new Dictionary<ushort, Func<HidDevice, IElrotoDevice>>
        {
            { 0x0100, h => new HeliosBootloaderDevice(h) },
            { 0x0101, h => new RogerOn3(h) },
            { 0x0102, h => new RogerSelect3(h) },
            { 0x0103, h => new RogerTableMic3(h) },
            { 0x0104, h => new RogerMic(h) },
            { 0x0105, h => new CalaisMediaStreamer(h) },
            { 0x0106, h => new CalaisMediaStreamerDolby(h) },
            { 0x0107, h => new Digimaster2_7000(h) }
        };

        /// <summary>
        /// The only instance, created when the class is first used.
        /// </summary>
        private static readonly USBDeviceMonitor Instance = new USBDeviceMonitor();
        /// <summary>
        /// Volatile so that a Start on one thread is seen by readers on another; Refresh does not
        /// read these flags.
        /// </summary>
        private static volatile bool _isStarted;
        private static volatile bool _isRegistered;

        /// <summary>
        /// Keyed by HID device path, so one physical device keeps its object between look-ups.
        /// </summary>
        private readonly Dictionary<string, IElrotoDevice> _devices = new Dictionary<string, IElrotoDevice>();

        private USBDeviceMonitor()
        {
        }

        public static bool IsStarted => _isStarted;

        public static bool IsRegistered => _isRegistered;

        /// <summary>
        /// A snapshot of the attached devices.
        /// </summary>
        public static IList<IElrotoDevice> Devices => Instance.Refresh();

        public static void Start()
        {
            _isStarted = true;
            _isRegistered = true;
        }

        public static USBDeviceMonitor GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// For example, if no attached device has Id 5, this returns null and sets isNotInList to
        /// true.
        /// </summary>
        public IElrotoDevice GetUSBDevice(uint id, ref bool isNotInList)
        {
            var device = Refresh().FirstOrDefault(d => d.Id == id);
            isNotInList = device == null;
            return device;
        }

        private IList<IElrotoDevice> Refresh()
        {
            lock (_devices)
            {
                var present = new HashSet<string>();
                // Only the vendor ID is filtered; the remaining arguments are left open.
                foreach (var hidDevice in HidDevices.EnumerateHIDDevicesWithFilterOptions(new[] { RogerVendorId }, 0, null, null, null))
                {
                    present.Add(hidDevice.DevicePath);
                    // Enumeration yields new HID handles each time. A path that is already known
                    // keeps its stored object, so the new duplicate handle is closed here, as is a
                    // handle with an unknown product ID.
                    if (_devices.ContainsKey(hidDevice.DevicePath) || !DeviceClasses.ContainsKey(hidDevice.ProductId))
                    {
                        hidDevice.Dispose();
                        continue;
                    }
                    try
                    {
                        // WAPlink device constructors query the device and can throw.
                        _devices[hidDevice.DevicePath] = DeviceClasses[hidDevice.ProductId](hidDevice);
                    }
                    catch (Exception)
                    {
                        // A device that does not answer (yet) is tried again at the next look-up.
                        hidDevice.Dispose();
                        present.Remove(hidDevice.DevicePath);
                    }
                }
                // The keys are copied with ToList because the loop removes entries from the
                // dictionary.
                foreach (var path in _devices.Keys.Where(p => !present.Contains(p)).ToList())
                {
                    (_devices[path] as IDisposable)?.Dispose();
                    _devices.Remove(path);
                }
                // A copy, so the caller's list does not change at later refreshes.
                return _devices.Values.ToList();
            }
        }
    }
}
