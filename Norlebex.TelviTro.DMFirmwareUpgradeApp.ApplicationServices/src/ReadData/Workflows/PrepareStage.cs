/*
 * Preparation stage that waits for the user. Continue moves to WaitForDevice, Cancel finishes the
 * workflow as Canceled, any other action is rejected as invalid, and CanContinue is always true.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.PrepareStage.
  /// </summary>
  public class PrepareStage : IEngineStage
  {
    public IEngineStageResult Process(IEngineContext context)
    {
      var action = context.WaitForUserAction();
      switch (action)
      {
        case UserAction.Cancel:
          return context.FinishWorkflow(ReadDataWorkflowResult.Canceled);
        case UserAction.Continue:
          return context.MoveToStage(EngineStage.WaitForDevice);
      }

      return context.ThrowInvalidUserAction(action);
    }

    public bool CanContinue(IEngineContext context)
    {
      return true;
    }
  }
}
