/*
 * Stage for editing the client names: Continue moves on to UpdateUserNameProgress, Cancel returns
 * to DisplayData, and subclasses decide CanContinue.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.EditUserNameStage.
  /// </summary>
  public abstract class EditUserNameStage : IEngineStage
  {
    public IEngineStageResult Process(IEngineContext context)
    {
      // The names are captured before waiting, so Cancel can restore these values over whatever
      // was typed in the meantime.
      string clientName = context.ClientName;
      string clientFirstName = context.ClientFirstName;

      var userAction = context.WaitForUserAction();
      switch (userAction)
      {
        case UserAction.Cancel:
          context.UpdateClientName(clientName, clientFirstName);
          return context.MoveToStage(EngineStage.DisplayData);
        case UserAction.Continue:
          return context.MoveToStage(EngineStage.UpdateUserNameProgress);
      }

      return context.ThrowInvalidUserAction(userAction);
    }

    public abstract bool CanContinue(IEngineContext context);
  }
}
