using Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration;

namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// A device whose configuration items can be read and written.
    /// </summary>
    public interface IConfigurationClass
    {
        ConfigItem ReadData(ushort index);

        bool WriteData(ConfigItem item);
    }
}
