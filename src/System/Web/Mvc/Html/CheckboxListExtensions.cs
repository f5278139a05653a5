/*
 * Renders a group of HTML checkboxes from a list of select items, either for an explicit field
 * name or for a model property picked by a lambda. The lambda overload reads the current model
 * value and the field name from the expression and hands both to the main CheckboxList method.
 * That method builds one checkbox per item and checks it when the item's own flag is set or its
 * value is among the current values. Each checkbox is laid out vertically in a wrapping div or
 * inline in its label, and the remaining overload passes no current value at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace System.Web.Mvc.Html
{
    public static class CheckboxListExtensions
    {
        public static MvcHtmlString CheckboxListFor<TModel, TProperty>(
            this System.Web.Mvc.HtmlHelper<TModel> helper,
            System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression,
            IEnumerable<System.Web.Mvc.SelectListItem> selectList,
            System.Web.Mvc.LayoutDirection direction)
        {
            //TProperty值，即控件的值
            var value = ModelMetadata.FromLambdaExpression(expression, helper.ViewData).Model;
            // The name comes from the expression text, so m => m.Roles gives "Roles", which
            // becomes both the shared name attribute and the id prefix of every checkbox.
            string name = ExpressionHelper.GetExpressionText(expression);
            return CheckboxList(helper, name, value, selectList, direction);
        }

        public static MvcHtmlString CheckboxList(this System.Web.Mvc.HtmlHelper helper, string name, object value, IEnumerable<System.Web.Mvc.SelectListItem> selectList, System.Web.Mvc.LayoutDirection direction)
        {
            StringBuilder control = new StringBuilder();
            // A null or empty list yields an empty string rather than an error.
            if (selectList != null && selectList.Count() > 0)
            {
                //处理value数据，判断是字符串还是数组（数组元素取其字符串形式）
                string[] itemValues = value != null ? ((value is System.Collections.IEnumerable && !(value is string)) ? ((System.Collections.IEnumerable)value).Cast<object>().Select(v => Convert.ToString(v)).ToArray() : value.ToString().Split(',')) : new string[] { };
                //checbox
                TagBuilder ckb = null;
                //label
                TagBuilder label = null;
                //div
                TagBuilder div = null;
                // The index numbers the items from 0 so ids stay unique within the group: name
                // "Roles" gives "Roles_0", "Roles_1" and so on.
                int index = 0;
                // A string value such as "1,3" is split on commas, while any other collection
                // contributes each element's string form. Either way, items whose Value is exactly
                // "1" or "3" start checked, since matching is by plain string equality.
                foreach (SelectListItem item in selectList)
                {
                    //label
                    label = new TagBuilder("label");
                    //checkbox
                    ckb = new TagBuilder("input");
                    ckb.MergeAttribute("type", "checkbox", true);
                    ckb.MergeAttribute("id", string.Format("{0}_{1}", name, index), true);
                    ckb.MergeAttribute("name", name, true);
                    ckb.MergeAttribute("value", item.Value, true);
                    // Checked when the item is selected or its value is among the current values.
                    if (item.Selected || itemValues.Contains(item.Value))
                        ckb.MergeAttribute("checked", "checked");

                    // The checkbox sits inside its label so clicking the text toggles it; the item
                    // text is HTML-encoded, while the input markup is inserted as built.
                    label.InnerHtml = string.Format("{0} {1}", ckb.ToString(TagRenderMode.SelfClosing), HttpUtility.HtmlEncode(item.Text));
                    if (direction == System.Web.Mvc.LayoutDirection.Vertical)
                    {
                        div = new TagBuilder("div");
                        div.AddCssClass("checkbox");
                        div.InnerHtml = label.ToString();
                        control.Append(div.ToString());
                    }
                    else
                    {
                        label.AddCssClass("checkbox-inline");
                        control.Append(label.ToString());
                    }
                    index++;
                }
            }
            return MvcHtmlString.Create(control.ToString());
        }


        /// <summary>
        /// With no current value, only each item's Selected flag decides which boxes start checked.
        /// </summary>
        public static MvcHtmlString CheckboxList(this System.Web.Mvc.HtmlHelper helper, string name, IEnumerable<SelectListItem> selectList, LayoutDirection direction)
        {
            return helper.CheckboxList(name, null, selectList, direction);
        }
    }
}
