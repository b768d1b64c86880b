/*
 * Stage shown after a license refill succeeds: it waits for the user, moves back to reading data
 * on Continue, and treats any other action as invalid.
 */
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common;
using Norlebex.TelviTro.Platform.UiFramework.Workflows;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common.Workflows;
using Norlebex.General.Core.Logging;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
    internal class RefillLicenseSuccessStage : IEngineStage
    {
        public IEngineStageResult Process(IEngineContext context)
        {
            var clientName = context.ClientName;
            var clientFirstName = context.ClientFirstName;

            // Waits for the next action set through the engine's commands. Continue is always
            // enabled here, so reading data again follows the user's confirmation.
            var userAction = context.WaitForUserAction();
            switch (userAction)
            {
                case UserAction.Continue:
                    return context.MoveToStage(EngineStage.ReadingData);
                default:
                    return context.ThrowInvalidUserAction(userAction);
            }
        }

        public bool CanContinue(IEngineContext context)
        {
            return true;
        }
    }
}
