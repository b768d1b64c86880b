namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Upgrade.Workflows
{
    /// <summary>
    /// Only Cancel and Continue here; the upgrade flow offers no further choices.
    /// </summary>
    public enum UserAction
    {
        /// <summary>
        /// The user closed/deny in some way.
        /// </summary>
        Cancel,
        /// <summary>
        /// The user wants to continue in some way.
        /// </summary>
        Continue,
    }
}
