/*
 * Checks the logging stack against real files in a temporary folder. A configuration section is
 * read from an exe config file and applied to a LogFacilitiesManager, named writers are resolved
 * by category, and entries are written through them. The files are inspected only after the
 * manager is disposed. xUnit creates a fresh instance for each test and calls Dispose after it, so
 * every test gets its own folder, removed at the end. The last test drives the rolling file writer
 * directly, both without and with splitting of oversized writes.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Norlebex.General.Logging;
using Norlebex.General.Logging.Config;
using Norlebex.General.Logging.Infrastructure;
using Norlebex.General.Logging.IO;
using Xunit;

namespace Norlebex.Tests.Logging
{
    public class LoggingTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "logtest-" + Guid.NewGuid().ToString("N"));

        private class PrefixRemover : ICategoryNameAdjuster
        {
            /// <summary>
            /// Strips that namespace prefix from category names, so "…Launcher" is logged as
            /// "Launcher".
            /// </summary>
            public string AdjustCategoryName(string categoryName) => categoryName.Replace("Norlebex.", "");
        }

        private static LogConfigurationSection ReadSection(string configFile)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = configFile };
            return (LogConfigurationSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("LogConfiguration");
        }

        public void Dispose()
        {
            // Some tests never create the folder, so its existence is checked before deleting.
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void LaunchersConfiguration_WritesEntriesAtAndAboveItsSeverityIntoTheLogFolder()
        {
            var section = ReadSection(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalbeTec.exe.config"));
            using (var manager = new LogFacilitiesManager(_folder, new PrefixRemover()))
            {
                section.Configure(manager);
                var writer = manager.ResolveNamedLogWriter("Norlebex.Launcher");
                // Debug is below the launcher configuration's severity for this category, so
                // "hidden" never reaches the file.
                writer.WriteLog(new LogEventArgs(writer.Category, LogSeverity.Debug, "hidden", DateTime.Now));
                // The message is a format string with arguments, written out as "shown 1".
                writer.WriteLog(new LogEventArgs(writer.Category, LogSeverity.Info, "shown {0}", new object[] { 1 }, null, DateTime.Now));
                writer.WriteLog(new LogEventArgs(writer.Category, LogSeverity.Error, "failed", null, new InvalidOperationException("boom"), DateTime.Now));
            }

            var text = File.ReadAllText(Path.Combine(_folder, "CalbeTec.log"));
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("[Info] Launcher: shown 1", text);
            Assert.Contains("System.InvalidOperationException: boom", text);
            // The closing marker is the last line in the file, written when the manager is
            // disposed.
            Assert.EndsWith("==== log ended ====" + Environment.NewLine, text);
        }

        [Fact]
        public void WriterSetsAndAssignments_RouteCategoriesWithTheirSeverities()
        {
            Directory.CreateDirectory(_folder);
            var configFile = Path.Combine(_folder, "test.config");
            // The default writer receives unassigned categories. The set "Both" sends entries to A
            // at A's own severity and to B only from Error up. Categories matching the regex
            // ^Devices use that set with a Warning threshold.
            File.WriteAllText(configFile, @"<configuration><configSections>
  <section name='LogConfiguration' type='Norlebex.General.Logging.Config.LogConfigurationSection, Norlebex.General.Logging' /></configSections>
  <LogConfiguration formatter='Json' defaultLogWriter='Default'>
    <logWriters><add name='Default' type='File' fileName='default.log' /><add name='A' type='File' fileName='a.log' /><add name='B' type='File' fileName='b.log' /></logWriters>
    <logWriterSets><logWriterSet name='Both'><add logWriterName='A' /><add logWriterName='B' severity='Error' /></logWriterSet></logWriterSets>
    <assignments><add categoryPattern='^Devices' logWriterName='Both' severity='Warning' /></assignments>
  </LogConfiguration></configuration>");
            using (var manager = new LogFacilitiesManager(_folder, new PrefixRemover()))
            {
                ReadSection(configFile).Configure(manager);
                var devices = manager.ResolveNamedLogWriter("Devices.Monitor");
                // The assignment's severity becomes the resolved writer's severity.
                Assert.Equal(LogSeverity.Warning, devices.Severity);
                // Info is below Warning and is dropped for both files.
                devices.WriteLog(new LogEventArgs(devices.Category, LogSeverity.Info, "info", DateTime.Now));
                // The quotes in the message are escaped by the Json formatter, giving warn \"x\"
                // inside the JSON string.
                devices.WriteLog(new LogEventArgs(devices.Category, LogSeverity.Warning, "warn \"x\"", DateTime.Now));
                devices.WriteLog(new LogEventArgs(devices.Category, LogSeverity.Error, "error", DateTime.Now));
                // "Other" does not match ^Devices, so it goes to the default writer, which still
                // accepts a Debug entry.
                var other = manager.ResolveNamedLogWriter("Other");
                other.WriteLog(new LogEventArgs(other.Category, LogSeverity.Debug, "other", DateTime.Now));
            }

            var a = File.ReadAllText(Path.Combine(_folder, "a.log"));
            var b = File.ReadAllText(Path.Combine(_folder, "b.log"));
            Assert.Contains("\"message\":\"warn \\\"x\\\"\"", a);
            Assert.Contains("\"message\":\"error\"", a);
            Assert.DoesNotContain("\"info\"", a);
            // B only takes Error, so the Warning entry reaches A but not B.
            Assert.DoesNotContain("warn", b);
            // The category is written as given; the prefix remover leaves "Devices.Monitor"
            // unchanged.
            Assert.Contains("\"category\":\"Devices.Monitor\"", b);
            Assert.Contains("\"message\":\"other\"", File.ReadAllText(Path.Combine(_folder, "default.log")));
        }

        [Fact]
        public void RollingFileStream_RollsOverIntoBackupsAndDropsTheOldest()
        {
            Directory.CreateDirectory(_folder);
            var file = Path.Combine(_folder, "roll.log");
            // Limit of 10 characters, 2 backups, no splitting. Each 6-character entry after the
            // first would pass 10, so every write rolls: the current file goes to .1 and .1 goes
            // to .2. After "dddddd", the entry "aaaaaa" has fallen off the end.
            using (var whole = RollingFileStreamWriter.CreateRollingFileStreamWriter(file, 10, 2, false))
            {
                foreach (var entry in new[] { "aaaaaa", "bbbbbb", "cccccc", "dddddd" })
                {
                    whole.Write(entry);
                }
            }
            Assert.Equal(new[] { "dddddd", "cccccc", "bbbbbb" }, new[] { file, file + ".1", file + ".2" }.Select(File.ReadAllText));
            Assert.False(File.Exists(file + ".3"));

            var split = Path.Combine(_folder, "split.log");
            // With splitting on and a limit of 4, "123456" fills the file with "1234", rolls it to
            // .1, and writes the remaining "56" to a fresh file.
            using (var writer = RollingFileStreamWriter.CreateRollingFileStreamWriter(split, 4, 1, true))
            {
                writer.Write("123456");
            }
            Assert.Equal(new[] { "56", "1234" }, new[] { split, split + ".1" }.Select(File.ReadAllText));
        }
    }
}
