/*
 * Performs the license refill on a Helios device, or reports that no refill is left. When the
 * limit is reached, it shows the refilling message at 0 percent and waits for
 * GoBackToPrepareStage, which returns to DisplayData. Otherwise a background task refills the
 * licenses and then increments the device's refill counter, reporting 50 and then 100 percent
 * after the two steps. Success moves to EditUserProgress; a WriteDataException is logged and its
 * reason is routed to DisplayFailure.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;
using Norlebex.General.Presentation.Threading;
using Norlebex.General.Core.Logging;
using System;
using Norlebex.General.Presentation.Localization;
using Norlebex.TelviTro.Platform.Device.Devices.HELIOS;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.RefillLicenseStage.
  /// </summary>
  public class RefillLicenseStage : IEngineStage
  {
    private ITranslationManager _translationManager;
    private ILogService _logService;

    public RefillLicenseStage(ITranslationManager translationManager, [LogServiceName] ILogService logService)
    {
      _logService = logService;
      _translationManager = translationManager;
    }

    public IEngineStageResult Process(IEngineContext context)
    {
     
      if (context.DeviceData.MaxNumberOfLicenseRefillsReached)
      {
        ProgressCallback(context, 0, _translationManager.Translate("DMFirmwareUpgradeApp.UserInterface.Views.ReadData.Wizards.RefillLicenseStage.RefillingLicenses"));

        var userAction = context.WaitForUserAction();
        switch (userAction)
        {
          case UserAction.GoBackToPrepareStage:
            return context.MoveToStage(EngineStage.DisplayData);
        }

        return context.ThrowInvalidUserAction(userAction);
      }
      else
      {
        try
        {
          // EndTask blocks this stage until the background task ends, so the next stage is chosen
          // only after both device writes.
          context.PerformTaskInBackground("RefillLicense Device", RefillLicenseInBackground, context).EndTask();
        }
        catch (WriteDataException exception)
        {
          _logService.Warn("Perform RefillLicense failed", exception);
          context.FailureReason = exception.Reason;
          return context.MoveToStage(EngineStage.DisplayFailure);
        }
        return context.MoveToStage(EngineStage.EditUserProgress);
      }
    }

    public bool CanContinue(IEngineContext context)
    {
      return false;
    }

    private object RefillLicenseInBackground(IBackgroundTaskUpdate arg)
    {
      var context = (IEngineContext)arg.TaskData;
      // Precondition: the context device must wrap a HeliosWimbledonDevice, or this cast throws.
      var heliosDevice = (HeliosWimbledonDevice)context.Device.device;

      System.Threading.Thread.Sleep(1000);
      // The refill is written before the counter is increased, so a failure between the two leaves
      // the counter unchanged.
      heliosDevice.RefillLicenses();
      // Progress goes through DispatchToGuiThread because this method runs on the background
      // thread.
      context.DispatchToGuiThread(() => { ProgressCallback(context, 50, _translationManager.Translate("DMFirmwareUpgradeApp.UserInterface.Views.ReadData.Wizards.RefillLicenseStage.RefillingLicenses")); });

      System.Threading.Thread.Sleep(500);
      heliosDevice.IncreaseRefillCounter();
      context.DispatchToGuiThread(() => { ProgressCallback(context, 100, _translationManager.Translate("DMFirmwareUpgradeApp.UserInterface.Views.ReadData.Wizards.RefillLicenseStage.RefillingLicenses")); });

      System.Threading.Thread.Sleep(500);

      return true;
    }

    private void ProgressCallback(IEngineContext context, uint actualProgressPercentage, string message)
    {
      _logService.DebugFormat("Refill license Progress = {0} %]", actualProgressPercentage);
      context.UpdateLicenseRefillProgress(actualProgressPercentage, message);
    }
  }
}
