using System.ComponentModel;

namespace BRINELIO.Common
{
    /// <summary>
    /// 图片属性
    /// </summary>
    public enum ImageProperty
    {
        /// <summary>
        /// 标题
        /// </summary>
        [Description("标题")]
        Title = 0x010E,
        /// <summary>
        /// 照相机制造商
        /// </summary>
        [Description("照相机制造商")]
        Make = 0x010F,
        /// <summary>
        /// 照相机型号
        /// </summary>
        [Description("照相机型号")]
        Model = 0x0110, 
        /// <summary>
        /// 程序
        /// </summary>
        [Description("程序名称")]
        Software = 0x0131,
        /// <summary>
        /// 拍摄日期时间
        /// </summary>
        [Description("拍摄日期时间")]
        DateTime = 0x0132,
        /// <summary>
        /// 艺术家
        /// </summary>
        [Description("作者")]
        Artist = 0x013B,
        /// <summary>
        /// 版权
        /// </summary>
        [Description("版权")]
        Copyright = 0x8298

    }
}
