/*
 * Confirmation stage before a license refill: Continue moves to ExitStage, Cancel returns to
 * DisplayData, any other action is rejected, and subclasses decide CanContinue.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.RefillLicenseStartStage.
  /// </summary>
  public abstract class RefillLicenseStartStage : IEngineStage
  {
    public IEngineStageResult Process(IEngineContext context)
    {
      // The names are read before waiting, so Cancel writes these captured values back through
      // UpdateClientName.
      string clientName = context.ClientName;
      string clientFirstName = context.ClientFirstName;

      var userAction = context.WaitForUserAction();
      switch (userAction)
      {
        case UserAction.Cancel:
          context.UpdateClientName(clientName, clientFirstName);
          return context.MoveToStage(EngineStage.DisplayData);
        case UserAction.Continue:
          return context.MoveToStage(EngineStage.ExitStage);
      }

      return context.ThrowInvalidUserAction(userAction);
    }

    public abstract bool CanContinue(IEngineContext context);
  }
}
