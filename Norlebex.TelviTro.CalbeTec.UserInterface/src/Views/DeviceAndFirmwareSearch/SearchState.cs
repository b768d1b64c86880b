/*
 * States of the device and firmware search screen: searching, ready to upgrade, or multiple
 * devices detected.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.DeviceAndFirmwareSearch
{
    public enum SearchState
    {
        Searching,
        ReadyToUpgrade,
        MultipleDeviceDetected
    }
}
