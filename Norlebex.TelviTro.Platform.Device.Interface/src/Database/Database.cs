using System;
using System.IO;

namespace Norlebex.TelviTro.Platform.Device.Interface
{
    /// <summary>
    /// The platform's data files, in the Database folder beside this assembly.
    /// </summary>
    public static class Database
    {
        public const string FirmwareExceptionList_FileName = "FirmwareExceptionList.xml";

        public static Stream GetStream(string fileName, bool writable)
        {
            var folder = Path.Combine(Path.GetDirectoryName(typeof(Database).Assembly.Location) ?? string.Empty, "Database");
            return new FileStream(Path.Combine(folder, fileName), FileMode.Open, writable ? FileAccess.ReadWrite : FileAccess.Read, FileShare.Read);
        }
    }
}
