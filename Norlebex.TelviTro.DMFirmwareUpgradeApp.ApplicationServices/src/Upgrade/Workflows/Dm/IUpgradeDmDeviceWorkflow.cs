/*
 * A workflow that yields a WorkflowResult and is set up through a parameterless Initialize.
 */
using Norlebex.General.Presentation.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Upgrade.Workflows.Dm
{
    public interface IUpgradeDmDeviceWorkflow : IWorkflow<WorkflowResult>
    {
        void Initialize();
    }
}
