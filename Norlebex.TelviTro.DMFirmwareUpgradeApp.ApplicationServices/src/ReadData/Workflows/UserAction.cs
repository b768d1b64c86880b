namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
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
        /// <summary>
        /// These two actions exist only in the read-data flow, not in the upgrade flow.
        /// </summary>
        EditUser,
        RefillLicense
    }
}
