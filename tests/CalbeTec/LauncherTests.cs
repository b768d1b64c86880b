/*
 * Tests three parts of the launcher: the dependency container built by the bootstrapper's private
 * configuration steps, the command-line parser, and the enum localization key provider. The
 * container test reads logging settings from the application's config file and registers the same
 * dependency attributes the steps rely on. It then runs the steps by reflection in a fixed order,
 * logs an error, and drives an upgrade search against a device file in the simulated USB folder.
 * The log file is read only after the logging manager's using block has ended, and the log folder
 * is deleted only once the assertions pass.
 */
using System;
using System.IO;
using System.Reflection;
using Norlebex.General.Core.Logging;
using Norlebex.General.IoC;
using Norlebex.General.Logging.Config;
using Norlebex.General.Logging.Infrastructure;
using Norlebex.General.Presentation.Localization;
using Norlebex.General.Presentation.Threading;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.CalbeTec.Launcher;
using Norlebex.TelviTro.CalbeTec.Launcher.Configuration;
using Norlebex.TelviTro.CalbeTec.Launcher.Container;
using Norlebex.TelviTro.CalbeTec.Launcher.Localization;
using Norlebex.TelviTro.CalbeTec.Launcher.Settings;
using Norlebex.TelviTro.CalbeTec.UserInterface;
using Norlebex.Tests.Platform;
using Xunit;

namespace Norlebex.Tests.CalbeTec
{
    public class LauncherTests
    {
        /// <summary>
        /// Nested enum whose full type name, which includes the enclosing class joined with "+",
        /// makes up the expected localization keys below.
        /// </summary>
        private enum Sample
        {
            First
        }

        /// <summary>
        /// Runs one of the Bootstrapper's configuration steps on the container.
        /// </summary>
        private static void Configure(Bootstrapper bootstrapper, string step, params object[] arguments)
        {
            // The flags find a non-public step whether it is declared instance or static; for a
            // static step the bootstrapper target is ignored. A misspelled step name makes
            // GetMethod return null, so the call fails with a NullReferenceException. An exception
            // thrown inside the step arrives wrapped in a TargetInvocationException.
            typeof(Bootstrapper).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(bootstrapper, arguments);
        }

        [Fact]
        public void LaunchersContainer_LogsThroughNamedLogServicesAndSelectsTheUpgradeOfAStandInDevice()
        {
            // A Guid in "N" format (32 hex digits, no hyphens) gives each run its own log folder,
            // so runs never read each other's CalbeTec.log.
            var logFolder = Path.Combine(Path.GetTempPath(), "calbetec-" + Guid.NewGuid().ToString("N"));
            using (var usb = new SimulatedUsb())
            {
                // This bootstrapper only supplies the configuration steps; the container they fill
                // is the separate one created further down.
                var bootstrapper = new Bootstrapper(new ContainerFactory(), InfrastructureEnvironment.Load(), new ApplicationSettings(), Theme.Norlebex);
                // Opens the launcher's own config file from the test's base directory rather than
                // the test host's config. The cast requires the "LogConfiguration" section to be a
                // LogConfigurationSection.
                var section = (LogConfigurationSection)System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(
                    new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalbeTec.exe.config") },
                    System.Configuration.ConfigurationUserLevel.None).GetSection("LogConfiguration");
                // The wrapped launcher adjuster renames categories the way the launcher does,
                // which is why the entry is expected under the category "CalbeTec".
                using (var logging = new LogFacilitiesManager(logFolder, new NameAdjusterOfTheLauncher()))
                {
                    section.Configure(logging);
                    using (var container = new ContainerFactory().CreateContainer())
                    {
                        // Both attribute registrations must come before the steps run, so that
                        // constructor parameters carrying these attributes resolve. Here the log
                        // service name comes from ExplicitName only, with no fallback to a type
                        // name.
                        container.RegisterNamedDependencyAttribute<NamedDependencyAttribute>(a => a.InstanceName);
                        container.RegisterTypeBasedDependencyAttribute<LogServiceNameAttribute>((a, b) => a.ExplicitName);
                        // Logging is configured first and is handed the already configured
                        // manager, because the later steps register services that take log
                        // services.
                        Configure(bootstrapper, "ConfigureLoggingInfrastructure", container, logging);
                        Configure(bootstrapper, "ConfigureWorkflowInfrastructure", container);
                        Configure(bootstrapper, "ConfigurePlatformTasks", container);
                        Configure(bootstrapper, "ConfigureApplicationServices", container);

                        // This entry is the one later asserted as "[Error] CalbeTec: logged" in
                        // the log file.
                        container.Resolve<IBackgroundTasksLogService>().Error("logged", new InvalidOperationException("boom"));

                        // The device file declares product 0105, device type 1099 and this
                        // firmware value. The selection service has to find an upgrade for that
                        // combination.
                        usb.Plug("tv", 11, "0105", deviceType: 1099, firmware: 0x02000005);
                        var selection = container.Resolve<IUpgradeSelectionService>();
                        // The search result is disposed at the end of the block; the handler
                        // passed in does nothing.
                        using (selection.SearchForDevicesAndUpgrades((s, e) => { }))
                        {
                            // The state changes asynchronously, so WaitFor polls it up to 50 times
                            // with 100 ms pauses, about five seconds in all.
                            Assert.True(SimulatedUsb.WaitFor(() => selection.UpgradeState == UpgradeState.UpgradeAvailable));
                        }
                        // Resolving again yields the same instance, so the steps register the
                        // selection service as a singleton.
                        Assert.Same(selection, container.Resolve<IUpgradeSelectionService>());
                    }
                }
                var log = File.ReadAllText(Path.Combine(logFolder, "CalbeTec.log"));
                Assert.Contains("[Error] CalbeTec: logged", log);
                Directory.Delete(logFolder, true);
            }
        }

