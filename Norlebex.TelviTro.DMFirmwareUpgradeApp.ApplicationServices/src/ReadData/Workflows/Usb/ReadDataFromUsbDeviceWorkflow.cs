/*
 * Concrete read-data workflow for USB devices, built on the shared engine with the USB stage
 * factory. Initialize stores the mode and marks the workflow initialized. RunInternal then opens
 * the controller's screen for this workflow and runs the engine inside it, and disposes the screen
 * when the engine returns.
 */
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Tools;
using Norlebex.General.Core.Logging;
using Norlebex.Chinook.UiFramework.Workflows;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb
{
    public class ReadDataFromUsbDeviceWorkflow : ReadDataWorkflowEngine, IReadDataFromUsbDeviceWorkflow
    {
        private readonly IReadDataFromUsbDeviceWorkflowController _controller;
        private ReadDataWorkflowMode _mode;

        public ReadDataFromUsbDeviceWorkflow([LogServiceName] ILogService logService,
          IWorkflowWithBackgroundTaskContext workflowRegistrationManagement,
          IReadDataFromUsbDeviceWorkflowController controller,
          IReadDataFromUsbDeviceStageFactory stageFactory, IToolsService toolsService, IDeviceFirmwareService deviceFirmwareService)
          : base(logService, workflowRegistrationManagement, stageFactory, toolsService, deviceFirmwareService)
        {
            _controller = General.Core.Guard.ArgumentNotNull(controller, "controller");
        }

        public void Initialize(ReadDataWorkflowMode mode)
        {
            _mode = mode;
            SetAsInitialized();
        }

        protected override ReadDataWorkflowResult RunInternal()
        {
            // The using block disposes the screen whether the engine returns a result or throws.
            using (_controller.CreateScreen(this))
            {
                return RunEngine();
            }
        }

        public override ReadDataWorkflowMode Mode
        {
            get
            {
                return _mode;
            }
        }
    }
}
