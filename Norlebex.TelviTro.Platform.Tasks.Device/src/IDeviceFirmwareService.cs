using System;

namespace Norlebex.TelviTro.Platform.Tasks.Device
{
    public interface IDeviceFirmwareService
    {
        /// <summary>
        /// The firmware for the device from the firmware store, or null if the store has none for its type.
        /// </summary>
        /// <param name="newest">True for the newest image; false for the next one above the device's version (the newest if none is above).</param>
        Firmware GetFirmwareForStrategy(IDevice device, bool newest);

        /// <summary>
        /// Installs the firmware, reporting progress in percent and a message; throws if it fails.
        /// </summary>
        void InstallFirmware(IDevice device, Firmware firmware, Action<uint, string> progress);
    }
}
