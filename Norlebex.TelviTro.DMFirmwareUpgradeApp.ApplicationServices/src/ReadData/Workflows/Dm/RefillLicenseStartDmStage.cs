/*
 * DM variant of the license-refill start stage: Continue is enabled only while the context's
 * client name passes DmClientNameValidator.
 */
namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Dm
{
    public class RefillLicenseStartDmStage : RefillLicenseStartStage
    {
        public override bool CanContinue(IEngineContext context)
        {
            return DmClientNameValidator.IsValid(context.ClientName);
        }
    }
}
