using System;
using System.Text;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPLink.Types.Configuration
{
    /// <summary>
    /// A configuration item of a device: its typed value and the raw bytes the device stores.
    /// Setting either one updates the other.
    /// </summary>
    public class ConfigItem
    {
        private object _value;

        public ConfigItem(string name, ushort index, Type type)
        {
            Name = name;
            Index = index;
            Type = type;
            Value = type == typeof(string) ? (object)string.Empty : type == typeof(byte[]) ? new byte[0] : Activator.CreateInstance(type);
        }

        public string Name { get; }

        public ushort Index { get; }

        public Type Type { get; }

        public object Value
        {
            get { return _value; }
            set { _value = Convert.ChangeType(value, Type); }
        }

        public byte[] Data
        {
            get
            {
                switch (Type.Name)
                {
                    case nameof(String): return Encoding.ASCII.GetBytes((string)_value);
                    case nameof(UInt32): return BitConverter.GetBytes((uint)_value);
                    case nameof(UInt16): return BitConverter.GetBytes((ushort)_value);
                    case nameof(Byte): return new[] { (byte)_value };
                    default: return (byte[])_value;
                }
            }
            set
            {
                switch (Type.Name)
                {
                    case nameof(String): _value = Encoding.ASCII.GetString(value).TrimEnd('\0'); break;
                    case nameof(UInt32): _value = BitConverter.ToUInt32(value, 0); break;
                    case nameof(UInt16): _value = BitConverter.ToUInt16(value, 0); break;
                    case nameof(Byte): _value = value[0]; break;
                    default: _value = value; break;
                }
            }
        }

        public string StringValue => _value is byte[] bytes ? BitConverter.ToString(bytes) : Convert.ToString(_value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
