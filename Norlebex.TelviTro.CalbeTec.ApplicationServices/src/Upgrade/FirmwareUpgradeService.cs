/*
 * Runs a firmware installation as a background task and relays its progress to the caller's
 * callback.
 */
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.Platform.Tasks.Device;
using System;
using System.Threading.Tasks;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade
{
    public class FirmwareUpgradeService : IFirmwareUpgradeService
    {
        private readonly IDeviceFirmwareService _deviceFirmwareService;

        public FirmwareUpgradeService(IDeviceFirmwareService deviceFirmwareService)
        {
            _deviceFirmwareService = deviceFirmwareService;
        }

        public Task InstallFirmware(IUpgradableDevice upgradableDevice, Firmware firmware, Action<uint, string> progressAction)
        {
            // Progress callbacks arrive on the task's thread, and failures from the installation
            // surface through the returned Task rather than at the call itself.
            return Task.Factory.StartNew(() =>
            {
                _deviceFirmwareService.InstallFirmware(upgradableDevice.Device, firmware, (uint progress, string message) =>
                {
                    progressAction.Invoke(progress, message);
                });
            });
        }
    }
}
