/*
 * A workflow that yields a ReadDataWorkflowResult, with the read mode passed in through
 * Initialize.
 */
using Norlebex.General.Presentation.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
    public interface IReadDataWorkflow : IWorkflow<ReadDataWorkflowResult>
    {
        void Initialize(Usb.ReadDataWorkflowMode mode);
    }
}
