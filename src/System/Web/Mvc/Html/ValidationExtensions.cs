/*
 * Renders the validation message for a model property. It can wrap the message in a div with a
 * col-sm-offset class, so the message lines up under an input placed in an offset grid column.
 */
using System.Linq.Expressions;
using BRINELIO.Common;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 验证扩展类
    /// </summary>
    public static partial class ValidationExtensions
    {
        public static MvcHtmlString ValidationFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression)
        {
            // An offset of 0 returns the plain message without a wrapper.
            return ValidationFor(htmlHelper, expression, 0);
        }

        /// <summary>
        /// 字段的验证消息；offset 大于 0 时包在 class 为 col-sm-offset-{offset} 的 div 中
        /// </summary>
        public static MvcHtmlString ValidationFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression, int offset)
        {
            MvcHtmlString message = htmlHelper.ValidationMessageFor(expression);
            // A zero or negative offset returns the helper's message unchanged.
            if (offset <= 0) return message;
            var div = new TagBuilder("div");
            div.AddCssClass(string.Format("col-sm-offset-{0}", offset));
            // For offset 3, the output is a div with class col-sm-offset-3 holding the message
            // markup. A null message leaves the div empty.
            div.InnerHtml = message == null ? string.Empty : message.ToHtmlString();
            return MvcHtmlString.Create(div.ToString());
        }
    }
}
