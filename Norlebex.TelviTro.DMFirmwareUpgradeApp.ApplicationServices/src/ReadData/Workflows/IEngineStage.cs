/*
 * A single read-data step. Process runs it on the shared context and returns its result, and
 * CanContinue reports whether it may go on.
 */
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
    public interface IEngineStage
    {
        IEngineStageResult Process(IEngineContext context);

        bool CanContinue(IEngineContext context);
    }
}
