/*
 * Turns an EngineStage value into the upgrade step that carries it out.
 */
namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Upgrade.Workflows
{
    public interface IStageFactory
    {
        IEngineStage CreateStage(EngineStage stage);
    }
}