        /// <summary>
        /// The launcher's NameAdjuster is private to its Bootstrapper; this one is made by it.
        /// </summary>
        private class NameAdjusterOfTheLauncher : ICategoryNameAdjuster
        {
            /// <summary>
            /// The nested type is found with NonPublic binding and built through its parameterless
            /// constructor. Each call is then forwarded to that instance.
            /// </summary>
            private readonly ICategoryNameAdjuster _adjuster = (ICategoryNameAdjuster)Activator.CreateInstance(typeof(Bootstrapper).GetNestedType("NameAdjuster", BindingFlags.NonPublic));

            public string AdjustCategoryName(string categoryName) => _adjuster.AdjustCategoryName(categoryName);
        }

        [Fact]
        public void CommandLineParser_ReadsLanguageAndThemeFromSeparateOrJoinedArguments()
        {
            var parser = new CommandLineParser();

            // With no arguments the parser falls back to the default theme and an empty language
            // string.
            var none = parser.Parse(new string[0]);
            Assert.Equal(Theme.Norlebex, none.Theme);
            Assert.Equal(string.Empty, none.Language);
            // The leading "acc" is not an option and is skipped. Option letters match in either
            // case ("-L"), and "elroto" still maps to Theme.Elroto.
            var separate = parser.Parse(new[] { "acc", "-L", "de-DE", "-t", "elroto" });
            Assert.Equal(new object[] { "de-DE", Theme.Elroto }, new object[] { separate.Language, separate.Theme });
            // A single argument that holds several options is split and read just like separate
            // arguments.
            var joined = parser.Parse(new[] { "-l fr-FR -t Elroto" });
            Assert.Equal(new object[] { "fr-FR", Theme.Elroto }, new object[] { joined.Language, joined.Theme });
            // "-l" is directly followed by another option, so the language stays empty. "Purple"
            // names no theme, so the default theme is kept.
            var missingValues = parser.Parse(new[] { "-l", "-t", "Purple" });
            Assert.Equal(new object[] { string.Empty, Theme.Norlebex }, new object[] { missingValues.Language, missingValues.Theme });
        }

        [Fact]
        public void EnumLocalizationKeyProvider_BuildsKeysFromTheEnumsFullName()
        {
            var provider = new EnumLocalizationKeyProvider();
            // Keys take the form "Enums." + full type name + "." + value name, followed by a
            // suffix that depends on the translation type.
            var prefix = "Enums." + typeof(Sample).FullName + ".";

            Assert.Equal(prefix + "First", provider.GetEnumValueLocalizationKey(Sample.First, EnumTranslationType.Normal, null));
            Assert.Equal(prefix + "First.Description", provider.GetEnumValueLocalizationKey(Sample.First, EnumTranslationType.DescriptionField, null));
            // An empty alternative meaning behaves like null: nothing is added to the key's
            // namespace part.
            Assert.Equal(prefix + "First.Short", provider.GetEnumValueLocalizationKey(Sample.First, EnumTranslationType.ShortDescriptionField, ""));
            // A non-empty alternative meaning is joined to the type name with "_", giving for
            // example "...Sample_Other.First.DescriptionTitle".
            Assert.Equal("Enums." + typeof(Sample).FullName + "_Other.First.DescriptionTitle", provider.GetEnumValueLocalizationKey(Sample.First, EnumTranslationType.DescriptionTitleField, "Other"));
            // The namespace helper drops the first two namespace segments of the type, and its
            // result ends with a dot, ready for a value name.
            Assert.Equal("Enums.UserInterface.Common.Windows.DialogWindowResult.", EnumLocalizationKeyProvider.GetEnumLocalizationNamespaceFromType(typeof(Norlebex.Chinook.UserInterface.Common.Windows.DialogWindowResult)));
        }
    }
}
