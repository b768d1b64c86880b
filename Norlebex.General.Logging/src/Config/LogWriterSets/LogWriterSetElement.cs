using System.Configuration;

namespace Norlebex.General.Logging.Config.LogWriterSets
{
    /// <summary>
    /// A named set of writers, each with its own threshold.
    /// </summary>
    public class LogWriterSetElement : KeyedConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name => (string)this["name"];

        [ConfigurationProperty("", IsDefaultCollection = true)]
        public LogWriterAssignmentElementCollection Assignments => (LogWriterAssignmentElementCollection)this[""];

        public override object Key => Name;
    }
}
