/*
 * USB variant of the edit-user-name progress stage: the base class decides when names are written,
 * and this override writes them through the device accessor's USB call and returns its success
 * flag.
 */
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb
{
    public class EditUserNameUsbProgressStage : EditUserNameProgressStage
    {
        private readonly IDeviceAccessorService _deviceAccessorService;

        public EditUserNameUsbProgressStage(IDeviceAccessorService deviceAccessorService)
        {
            _deviceAccessorService = General.Core.Guard.ArgumentNotNull(deviceAccessorService, "deviceAccessorService");
        }

        protected override bool WriteNamesToDevice(Platform.Tasks.Device.IDevice device, string clientName, string clientFirstname)
        {
            return _deviceAccessorService.WriteNamesToUsbDevice(device, clientName, clientFirstname);
        }
    }
}
