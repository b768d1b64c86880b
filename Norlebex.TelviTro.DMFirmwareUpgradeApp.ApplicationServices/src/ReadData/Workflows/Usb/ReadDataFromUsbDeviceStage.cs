/*
 * Pipeline stage that reads the device's data over USB in a background task, then stores it on the
 * context and moves to displaying data. A ReadDataException is logged and its reason recorded
 * before moving to the failure stage.
 */
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.TelviTro.Platform.UiFramework.Workflows;
using Norlebex.General.Core.Logging;
using Norlebex.General.Presentation.Threading;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb
{
    public class ReadDataFromUsbDeviceStage : IEngineStage
    {
        private readonly IDeviceAccessorService _deviceAccessorService;
        private readonly ILogService _logService;

        public ReadDataFromUsbDeviceStage(IDeviceAccessorService deviceAccessorService, [LogServiceName] ILogService logService)
        {
            _deviceAccessorService = deviceAccessorService;
            _logService = logService;
        }

        public IEngineStageResult Process(IEngineContext context)
        {
            try
            {
                // The device is passed as task data and cast back in ReadDatatInBackground, and
                // EndTask returns the task's result typed as DeviceData.
                var deviceData =
                    context.PerformTaskInBackground("ReadDataFromUsb", ReadDatatInBackground, context.Device)
                        .EndTask<DeviceData>();
                // UpdateDeviceData also refreshes the engine's obsolescence flag, so it runs
                // before the move to DisplayData.
                context.UpdateDeviceData(context.Device, deviceData);
                return context.MoveToStage(EngineStage.DisplayData);
            }
            catch (ReadDataException e)
            {
                _logService.Warn("ReadDataFromUsb failed", e);
                context.FailureReason = e.Reason;
                return context.MoveToStage(EngineStage.ProcessingFailed);
            }
        }

        public bool CanContinue(IEngineContext context)
        {
            return false;
        }

        private object ReadDatatInBackground(IBackgroundTaskUpdate backgroundTaskUpdate)
        {
            return _deviceAccessorService.ReadDataFromUsbDevice((IDevice)backgroundTaskUpdate.TaskData);
        }
    }
}
