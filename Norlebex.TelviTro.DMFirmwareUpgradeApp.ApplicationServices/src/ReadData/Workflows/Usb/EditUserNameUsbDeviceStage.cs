/*
 * USB variant of the edit-user-name request stage: Continue is always enabled, with no name check.
 */
namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb
{
    public class EditUserNameUsbDeviceStage : EditUserNameStage
    {
        public override bool CanContinue(IEngineContext context)
        {
            return true;
        }
    }
}
