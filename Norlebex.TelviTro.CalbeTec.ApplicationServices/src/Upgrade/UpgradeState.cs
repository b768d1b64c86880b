namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade
{
    public enum UpgradeState
    {
        /// <summary>
        /// No device, or not searching.
        /// </summary>
        Unknown,
        NoUpgradeAvailable,
        UpgradeAvailable,
        UpgradeNotNecessary,
        MultipleDevicesDetected
    }
}
