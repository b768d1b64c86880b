/*
 * The detected devices are exposed as a read-only observable collection, so views can bind to it
 * but cannot change it through this reference.
 */
using System;
using System.Collections.ObjectModel;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceAndFirmwareSearch
{
    /// <summary>
    /// Watches the attached devices while someone is subscribed.
    /// </summary>
    public interface IDeviceDetectionService
    {
        /// <summary>
        /// The handler is called when the detected devices change; ending the returned subscription
        /// stops detection.
        /// </summary>
        ISubscription DetectDevices(EventHandler onDetectedDevicesChanged);

        ReadOnlyObservableCollection<IUpgradableDevice> DetectedDevices { get; }
    }
}
