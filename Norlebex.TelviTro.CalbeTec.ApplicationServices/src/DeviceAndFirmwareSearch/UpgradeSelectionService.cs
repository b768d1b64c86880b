/*
 * Turns the set of detected devices into an upgrade decision for a single device and passes each
 * change on to its own subscribers. The first SearchForDevicesAndUpgrades call subscribes to
 * device detection, and later calls only add handlers. Removing the last handler resets the state
 * to Unknown and releases the detection subscription. On every detection change the service
 * recomputes Device, Firmware and UpgradeState, raises UpgradeStateChanged, and then calls each
 * subscriber's handler.
 */
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.General.Core.Collections;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceAndFirmwareSearch
{
    public class UpgradeSelectionService : IUpgradeSelectionService
    {
        readonly IDeviceDetectionService _deviceDetectionService;
        readonly IDeviceFirmwareService _deviceFirmwareService;
        ISubscription _subscription;
        readonly ConcurrentDictionary<ISubscription, EventHandler> _subscriptions = new ConcurrentDictionary<ISubscription, EventHandler>();

        public UpgradeSelectionService(IDeviceDetectionService deviceDetectionService,
            IDeviceFirmwareService deviceFirmwareService)
        {
            _deviceDetectionService = deviceDetectionService;
            _deviceFirmwareService = deviceFirmwareService;
        }

        public event EventHandler UpgradeStateChanged;

        public IUpgradableDevice Device { get; private set; }
        public Firmware Firmware { get; private set; }
        public UpgradeState UpgradeState { get; private set; }

        public ISubscription SearchForDevicesAndUpgrades(EventHandler onUpgradeStateChanged)
        {
            // Only the first search, or the first one after all handlers have left, subscribes to
            // detection. Its handler then runs on the detection thread.
            if (_subscription == null)
            {
                _subscription = _deviceDetectionService.DetectDevices(OnDeviceDetectionServiceDetectedDevicesChanged);
            }

            var subscription = new Subscription(this);

            _subscriptions.TryAdd(subscription, onUpgradeStateChanged);

            return subscription;
        }

        void Unsubscribe(ISubscription subscription)
        {
            _subscriptions.TryRemove(subscription, out var t);

            if (!_subscriptions.Any())
            {
                UpgradeState = UpgradeState.Unknown;
                _subscription?.Unsubscribe();
                _subscription = null;
            }
        }

        void OnDeviceDetectionServiceDetectedDevicesChanged(object sender, EventArgs e)
        {
            // Device and Firmware are cleared first, so the zero-device and multi-device cases
            // leave both null.
            Device = null;
            Firmware = null;

            switch (_deviceDetectionService.DetectedDevices.Count)
            {
                case 0:
                    UpgradeState = UpgradeState.Unknown;
                    break;
                case 1:
                    Device = _deviceDetectionService.DetectedDevices.Single();
                    Firmware = _deviceFirmwareService.GetFirmwareForStrategy(Device.Device, true);

                    // When firmware exists, only a CompareTo result of exactly 1 against the
                    // device's version counts as an upgrade; any other result gives
                    // UpgradeNotNecessary.
                    if (Firmware == null)
                    {
                        UpgradeState = UpgradeState.NoUpgradeAvailable;
                    }
                    else if (Firmware.Version.CompareTo(Device.FirmwareVersion) == 1)
                    {
                        UpgradeState = UpgradeState.UpgradeAvailable;
                    }
                    else
                    {
                        UpgradeState = UpgradeState.UpgradeNotNecessary;
                    }
                    break;
                // Two or more devices mean no device is selected, so Device and Firmware stay
                // null.
                default:
                    UpgradeState = UpgradeState.MultipleDevicesDetected;
                    break;
            }

            UpgradeStateChanged?.Invoke(this, EventArgs.Empty);
            // Subscriber handlers get this service as sender and the detection service's original
            // event args.
            _subscriptions.Foreach(x => x.Value.Invoke(this, e));
        }

        class Subscription : ISubscription
        {
            readonly UpgradeSelectionService _upgradeSelectionService;

            public Subscription(UpgradeSelectionService upgradeSelectionService)
            {
                _upgradeSelectionService = upgradeSelectionService;
            }

            public void Dispose()
            {
                Unsubscribe();
            }

            public void Unsubscribe()
            {
                _upgradeSelectionService.Unsubscribe(this);
            }
        }
    }
}
