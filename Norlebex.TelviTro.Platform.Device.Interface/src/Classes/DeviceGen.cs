/*
 * Device generations; each value equals its generation number, 2 or 3.
 */
namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    public enum DeviceGen
    {
        Generation2 = 2,
        Generation3 = 3
    }
}
