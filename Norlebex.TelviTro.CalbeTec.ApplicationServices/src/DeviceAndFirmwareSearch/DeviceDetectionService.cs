/*
 * Polls for USB devices on a single background thread while subscribers are registered, and keeps
 * a live collection of the devices found. DetectDevices adds a handler and starts the poller if
 * none exists. Disposing or unsubscribing the returned subscription removes the handler, and
 * removing the last one cancels the poller. Each poll compares the fresh device list with the
 * collection by device Id and calls every handler when anything was added or removed. The thread
 * and its cancellation source are started, cancelled and retired under one shared lock.
 */
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Extensions;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.General.Core.Collections;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Norlebex.General.Core.Logging;
using IThread = Norlebex.TelviTro.CalbeTec.ApplicationServices.Common.IThread;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceAndFirmwareSearch
{
    public class DeviceDetectionService : IDeviceDetectionService
    {
        readonly IDeviceAccessorService _deviceAccessorService;
        readonly IThread _thread;
        /// <summary>
        /// Only the poller changes this collection. Callers see it through DetectedDevices, so its
        /// change notifications arrive on the detection thread.
        /// </summary>
        readonly ObservableCollection<Common.IUpgradableDevice> _detectedDevices;

        public DeviceDetectionService(IDeviceAccessorService deviceAccessorService, IThread thread)
        {
            _deviceAccessorService = deviceAccessorService;
            _thread = thread;
            _detectedDevices = new ObservableCollection<Common.IUpgradableDevice>();
            DetectedDevices = new ReadOnlyObservableCollection<Common.IUpgradableDevice>(_detectedDevices);
        }

        public ISubscription DetectDevices(EventHandler onDetectedDevicesChanged)
        {
            var subscription = new Subscription(this);

            // Each call creates a new subscription key, so the add always succeeds, and the same
            // handler can be registered more than once.
            _subscriptions.TryAdd(subscription, onDetectedDevicesChanged);

            lock (_threadLock)
            {
                // No new thread is started while a poller exists, even one that is already
                // cancelled; that poller picks up new subscribers when it checks under the lock
                // before it exits.
                if (_detectionThread == null)
                {
                    CreateCancellationTokenSource();

                    _detectionThread = new Thread(DetectDevice)
                    {
                        IsBackground = true, 
                        Name = "Device Detection Thread"
                    };

                    _detectionThread.Start();
                }
            }

            return subscription;
        }

        void CreateCancellationTokenSource()
        {
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public ReadOnlyObservableCollection<Common.IUpgradableDevice> DetectedDevices { get; }

        void Unsubscribe(ISubscription subscription)
        {
            _subscriptions.TryRemove(subscription, out var t);

            if (_subscriptions.IsEmpty)
            {
                // Under the lock the source is either the running poller's or null once it has
                // stopped, so a second unsubscribe finds nothing to cancel.
                lock (_threadLock)
                {
                    _cancellationTokenSource?.Cancel();
                }
            }
        }

        void DetectDevice()
        {            
            while (!_cancellationTokenSource.Token.IsCancellationRequested)
            {
                var newDevices = _deviceAccessorService.DetectUsbDevice(true);

                // The non-short-circuiting | makes both steps run on every poll. Example: the
                // collection holds {A, B} and the poll returns {B, C}; A is removed, C is added,
                // both return true, and the handlers fire once.
                if (RemoveOldDevices(_detectedDevices, newDevices) | AddNewDevices(_detectedDevices, newDevices))
                {
                    _subscriptions.Foreach(x => x.Value.Invoke(this, EventArgs.Empty));
                }

                // This second check skips the sleep when cancellation arrived during the poll or
                // the notification.
                if (_cancellationTokenSource.Token.IsCancellationRequested)
                {
                    break;
                }

                _thread.Sleep(100);
            }

            // The collection is emptied without calling the subscriber handlers; only its own
            // collection-changed notifications report the clearing.
            _detectedDevices.Clear();

            // The check and the clearing share the lock, so a subscriber either is seen here or
            // sees no thread and starts a fresh poller.
            lock (_threadLock)
            {
                if (!_subscriptions.Any())
                {
                    _detectionThread = null;
                    _cancellationTokenSource?.Dispose();
                    _cancellationTokenSource = null;
                    return;
                }

                // A subscriber registered after the cancel keeps polling alive, because a fresh
                // source replaces the cancelled one.
                CreateCancellationTokenSource();
            }

            // Polling continues with the new token by calling itself again on the same thread.
            DetectDevice();
        }

        /// <summary>
        /// Adds a wrapper for each polled device whose Id is not in the collection yet. LINQ Except
        /// also yields only one device per Id, so duplicates within one poll are added once.
        /// Returns whether anything was added.
        /// </summary>
        bool AddNewDevices(IList<Common.IUpgradableDevice> detectedDevices, IList<IDevice> newDevices)
        {
            var foundNewDevices = false;

            foreach (var addedDevice in newDevices.Except(detectedDevices.Select(x => x.Device).ToArray(), device => device.Id))
            {
                detectedDevices.Add(new Common.UpgradableDevice(addedDevice));
                foundNewDevices = true;
            }

            return foundNewDevices;
        }

        bool RemoveOldDevices(IList<Common.IUpgradableDevice> detectedDevices, IList<IDevice> newDevices)
        {
            var removedOldDevices = false;

            // The wrapped devices are copied with ToArray before the loop, because the removals
            // change the collection being enumerated.
            foreach (var removedDevice in detectedDevices.Select(x => x.Device).ToArray().Except(newDevices, device => device.Id))
            {
                var indexToRemove = detectedDevices.FindIndex(device => device.Device.Id == removedDevice.Id);
                detectedDevices.RemoveAt(indexToRemove);
                removedOldDevices = true;
            }

            return removedOldDevices;
        }

        class Subscription : ISubscription
        {
            readonly DeviceDetectionService _deviceDetectionService;

            public Subscription(DeviceDetectionService deviceDetectionService)
            {
                _deviceDetectionService = deviceDetectionService;
            }

            public void Unsubscribe()
            {
                _deviceDetectionService.Unsubscribe(this);
            }

            public void Dispose()
            {
                Unsubscribe();
            }
        }

        readonly object _threadLock = new object();
        CancellationTokenSource _cancellationTokenSource;
        Thread _detectionThread;
        readonly ConcurrentDictionary<ISubscription, EventHandler> _subscriptions = new ConcurrentDictionary<ISubscription, EventHandler>();
        
    }
}
