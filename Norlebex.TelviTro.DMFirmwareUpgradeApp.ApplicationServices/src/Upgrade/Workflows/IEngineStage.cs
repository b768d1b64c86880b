/*
 * A single upgrade step. Process runs it on the shared context and returns a stage result.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Upgrade.Workflows
{
    public interface IEngineStage
    {
        IEngineStageResult Process(IEngineContext context);
    }
}
