/*
 * Holds fixed Version values for Windows releases from XP to Windows 10, so a reported OS version
 * can be compared against them. Service packs are encoded in the Revision field. Version
 * comparison orders by major, minor, build, then revision, so WindowsXPSP2 sorts after
 * WindowsXPSP1.
 */
namespace Norlebex.General.Core.Versioning
{
    using System;

    public static class WindowsVersions
    {
        /// <summary>
        /// A revision of 0x10000 puts the service pack number in the upper 16 bits, so
        /// Version.MajorRevision reads 1 and MinorRevision reads 0; SP2 and SP3 give 2 and 3.
        /// </summary>
        private const Int32 Sp1Revision = 0x10000;
        private const Int32 Sp2Revision = 0x20000;
        private const Int32 Sp3Revision = 0x30000;

        #region Windows XP versions.
        public static readonly Version WindowsXP = new Version(5, 1, 2600, 0);
        public static readonly Version WindowsXPSP1 = new Version(5, 1, 2600, Sp1Revision);
        public static readonly Version WindowsXPSP2 = new Version(5, 1, 2600, Sp2Revision);
        public static readonly Version WindowsXPSP3 = new Version(5, 1, 2600, Sp3Revision);
        #endregion

        #region Windows Vista versions.
        public static readonly Version WindowsVista = new Version(6, 0, 6000, 0);
        /// <summary>
        /// Vista service packs also raise the build number from 6000 to 6001 to 6002, so either the
        /// build or the revision separates them.
        /// </summary>
        public static readonly Version WindowsVistaSP1 = new Version(6, 0, 6001, Sp1Revision);
        public static readonly Version WindowsVistaSP2 = new Version(6, 0, 6002, Sp2Revision);
        #endregion

        #region Windows 7 versions.
        public static readonly Version Windows7 = new Version(6, 1, 7600, 0);
        public static readonly Version Windows7SP1 = new Version(6, 1, 7601, Sp1Revision);
        #endregion

        #region Windows 8 and 8.1
        public static readonly Version Windows8 = new Version(6, 2, 9200, 0);
        /// <summary>
        /// Windows 8.1 reports build 9600; Windows 8 is build 9200.
        /// </summary>
        public static readonly Version Windows8_1 = new Version(6, 3, 9600, 0);

        // This is update 1 for Windows 8.1. Microsoft doesn't ask if the customer need to updated.
        // They just do it. It is basically what Service Pack 1 is for Windows 7.
        // More information:
        // http://www.neowin.net/news/windows-81-update-is-official-with-terms-of-use-fin
        public static readonly Version Windows8_1Update1 = new Version(6, 3, 9600, 0);
        #endregion

        #region Windows 10 versions
        /// <summary>
        /// Windows 10 releases share 10.0 and differ only in build, so for example 10586 sorts
        /// above 10240.
        /// </summary>
        public static readonly Version Windows10 = new Version(10, 0, 10240, 0);
        public static readonly Version Windows10NovemberUpdate = new Version(10, 0, 10586, 0);
        public static readonly Version Windows10AnniversaryUpdate = new Version(10, 0, 14393, 0);
        public static readonly Version Windows10CreatorsUpdate = new Version(10, 0, 15063, 0);
        #endregion
    }
}
