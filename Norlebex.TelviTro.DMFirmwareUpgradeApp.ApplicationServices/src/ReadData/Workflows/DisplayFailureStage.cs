/*
 * Failure stage that accepts only GoBackToPrepareStage, which ends the whole workflow with a
 * Canceled result rather than moving to another stage. Any other action is rejected as invalid,
 * and CanContinue is false.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.DisplayFailureStage.
  /// </summary>
  public class DisplayFailureStage : IEngineStage
  {
    public IEngineStageResult Process(IEngineContext context)
    {
      var action = context.WaitForUserAction();
      switch (action)
      {
        case UserAction.GoBackToPrepareStage:
          return context.FinishWorkflow(ReadDataWorkflowResult.Canceled);
      }

      return context.ThrowInvalidUserAction(action);
    }

    public bool CanContinue(IEngineContext context)
    {
      return false;
    }
  }
}
