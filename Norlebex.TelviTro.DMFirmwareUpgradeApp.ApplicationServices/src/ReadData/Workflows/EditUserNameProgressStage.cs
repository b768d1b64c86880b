/*
 * Writes the edited client names to the device on a background task and blocks until its bool
 * result arrives. Success moves to WaitForDevice. A false result becomes
 * CouldNotStoreName_UnknownReason, and a ReadDataException or WriteDataException supplies its own
 * reason; all three lead to DisplayFailure. Subclasses supply the actual device write.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;
using Norlebex.General.Presentation.Threading;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.EditUserNameProgressStage.
  /// </summary>
  public abstract class EditUserNameProgressStage : IEngineStage
  {
    public IEngineStageResult Process(IEngineContext context)
    {
      try
      {
        // The context is passed as task data and cast back in the callback, which reads Device and
        // both names from it.
        bool successful = context.PerformTaskInBackground("WriteUserName", WriteNamesToDevice, context).EndTask<bool>();

        if (successful == false)
        {
          context.FailureReason = ReadDataException.Failure.CouldNotStoreName_UnknownReason;
          return context.MoveToStage(EngineStage.DisplayFailure);
        }

        return context.MoveToStage(EngineStage.WaitForDevice);
      }
      catch (ReadDataException exception)
      {
        context.FailureReason = exception.Reason;
        return context.MoveToStage(EngineStage.DisplayFailure);
      }
      catch (WriteDataException exception)
      {
        context.FailureReason = exception.Reason;
        return context.MoveToStage(EngineStage.DisplayFailure);
      }
    }

    public bool CanContinue(IEngineContext context)
    {
      return false;
    }

    private object WriteNamesToDevice(IBackgroundTaskUpdate arg)
    {
      var context = (IEngineContext)arg.TaskData;
      return WriteNamesToDevice(context.Device, context.ClientName, context.ClientFirstName);
    }

    /// <summary>
    /// Runs on the background task; returning false leads to the unknown-reason failure.
    /// </summary>
    protected abstract bool WriteNamesToDevice(IDevice device, string clientName, string clientFirstname);
  }
}
