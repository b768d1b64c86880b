namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    public interface ISetShipModeClass
    {
        bool EnterShipMode();

        /// <summary>
        /// Results come back through the ref arguments as well as the return value.
        /// </summary>
        bool SetDeviceInShipMode(ref byte status, ref SetShipModedFailure failure);
    }
}
