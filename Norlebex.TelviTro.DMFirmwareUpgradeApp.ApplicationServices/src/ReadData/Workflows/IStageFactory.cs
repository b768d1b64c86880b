/*
 * Turns an EngineStage value into the read-data step that carries it out.
 */
namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
    public interface IStageFactory
    {
        IEngineStage CreateStage(EngineStage stage);
    }
}
