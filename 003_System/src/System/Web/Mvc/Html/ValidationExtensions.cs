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
            // Passes 0 as the third argument of the overload that does the work.
            return ValidationFor(htmlHelper, expression, 0);
        }
    }
}
