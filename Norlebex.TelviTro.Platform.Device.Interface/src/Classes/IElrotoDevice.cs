namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// A device attached to the computer.
    /// </summary>
    public interface IElrotoDevice
    {
        uint Id { get; }

        ElrotoDeviceType Type { get; }

        string TypeDescription { get; }

        string HidProduct { get; }
    }
}
