/*
 * USB variant of the license-refill start stage: Continue is always enabled.
 */
namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb
{
    public class RefillLicenseStartUsbStage : RefillLicenseStartStage
    {
        public override bool CanContinue(IEngineContext context)
        {
            return true;
        }
    }
}
