/*
 * Turns an enum value into select-list items, one for each member of its type, marking the item
 * equal to the given value as selected. Each item's text comes from ToDescription, which reads the
 * member's DescriptionAttribute and falls back to the member name. Each item's value is the member
 * name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRINELIO.Common;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 单选按钮扩展类
    /// </summary>
    public static class RadioButtonListExtensions
    {
        /// <summary>
        /// 将Enum转换为SelectListItem类型的列表
        /// </summary>
        /// <param name="enumValue">Enum参数</param>
        public static IEnumerable<SelectListItem> ToSelectList(this Enum enumValue)
        {
            return Enum.GetValues(enumValue.GetType()) .Cast<Enum>() .Select(e => new SelectListItem
                   {
                       Selected = e.Equals(enumValue), 
                       Text = e.ToDescription(), 
                       Value = e.ToString()
                   });
        }

        /// <summary>
        /// 根据Enum获取其描述
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            var attributes = (DescriptionAttribute[]) value.GetType().GetField(value.ToString()).GetCustomAttributes(
                                                          typeof (DescriptionAttribute), false);
            // For example, LayoutDirection.Vertical yields its Description text "垂直方向", while a
            // member without the attribute yields its own name.
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
    }
}
