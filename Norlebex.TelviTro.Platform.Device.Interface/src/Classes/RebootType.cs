namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// How a device reboots. The bootloader sends the value minus one as its mode byte, so the
    /// order of the members from REBOOT_TYPE_FIRMWARE on is part of the protocol.
    /// </summary>
    public enum RebootType
    {
        Common,
        REBOOT_TYPE_FIRMWARE,
        REBOOT_TYPE_BOOTLOADER,
        REBOOT_TYPE_BOOTLOADER_IN_LOWEST_POWER_MODE,
        REBOOT_TYPE_SOFT_RESET
    }
}
