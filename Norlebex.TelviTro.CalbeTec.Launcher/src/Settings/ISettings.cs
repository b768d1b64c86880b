namespace Norlebex.TelviTro.CalbeTec.Launcher.Settings
{
    public interface ISettings
    {
        /// <summary>
        /// The language of the user interface, such as "de-DE".
        /// </summary>
        string Language { get; set; }

        void Save();
    }
}
