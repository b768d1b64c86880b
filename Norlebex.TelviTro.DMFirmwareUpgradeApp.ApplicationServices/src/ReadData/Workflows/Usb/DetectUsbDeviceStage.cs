/*
 * Pipeline stage that looks for USB devices and gives the detect service a callback that reads the
 * context's cancel-detection flag. A null or empty result ends the workflow as canceled. More than
 * one device moves to the failure stage with MultipleDevicesDetected. Exactly one device is stored
 * on the context before moving to reading data.
 */
using System.Linq;
using Norlebex.General.Core;
using Norlebex.General.Core.Collections;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common.Workflows;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb
{
    public class DetectUsbDeviceStage : IEngineStage
    {
        private readonly IDetectUsbDeviceService _detectService;

        public DetectUsbDeviceStage(IDetectUsbDeviceService detectService)
        {
            _detectService = Guard.ArgumentNotNull(detectService, "detectService");
        }

        public Platform.UiFramework.Workflows.IEngineStageResult Process(IEngineContext context)
        {
            var devices = _detectService.DetectDevices(context, () => context.IsCancelDetectionRequested);
            if (devices.IsNullOrEmpty())
            {
                return context.FinishWorkflow(ReadDataWorkflowResult.Canceled);
            }
            // Example: two detected devices give Count 2, so the workflow fails instead of
            // choosing which one to read.
            if (devices.Count > 1)
            {
                context.FailureReason = WorkflowFailures.MultipleDevicesDetected;
                return context.MoveToStage(EngineStage.ProcessingFailed);
            }

            context.Device = devices.First();

            return context.MoveToStage(EngineStage.ReadingData);
        }

        public bool CanContinue(IEngineContext context)
        {
            return false;
        }
    }
}
