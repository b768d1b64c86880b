namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// The kinds of Elroto/Roger devices the platform knows.
    /// </summary>
    public enum ElrotoDeviceType
    {
        Undefined,
        DEVICE_HELIOS_BOOTLOADER,
        DEVICE_TVCONNECTOR,
        DEVICE_TVCONNECTOR_DOLBY,
        DEVICE_DIGIMASTER2_7000_V2,
        RogerSelect3,
        RogerTableMic3,
        RogerMic,
        MiniMic2,
        RogerNorlebex,
        miniMic2RogerRX,
        RogerOn,
        RogerOnIN,
        RogerOnV2,
        RogerOnIN_V2,
        RogerOn2,
        /// <summary>
        /// The clone tool's "Roger On 3" is <see cref="RogerOn2"/>: one device, two names.
        /// </summary>
        RogerOn3 = RogerOn2,
        ElrotoNovaDevice,
        ElrotoVirtuoDevice,
        ElrotoQuestTypeIDevice,
        ElrotoHID_I2C,
        ElrotoTaurus1,
        ElrotoTaurus2,
        ElrotoTaurus2Clone,
        ElrotoTaurus3,
        ElrotoTaurus5,
        ElrotoTaurus5Clone
    }
}
