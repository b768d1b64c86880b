/*
 * Entry point. It picks the product set from the first argument and allows only one running copy,
 * keyed by the fixed GUID. It installs a message-box handler for unhandled exceptions, then builds
 * settings and a theme from the command line and runs Bootstrapper.
 */
using System;
using System.Windows;
using Norlebex.TelviTro.CalbeTec.Launcher.Configuration;
using Norlebex.TelviTro.CalbeTec.Launcher.Container;
using Norlebex.TelviTro.CalbeTec.UserInterface;
using Norlebex.General.Core.Threading;
using Norlebex.TelviTro.CalbeTec.Launcher.Settings;

namespace Norlebex.TelviTro.CalbeTec.Launcher
{
    public static class Program
    {
        /// <summary>
        /// Only "acc", "charger" and "all" from the first argument are taken. Any other first
        /// argument leaves the default "all".
        /// </summary>
        public static string TypeOfProducts = "all";
        private const string NorlebexFirmwareUpgradeGuid = "{6EB6ACFA-3D70-45F1-9CCC-0ECFDA4B0C64}";

        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                TypeOfProducts = "all";
            }

            else if (args[0] == "acc" || args[0] == "charger" || args[0] == "all")
            {
                TypeOfProducts = args[0];
            }

            SingleInstance singleInstance;
            // If another copy holds the key, this copy asks it to show its window and exits. A
            // message box appears only when that request fails.
            if (!SingleInstance.TryRegisterSingleInstance(NorlebexFirmwareUpgradeGuid, out singleInstance))
            {
                if (ApplicationWindow.SendShowApplicationWindow() == false)
                {
                    MessageBox.Show("Another instance is already running.");
                }

                return;
            }

            // The single-instance registration stays held for the whole run and is released when
            // Bootstrapper.Run returns.
            using (singleInstance)
            {
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                var commandLineParser = new CommandLineParser();
                CommandLineResult commandLineResult = commandLineParser.Parse(args);

                // The language may be missing or unsupported here; Bootstrapper validates and
                // saves it.
                var applicationSettings = new ApplicationSettings { Language = commandLineResult.Language };

                var bootstrapper = new Bootstrapper(
                    new ContainerFactory(),
                    InfrastructureEnvironment.Load(),
                    applicationSettings, commandLineResult.Theme);
                bootstrapper.Run();
            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The exception object need not be an Exception; anything else is ignored and no box
            // is shown.
            var exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                MessageBox.Show(exception.Message + exception.StackTrace);
            }
        }
    }
}
