/*
 * A workflow that yields a WorkflowResult and is prepared by calling its parameterless Initialize.
 */
using Norlebex.General.Presentation.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Upgrade.Workflows.Usb
{
    public interface IUpgradeUsbDeviceWorkflow : IWorkflow<WorkflowResult>
    {
        void Initialize();
    }
}
