using System.Configuration;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Settings
{
    /// <summary>
    /// The user's settings, kept in the user's configuration file. A language given on the
    /// command line replaces the kept one; none given keeps it.
    /// </summary>
    public class ApplicationSettings : ApplicationSettingsBase, ISettings
    {
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get { return (string)this[nameof(Language)]; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this[nameof(Language)] = value;
                }
            }
        }
    }
}
