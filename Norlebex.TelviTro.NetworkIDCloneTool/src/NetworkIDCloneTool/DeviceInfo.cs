namespace Norlebex.TelviTro.NetworkIDCloneTool
{
    public enum ISRUFlag : byte
    {
        Undefined = 0,
        NotISRU,
        IsISRU
    }

    public enum DetectionState : byte
    {
        Undefined = 0,
        Valid,
        NotSupported,
        NoISRUConnected
    }

    public class DeviceInfo
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DeviceInfo()
        {
            // Every field starts at zero, an empty serial number or an Undefined enum member, so a
            // record not yet filled from a device never holds null.
            isISRU = ISRUFlag.Undefined;
            // Undefined marks a record not yet checked; Valid, NotSupported and NoISRUConnected
            // are set only once detection has run.
            State = DetectionState.Undefined;
            versionMajor = 0;
            versionIntermediate = 0;
            versionMinor = 0;
            versionDev = 0;
            deviceType = 0;
            internalId = 0;
            // Starts as an empty string rather than null so callers can read or display it without
            // a null check.
            deviceSerialNumber = "";
            LayoutVersion = 0;
            commonLayoutVersion = 0;
            platformGeneration = 0;
            // Uses the platform library's own device type enum, reset to its Undefined member like
            // the local enums.
            phkDeviceType = Platform.Device.Interface.Classes.ElrotoDeviceType.Undefined;
        }

        /// <summary>
        /// Device major version
        /// </summary>
        public byte versionMajor { set; get; }
        /// <summary>
        /// Device intermediate version
        /// </summary>
        public byte versionIntermediate { set; get; }
        /// <summary>
        /// Device minor version
        /// </summary>
        public byte versionMinor { set; get; }
        /// <summary>
        /// Device development version
        /// </summary>
        public ushort versionDev { set; get; }
        /// <summary>
        /// Device type
        /// </summary>
        public ushort deviceType { set; get; }
        /// <summary>
        /// Device internal id
        /// </summary>
        public uint internalId { set; get; }
        /// <summary>
        /// Device serial number as string
        /// </summary>
        public string deviceSerialNumber { set; get; }
        /// <summary>
        /// Device layout version
        /// </summary>
        public int LayoutVersion { get; set; }
        public int commonLayoutVersion { get; set; }

        /// <summary>
        /// Platform generation
        /// </summary>
        public byte platformGeneration { set; get; }
        public Platform.Device.Interface.Classes.ElrotoDeviceType phkDeviceType { set; get; }

        // internal info
        public ISRUFlag    isISRU    { set; get; }
        public DetectionState State { set; get; }

    }
}
