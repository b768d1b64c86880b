using System;
using System.Linq;
using System.Xml.Linq;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration
{
    /// <summary>
    /// The catalog of configuration items (ConfigItems.xml): name, index and value type of each.
    /// </summary>
    public static class ConfigItems
    {
        private static readonly XElement[] Catalog = XDocument.Load(typeof(ConfigItems).Assembly.GetManifestResourceStream(typeof(ConfigItems).Namespace + ".ConfigItems.xml")).Root.Elements("item").ToArray();

        /// <summary>
        /// A new item with the given name and its type's default value, or null if the device has no such item.
        /// </summary>
        public static ConfigItem GetItem(IWAPlinkBaseClass device, string name)
        {
            return Create(Catalog.FirstOrDefault(i => (string)i.Attribute("name") == name));
        }

        /// <summary>
        /// A new item with the given index, or null if the catalog has none.
        /// </summary>
        public static ConfigItem GetItem(ushort index)
        {
            return Create(Catalog.FirstOrDefault(i => (ushort)(int)i.Attribute("index") == index));
        }

        private static ConfigItem Create(XElement item)
        {
            return item == null ? null : new ConfigItem((string)item.Attribute("name"), (ushort)(int)item.Attribute("index"), Type.GetType("System." + (string)item.Attribute("type")));
        }
    }
}
