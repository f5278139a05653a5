/*
 * Small view helpers that turn raw values into HTML fragments: a pipe-separated image list into
 * img tags, a decimal rate into a discount label, and a link into a button-styled anchor that can
 * be shown disabled.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 基础扩展
    /// </summary>
    public static class HtmlExtensions
    {
        /// <summary>
        /// 根据RawContent原始格式显示图片
        /// </summary>
        public static MvcHtmlString ShowImages(this System.Web.Mvc.HtmlHelper htmlHelper, string images)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(images))
            {
                // A list like "a.png||b.png" gives two images: blank pieces are skipped, and each
                // path is attribute-encoded.
                string[] items = images.Split('|');
                foreach (string item in items)
                {
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        sb.AppendFormat("<img src=\"{0}\" />", HttpUtility.HtmlAttributeEncode(item));
                    }
                }
            }
            return MvcHtmlString.Create(sb.ToString());
        }

        /// <summary>
        /// 展示折扣，如果无折扣显示‘无折扣’
        /// </summary>
        public static MvcHtmlString ShowDiscount(this HtmlHelper htmlHelper, decimal discount)
        {
            // The rate is a fraction of full price: 1 or more means no discount, while 0.85 is
            // shown as 8.5 followed by the discount suffix, rounded to one decimal place.
            if (discount >= 1)
                return System.Web.Mvc.MvcHtmlString.Create("无折扣");
            else
                return MvcHtmlString.Create(string.Format("{0:f1}折", discount * 10));
        }

        /// <summary>
        /// 通过标签实现的按钮
        /// </summary>
        public static MvcHtmlString AnchorButton(this HtmlHelper htmlHelper, string linkText, string linkUrk, string btnStyleName, string iconName, bool enable, object htmlAttribute)
        {
            var tag = new TagBuilder("a");
            tag.MergeAttribute("href", enable ? linkUrk : "javascript:;", true);
            tag.MergeAttribute("title", linkText, true);
            tag.AddCssClass(string.Format("btn {0}", enable ? btnStyleName : "btn-white disabled"));
            if (!enable)
                tag.MergeAttribute("disabled", "disabled");
            tag.InnerHtml = string.Format("<i class=\"fa {0}\"></i> {1}", iconName, linkText);
            // These attributes are merged last with replacement, so a class or href given here
            // overwrites the button classes or link built above.
            if (htmlAttribute != null)
                tag.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttribute), true);
            return MvcHtmlString.Create(tag.ToString());
        }
    }
}
