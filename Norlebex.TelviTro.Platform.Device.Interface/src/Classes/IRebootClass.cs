namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    public interface IRebootClass
    {
        /// <summary>
        /// Only members from REBOOT_TYPE_FIRMWARE on map to a bootloader mode byte.
        /// </summary>
        bool RebootInMode(RebootType type);
    }
}
