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
    }
}
