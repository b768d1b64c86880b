/*
 * Shows the read data and routes the user's choice: edit the user, start a license refill, finish
 * successfully with the context's DeviceData, or cancel. CanContinue is always true.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.DisplayDataStage.
  /// </summary>
  public class DisplayDataStage : IEngineStage
  {
    public IEngineStageResult Process(IEngineContext context)
    {
      var action = context.WaitForUserAction();
      switch (action)
      {
        case UserAction.EditUser:
          return context.MoveToStage(EngineStage.EditUser);
        case UserAction.RefillLicense:
          return context.MoveToStage(EngineStage.RefillLicenseStart);
        case UserAction.Continue:
          return context.FinishWorkflow(ReadDataWorkflowResult.Successful(context.DeviceData));
        case UserAction.Cancel:
          return context.FinishWorkflow(ReadDataWorkflowResult.Canceled);
      }

      // Reached only for actions the switch does not handle.
      return context.ThrowInvalidUserAction(action);
    }

    public bool CanContinue(IEngineContext context)
    {
      return true;
    }
  }
}
