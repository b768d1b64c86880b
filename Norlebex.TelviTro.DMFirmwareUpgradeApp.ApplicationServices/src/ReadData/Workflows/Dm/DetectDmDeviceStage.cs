/*
 * Pipeline stage that finds a DM device and routes the workflow by what it finds. Process gives
 * the detect service two callbacks: one reads the context's cancel-detection flag, and the other
 * marks a relay as detected. A null device ends the workflow as canceled. A found device is stored
 * on the context before moving to reading data. A DetectDeviceException is logged and its reason
 * recorded before moving to the failure stage.
 */
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.General.Core.Logging;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common.Workflows;
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Dm
{
    public class DetectDmDeviceStage : IEngineStage
    {
        private readonly IDetectDmDeviceService _detectService;
        private readonly ILogService _logService;

        public DetectDmDeviceStage(IDetectDmDeviceService detectService,
            [Norlebex.General.Core.Logging.LogServiceName] ILogService logService)
        {
            _detectService = General.Core.Guard.ArgumentNotNull(detectService, "detectService");
            _logService = General.Core.Guard.ArgumentNotNull(logService, "logService");
        }

        public IEngineStageResult Process(IEngineContext context)
        {
            try
            {
                IDevice device = _detectService.DetectDevice(context, () => context.IsCancelDetectionRequested,
                    () => context.IsRelayDetected = true);
                if (device == null)
                {
                    return context.FinishWorkflow(ReadDataWorkflowResult.Canceled);
                }

                // Stored before the move so the reading stage can take the device from
                // context.Device.
                context.Device = device;

                return context.MoveToStage(EngineStage.ReadingData);
            }
            catch (DetectDeviceException e)
            {
                _logService.Warn("DetectDmDevice failed", e);
                context.FailureReason = e.Reason;
                return context.MoveToStage(EngineStage.ProcessingFailed);
            }
        }

        public bool CanContinue(IEngineContext context)
        {
            // Continue is never enabled while this stage is current.
            return false;
        }
    }
}
