/*
 * Renders an upload field as a hidden input that carries the already-uploaded paths, followed by a
 * file input. The For overloads turn a model expression into the field name and current value,
 * then pass them to the named UploadFile overload.
 */
using System;
using System.Linq.Expressions;
using BRINELIO.Common;

namespace System.Web.Mvc.Html
{
    public static partial class HtmlUploadFileExtensions
    {
        public static MvcHtmlString UploadFile(this System.Web.Mvc.HtmlHelper helper, string name, object value)
        {
            // Calls the three-argument UploadFile overload with null as the third argument.
            return helper.UploadFile(name, value, null);
        }

        public static MvcHtmlString UploadFileFor<TModel, TProperty>(this System.Web.Mvc.HtmlHelper<TModel> helper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression)
        {
            // Calls the two-argument UploadFileFor overload with null as the second argument.
            return helper.UploadFileFor(expression, null);
        }

        /// <summary>
        /// 上传控件：隐藏域保存已上传的路径（多个以“|”分隔，与 ShowImages 一致），文件框带上 htmlAttributes
        /// </summary>
        public static MvcHtmlString UploadFile(this System.Web.Mvc.HtmlHelper helper, string name, object value, object htmlAttributes)
        {
            // A string sequence is joined with "|", so {"a.png","b.png"} gives "a.png|b.png". A
            // plain string is not an IEnumerable<string>, so it is written as is, and null becomes
            // an empty value.
            var paths = value as System.Collections.Generic.IEnumerable<string>;
            var hidden = new TagBuilder("input");
            hidden.MergeAttribute("type", "hidden");
            hidden.GenerateId(name);
            hidden.MergeAttribute("name", name);
            hidden.MergeAttribute("value", paths != null ? string.Join("|", paths) : Convert.ToString(value));

            var file = new TagBuilder("input");
            if (htmlAttributes != null) file.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
            // Caller attributes are merged first, and this replacing merge then forces the type to
            // "file" even if the caller supplied another type.
            file.MergeAttribute("type", "file", true);
            return MvcHtmlString.Create(hidden.ToString(TagRenderMode.SelfClosing) + file.ToString(TagRenderMode.SelfClosing));
        }

        public static MvcHtmlString UploadFileFor<TModel, TProperty>(this System.Web.Mvc.HtmlHelper<TModel> helper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, object htmlAttributes)
        {
            // The template prefix is prepended, so inside nested editor templates the hidden field
            // posts back under the full property path.
            string name = helper.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(expression));
            object value = ModelMetadata.FromLambdaExpression(expression, helper.ViewData).Model;
            return helper.UploadFile(name, value, htmlAttributes);
        }
    }
}
