namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    public enum SetShipModedFailure
    {
        /// <summary>
        /// shipModeNone is 0, the default, so an unset failure reads as none.
        /// </summary>
        shipModeNone,
        shipModeRefused
    }
}
