using System.ComponentModel;

namespace System.Web.Mvc
{
    /// <summary>
    /// 布局方向
    /// </summary>
    public enum LayoutDirection
    {
        /// <summary>
        /// 垂直方向
        /// </summary>
        [Description("垂直方向")]
        Vertical = 0,

        /// <summary>
        /// 水平方向
        /// </summary>
        [Description("水平方向")]
        Horizontal = 1
    }

    /// <summary>
    /// 页面索引框体类型
    /// </summary>
    public enum PageIndexBoxType
    {
        /// <summary>
        /// 文本框
        /// </summary>
        TextBox = 0,

        /// <summary>
        /// 下拉菜单
        /// </summary>
        DropDownList
    }
}
