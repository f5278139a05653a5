using System.Collections.Generic;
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
            // The conditional has a dictionary type, so this call binds to the dictionary overload
            // rather than back to this method. A null argument stays null instead of becoming an
            // empty dictionary. AnonymousObjectToHtmlAttributes turns underscores in property
            // names into hyphens, so data_x is rendered as data-x.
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
            // The cast names the dictionary overload so that this call cannot bind to the object
            // overload. With no extra attributes, null is passed on rather than an empty
            // dictionary.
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
            // The anonymous object is turned into a dictionary before the call. Passing it as
            // object would bind to this same method and recurse without end. Null is forwarded as
            // null.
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
            // The cast to the dictionary type chooses the overload that does the rendering. Null
            // means no extra HTML attributes.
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
            // The cast makes the call reach the dictionary overload of RangeSliderFor rather than
            // the object overload.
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
            // Converting to a dictionary first keeps this call from binding to itself. Underscores
            // in attribute names become hyphens.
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
            // The cast makes the call reach the dictionary overload of SpinnerFor. Null means no
            // extra attributes.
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
            // Converting to a dictionary first keeps this call from binding to itself. A null
            // argument is passed on unchanged.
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
            // The expression must select a bool property, so the switch is only bound to boolean
            // values. The cast picks the dictionary overload.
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
            // Converting to a dictionary first keeps this call from binding to itself. The
            // expression type stays bool, as in the other SwitchFor overload.
            return htmlHelper.SwitchFor<TModel>(expression, options, htmlAttributes != null ? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes) : null);
        }
        #endregion


    }
}
