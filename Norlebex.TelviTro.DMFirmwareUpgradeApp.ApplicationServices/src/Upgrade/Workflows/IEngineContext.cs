/*
 * Shared state that upgrade stages work on: the device, the valid firmwares and the one selected
 * from them, install progress, and a check on the Roger upgrader. It extends a state machine
 * context typed by result, stage and user action.
 */
using System.Collections.Generic;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.TelviTro.Platform.UiFramework.Workflows;
using Norlebex.General.Presentation.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Upgrade.Workflows
{
    public interface IEngineContext : IWorkflowStateMachineContext<WorkflowResult, EngineStage, UserAction>
    {
        IDevice Device { get; set; }
        /// <summary>
        /// Write-only, like IsRelayDetected: stages record a failure but cannot read it back here.
        /// </summary>
        object FailureReason { set; }
        bool IsCancelDetectionRequested { get; }

        bool IsRelayDetected { set; }

        /// <summary>
        /// The selected firmware that was selected by the user from the list of valid firmwares
        /// </summary>
        Firmware SelectedFirmware { get; }

        void SetValidFirmwares(IList<Firmware> validFirmwares);

        void UpdateInstallFirmwareProgress(double progress, string message);

        void AssessRogerUpgraderObsolescence(IDevice device);
    }
}
