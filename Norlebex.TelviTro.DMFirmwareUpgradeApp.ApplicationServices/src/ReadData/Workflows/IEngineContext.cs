/*
 * Shared state that read-data stages work on: the device, the client's name, license refill
 * progress, the read mode and device data. It extends a state machine context typed by result,
 * stage and user action.
 */
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
    public interface IEngineContext : IWorkflowStateMachineContext<ReadDataWorkflowResult, EngineStage, UserAction>
    {
        IDevice Device { get; set; }
        /// <summary>
        /// Write-only, so a stage can record why it failed but cannot read that back here.
        /// </summary>
        object FailureReason { set; }
        bool IsCancelDetectionRequested { get; }

        /// <summary>
        /// Also write-only: stages report relay detection and never query it.
        /// </summary>
        bool IsRelayDetected { set; }

        void UpdateDeviceData(IDevice device, DeviceData deviceData);
        string ClientFirstName { get; }
        string ClientName { get; }
    
        void UpdateClientName(string clientName, string clientFirstName);

        void UpdateLicenseRefillProgress(double progress, string message);

        Usb.ReadDataWorkflowMode Mode { get; }

        IDeviceDataInfo DeviceData { get; }
    }
}
