using System;
using System.IO;
using System.Reflection;
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Configuration
{
    /// <summary>
    /// Where the application keeps its logs, where its translations are, and what the user
    /// interface shows of it.
    /// </summary>
    public class InfrastructureEnvironment : IUserInterfaceEnvironment
    {
        private InfrastructureEnvironment()
        {
        }

        public string ApplicationName => "Accessories and Charger Update";

        public string ApplicationVersion => (Assembly.GetEntryAssembly() ?? typeof(InfrastructureEnvironment).Assembly).GetName().Version.ToString(3);

        public static InfrastructureEnvironment Load()
        {
            return new InfrastructureEnvironment();
        }

        /// <summary>
        /// The Logs folder in the user's local application data.
        /// </summary>
        public string GetLogDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Norlebex", "CalbeTec", "Logs");
        }

        /// <summary>
        /// The assemblies whose resources hold the translations.
        /// </summary>
        public string[] GetLocalizationAssemblyNames()
        {
            return new[] { "CalbeTec.UserInterface" };
        }
    }
}
