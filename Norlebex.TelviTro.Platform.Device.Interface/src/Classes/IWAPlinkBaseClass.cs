namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// A device that speaks WAPlink.
    /// </summary>
    public interface IWAPlinkBaseClass
    {
        AccessoryInfo AccessoryInfo { get; }

        int LayoutVersion { get; }

        int commonLayoutVersion { get; }

        byte platformGeneration { get; }

        bool IsISRU();
    }
}
