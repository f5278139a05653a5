/*
 * Holds the colours and labels for an on/off switch. The shorter constructors chain to the
 * four-argument one and fill omitted values with empty strings, so no property starts as null
 * unless a caller passes null.
 */
namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 开关配置
    /// </summary>
    public class SwitchOptions
    {
        public SwitchOptions() : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Only the labels are set here, and both colours stay empty.
        /// </summary>
        public SwitchOptions(string onLabel, string offLabel):this(string.Empty,onLabel,string.Empty,offLabel)
        {
        }

        public SwitchOptions(string onColor, string onLabel, string offColor, string offLabel)
        {
            OnColor = onColor;
            OnLabel = onLabel;
            OffColor = offColor;
            OffLabel = offLabel;
        }

        /// <summary>
        /// 开启时背景颜色
        /// </summary>
        public string OnColor { get; set; }

        /// <summary>
        /// 开启时按钮标签
        /// </summary>
        public string OnLabel { get; set; }

        /// <summary>
        /// 关闭时背景颜色
        /// </summary>
        public string OffColor { get; set; }

        /// <summary>
        /// 关闭时按钮标签
        /// </summary>
        public string OffLabel { get; set; }
    }
}
