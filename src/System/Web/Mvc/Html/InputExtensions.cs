/*
 * Razor HTML helpers that render form controls as plain markup: a tree dropdown as a select, a
 * range slider and a spinner as text inputs, and a switch as a checkbox. Each public overload that
 * takes an object converts the anonymous attribute object to a dictionary, and each shorter
 * overload passes null, so every call ends in an IDictionary overload in the rendering region.
 * Those overloads build the tag through DropdownTreeTag or InputFor and copy the option values
 * into data-* attributes, formatted by ToText. No script is emitted; the markup only carries the
 * settings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using BRINELIO.Common;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// LigerUI组件扩展
    /// </summary>
    public static partial class InputExtensions
    {
        /// <summary>
        /// 使用LigerUI框架下拉树截取Input（使用model、for表达式）扩展方法
        /// </summary>
        /// <typeparam name="TModel">模型类型</typeparam>
        /// <typeparam name="TProperty">属性类型</typeparam>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">下拉树参数配置</param>
        /// <param name="htmlAttributes">普通HTML属性，如class、style、width、height等</param>
        public static MvcHtmlString DropdownTreeFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, DropdownTreeOptions options, object htmlAttributes)
        {
            // AnonymousObjectToHtmlAttributes turns underscores in property names into hyphens, so
            // new { data_x = 1 } arrives as data-x.
            return htmlHelper.DropdownTreeFor<TModel, TProperty>(expression, options, htmlAttributes != null ? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes) : null);
        }

        /// <summary>
        /// 使用LigerUI框架下拉树截取Input（使用model、for表达式）扩展方法
        /// </summary>
        /// <typeparam name="TModel">模型类型</typeparam>
        /// <typeparam name="TProperty">属性类型</typeparam>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">下拉树参数配置</param>
        public static MvcHtmlString DropdownTreeFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, DropdownTreeOptions options)
        {
            // The cast binds the call to the IDictionary overload instead of the object one, so no
            // attributes are added beyond those set by the helper.
            return htmlHelper.DropdownTreeFor<TModel, TProperty>(expression, options, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// 使用LigerUI框架下拉树截取Input（使用ViewData中的属性）扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="name">属性名称</param>
        /// <param name="options">下拉树参数配置</param>
        /// <param name="htmlAttributes">普通HTML属性，如class、style、width、height等</param>
        public static MvcHtmlString DropdownTree(this HtmlHelper htmlHelper, string name, DropdownTreeOptions options, object htmlAttributes)
        {
            // A null attribute object is passed on as null rather than converted.
            return htmlHelper.DropdownTree(name, options, htmlAttributes != null ? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes) : null);
        }

        /// <summary>
        /// 使用LigerUI框架下拉树截取Input（使用ViewData中的属性）扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="name">属性名称</param>
        /// <param name="options">下拉树参数配置</param>
        public static MvcHtmlString DropdownTree(this HtmlHelper htmlHelper, string name, DropdownTreeOptions options)
        {
            // Delegates with no extra attributes; the value shown still comes from
            // options.CurrentValue or ViewData.
            return htmlHelper.DropdownTree(name, options, (IDictionary<string, object>)null);
        }

        #region  RangeSlider
        /// <summary>
        /// 使用LigerUI框架范围滑动条截取Input（使用model、for表达式）扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">范围滑动条参数配置</param>
        public static MvcHtmlString RangeSliderFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, RangeSliderOptions options)
        {
            // Passes null attributes through to the rendering overload below.
            return htmlHelper.RangeSliderFor<TModel, TProperty>(expression, options, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// 使用LigerUI框架范围滑动条截取Input（使用model、for表达式）扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">范围滑动条参数配置</param>
        /// <param name="htmlAttributes">普通HTML属性，如class、style、width、height等</param>
        public static MvcHtmlString RangeSliderFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, RangeSliderOptions options, object htmlAttributes)
        {
            // Converts the anonymous attribute object the same way as the tree dropdown overloads
            // do.
            return htmlHelper.RangeSliderFor<TModel, TProperty>(expression, options, htmlAttributes != null ? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes) : null);
        }
        #endregion

        #region Spinner
        /// <summary>
        /// 使用LigerUI框架微调控扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">微调控参数配置</param>
        public static MvcHtmlString SpinnerFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, SpinnerOptions options)
        {
            // Passes null attributes through to the rendering overload below.
            return htmlHelper.SpinnerFor<TModel, TProperty>(expression, options, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// 使用LigerUI框架微调控扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">微调控参数配置</param>
        /// <param name="htmlAttributes">普通HTML属性，如class、style、width、height等</param>
        public static MvcHtmlString SpinnerFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, SpinnerOptions options, object htmlAttributes)
        {
            // Converts the anonymous attribute object before delegating.
            return htmlHelper.SpinnerFor<TModel, TProperty>(expression, options, htmlAttributes != null ? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes) : null);
        }
        #endregion

        #region Switch
        /// <summary>
        /// 使用LigerUI框架开关扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">开关参数配置</param>
        public static MvcHtmlString SwitchFor<TModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, bool>> expression, SwitchOptions options)
        {
            // The expression must yield a bool, so InputFor can render the checked state from it.
            return htmlHelper.SwitchFor<TModel>(expression, options, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// 使用LigerUI框架开关扩展方法
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="expression">for表达式</param>
        /// <param name="options">开关参数配置</param>
        /// <param name="htmlAttributes">普通HTML属性，如class、style、width、height等</param>
        public static MvcHtmlString SwitchFor<TModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, bool>> expression, SwitchOptions options, object htmlAttributes)
        {
            // Converts the anonymous attribute object before delegating.
            return htmlHelper.SwitchFor<TModel>(expression, options, htmlAttributes != null ? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes) : null);
        }
        #endregion

        #region 渲染
        /// <summary>
        /// 下拉树：CurrentValue 为 null 时取 ViewData 中该名称的值
        /// </summary>
        public static MvcHtmlString DropdownTree(this HtmlHelper htmlHelper, string name, DropdownTreeOptions options, IDictionary<string, object> htmlAttributes)
        {
            // An explicit CurrentValue wins over ViewData: with CurrentValue 5 and
            // ViewData["Region"] 7, data-current-value is "5". ViewData.Eval also resolves dotted
            // names against the model.
            return DropdownTreeTag(name, options, options.CurrentValue ?? htmlHelper.ViewData.Eval(name), htmlAttributes);
        }

        /// <summary>
        /// 下拉树（for表达式）：CurrentValue 为 null 时取模型的值，options 保持不变
        /// </summary>
        public static MvcHtmlString DropdownTreeFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, DropdownTreeOptions options, IDictionary<string, object> htmlAttributes)
        {
            // The model value is read only when CurrentValue is null; a null model object gives a
            // null value and no data-current-value attribute.
            object currentValue = options.CurrentValue ?? ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData).Model;
            // The field name includes the template prefix, so m => m.Region under prefix "Order"
            // is named "Order.Region".
            return DropdownTreeTag(htmlHelper.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(expression)), options, currentValue, htmlAttributes);
        }

        /// <summary>
        /// 下拉树：一个 select，数据源配置以 data-* 属性交给页面脚本，首个 option 为默认项
        /// </summary>
        private static MvcHtmlString DropdownTreeTag(string name, DropdownTreeOptions options, object currentValue, IDictionary<string, object> htmlAttributes)
        {
            var select = new TagBuilder("select");
            // Caller attributes go in first; the later MergeAttribute calls without the replace
            // flag leave them in place, so a caller-supplied data-url beats options.Url.
            select.MergeAttributes(htmlAttributes);
            // GenerateId sets an id only when none is present, replacing characters that are
            // invalid in an id, so "Items[0].Id" becomes "Items_0__Id".
            select.GenerateId(name);
            // The replace flag forces the field name over any name passed in htmlAttributes,
            // keeping model binding tied to the expression.
            select.MergeAttribute("name", name, true);
            select.MergeAttribute("data-url", options.Url);
            select.MergeAttribute("data-method", options.Method);
            select.MergeAttribute("data-value-field", options.ValueField);
            select.MergeAttribute("data-text-field", options.TextField);
            select.MergeAttribute("data-parent-field", options.ParentValueField);
            // TopValue goes through ToText, so a numeric top value is written in invariant form.
            select.MergeAttribute("data-top-value", ToText(options.TopValue));
            // The attribute is left out entirely when there is no current value, rather than
            // written empty.
            if (currentValue != null) select.MergeAttribute("data-current-value", ToText(currentValue));

            // Only this one placeholder option is rendered; the select carries no tree items of
            // its own.
            var option = new TagBuilder("option");
            option.MergeAttribute("value", ToText(options.DefaultValue));
            // A disabled placeholder cannot be chosen by the user in the browser.
            if (options.IsDefaultOption) option.MergeAttribute("disabled", "disabled");
            // SetInnerText HTML-encodes DefaultText, so markup in it is shown as text.
            option.SetInnerText(options.DefaultText);
            // Assigning InnerHtml replaces any content, leaving exactly one option.
            select.InnerHtml = option.ToString();
            return MvcHtmlString.Create(select.ToString());
        }

        /// <summary>
        /// 范围滑动条：文本框，配置以 data-* 属性交给页面脚本
        /// </summary>
        public static MvcHtmlString RangeSliderFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, RangeSliderOptions options, IDictionary<string, object> htmlAttributes)
        {
            // InputFor already sets type, id, name and the model value; the lines below only add
            // slider settings.
            TagBuilder input = InputFor(htmlHelper, expression, "text", htmlAttributes);
            input.MergeAttribute("data-type", options.Type);
            // Invariant formatting keeps 0.5 as "0.5" even under a culture that writes "0,5".
            input.MergeAttribute("data-min", ToText(options.Min));
            input.MergeAttribute("data-max", ToText(options.Max));
            input.MergeAttribute("data-from", ToText(options.Form));
            input.MergeAttribute("data-to", ToText(options.To));
            input.MergeAttribute("data-step", ToText(options.Step));
            // The list is joined with commas, e.g. Vaules {1, 2.5} gives "1,2.5"; invariant
            // formatting keeps decimal commas out of the list. A null or empty array adds no
            // attribute.
            if (options.Vaules != null && options.Vaules.Length > 0) input.MergeAttribute("data-values", string.Join(",", options.Vaules.Select(ToText)));
            // Whitespace-only units are treated as absent.
            if (!string.IsNullOrWhiteSpace(options.Unit)) input.MergeAttribute("data-unit", options.Unit);
            // SelfClosing renders the input as a single tag ending in "/>", since an input has no
            // content.
            return MvcHtmlString.Create(input.ToString(TagRenderMode.SelfClosing));
        }

        /// <summary>
        /// 微调数字框：文本框，配置以 data-* 属性交给页面脚本
        /// </summary>
        public static MvcHtmlString SpinnerFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, SpinnerOptions options, IDictionary<string, object> htmlAttributes)
        {
            // Same base input as the slider; only the data-* set differs.
            TagBuilder input = InputFor(htmlHelper, expression, "text", htmlAttributes);
            input.MergeAttribute("data-culture", options.Culture);
            input.MergeAttribute("data-number-format", options.NumberFormat);
            input.MergeAttribute("data-step", ToText(options.Step));
            // Min and Max are nullable: a null bound adds no attribute, while Step is always
            // written.
            if (options.Min.HasValue) input.MergeAttribute("data-min", ToText(options.Min.Value));
            if (options.Max.HasValue) input.MergeAttribute("data-max", ToText(options.Max.Value));
            // Whitespace-only units are treated as absent, as in the slider.
            if (!string.IsNullOrWhiteSpace(options.Unit)) input.MergeAttribute("data-unit", options.Unit);
            return MvcHtmlString.Create(input.ToString(TagRenderMode.SelfClosing));
        }

        /// <summary>
        /// 开关：复选框，模型为 true 时选中，颜色与标签以 data-* 属性交给页面脚本
        /// </summary>
        public static MvcHtmlString SwitchFor<TModel>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, bool>> expression, SwitchOptions options, IDictionary<string, object> htmlAttributes)
        {
            // The checkbox base input sets value "true" and the checked state from the bool model.
            TagBuilder input = InputFor(htmlHelper, expression, "checkbox", htmlAttributes);
            // Each color and label is written only when non-empty, so unset ones add no attribute.
            if (!string.IsNullOrEmpty(options.OnColor)) input.MergeAttribute("data-on-color", options.OnColor);
            if (!string.IsNullOrEmpty(options.OnLabel)) input.MergeAttribute("data-on-text", options.OnLabel);
            if (!string.IsNullOrEmpty(options.OffColor)) input.MergeAttribute("data-off-color", options.OffColor);
            if (!string.IsNullOrEmpty(options.OffLabel)) input.MergeAttribute("data-off-text", options.OffLabel);
            return MvcHtmlString.Create(input.ToString(TagRenderMode.SelfClosing));
        }

        /// <summary>
        /// 表达式对应的 input：name 与 id 取完整字段名，文本框的值取模型的值，复选框的值为 true、模型为 true 时选中
        /// </summary>
        private static TagBuilder InputFor<TModel, TProperty>(HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string type, IDictionary<string, object> htmlAttributes)
        {
            // The same prefixed field name feeds both name and id, as in the tree dropdown.
            string name = htmlHelper.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(expression));
            object model = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData).Model;
            var input = new TagBuilder("input");
            // Caller attributes are merged first, so the replace-flag calls below override type,
            // name and value from the caller, while GenerateId keeps a caller id.
            input.MergeAttributes(htmlAttributes);
            // Forcing the type stops htmlAttributes from turning a switch into a text box.
            input.MergeAttribute("type", type, true);
            input.GenerateId(name);
            input.MergeAttribute("name", name, true);
            if (type == "checkbox")
            {
                // The posted value is the fixed string "true"; an unchecked box is not submitted
                // at all by the browser.
                input.MergeAttribute("value", "true", true);
                // Only a boxed true matches; false or a null model leaves the box unchecked.
                if (true.Equals(model)) input.MergeAttribute("checked", "checked", true);
            }
            else
            {
                // A null model becomes an empty value through ToText.
                input.MergeAttribute("value", ToText(model), true);
            }
            // The tag is returned unrendered so each caller can add its data-* attributes before
            // ToString.
            return input;
        }

        /// <summary>
        /// Formats every attribute value with the invariant culture.
        /// </summary>
        private static string ToText(object value)
        {
            // A null value gives an empty string; 1234.5 gives "1234.5" with no grouping and a dot
            // decimal separator.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
