using System.ComponentModel;

namespace BRINELIO.Common.Enums
{
    /// <summary>
    /// Values are set explicitly, so stored or sent numbers stay fixed if members are reordered.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// PC
        /// </summary>
        [Description("PC设备")]
        PC = 0,

        /// <summary>
        /// 手机
        /// </summary>
        [Description("手机设备")]
        PHONE = 1,

        /// <summary>
        /// pad设备
        /// </summary>
        [Description("pad设备")]
        PAD = 2
    }
}
