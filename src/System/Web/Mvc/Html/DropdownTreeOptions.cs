/*
 * Holds the settings for a tree-shaped dropdown: a placeholder option's value and text, the field
 * names that give each row its value, text and parent link, the URL and HTTP method used to load
 * rows, and the current and top-level values. Every constructor chains down to the eight-argument
 * one. The shortest forms supply placeholder value 0, the built-in placeholder text, "Id", "Name"
 * and "ParentId". The other forms fill any omitted parent field with "ParentId", method with "GET"
 * and IsDefaultOption with false. All properties stay settable after construction.
 */
using System.Linq.Expressions;
using System.Web.Mvc;
using BRINELIO.Common;

namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 树形下拉框配置项
    /// </summary>
    public class DropdownTreeOptions
    {
        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        public DropdownTreeOptions() : this(string.Empty)
        { }

        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        /// <param name="url">加载数据源的Url</param>
        public DropdownTreeOptions(string url) : this(url, false)
        { }

        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        /// <param name="url">加载数据源的Url</param>
        /// <param name="isDefaultOption">默认声明的Option是否加disabled，默认为false，加disabled是为了解决菜单模块选择上级必须禁止选择当前菜单</param>
        public DropdownTreeOptions(string url, bool isDefaultOption) : this(0, "-=请选择=-", "Id", "Name", "ParentId", url, isDefaultOption)
        { }

        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        public DropdownTreeOptions(object defaultValue, string defaultText, string valueField, string textField, string url) : this(defaultValue, defaultText, valueField, textField, "ParentId", url, "GET", false)
        { }

        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        public DropdownTreeOptions(object defaultValue, string defaultText, string valueField, string parentValueField, string textField, string url) : this(defaultValue, defaultText, valueField, textField, parentValueField, url, "GET", false)
        { }

        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        /// <param name="isDefaultOption">默认声明的Option是否加disabled，默认为false，加disabled是为了解决菜单模块选择上级必须禁止选择当前菜单</param>
        public DropdownTreeOptions(object defaultValue, string defaultText, string valueField, string textField, string url, bool isDefaultOption) : this(defaultValue, defaultText, valueField, textField, "ParentId", url, "GET", isDefaultOption)
        { }

        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        /// <param name="isDefaultOption">默认声明的Option是否加disabled，默认为false，加disabled是为了解决菜单模块选择上级必须禁止选择当前菜单</param>
        public DropdownTreeOptions(object defaultValue, string defaultText, string valueField, string textField, string parentValueField, string url, bool isDefaultOption) : this(defaultValue, defaultText, valueField, textField, parentValueField, url, "GET", isDefaultOption)
        { }

        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        public DropdownTreeOptions(object defaultValue, string defaultText, string valueField, string textField, string parentValueField, string url, string method) : this(defaultValue, defaultText, valueField, textField, parentValueField, url, method, false)
        { }


        /// <summary>
        /// 初始化DropdownTreeOptions
        /// </summary>
        /// <param name="isDefaultOption">默认声明的Option是否加disabled，默认为false，加disabled是为了解决菜单模块选择上级必须禁止选择当前菜单</param>
        public DropdownTreeOptions(object defaultValue, string defaultText, string valueField, string textField, string parentValueField, string url, string method, bool isDefaultOption)
        {
            // The six-argument constructor that takes parentValueField fourth reorders its
            // arguments before reaching here, so callers must follow each overload's own parameter
            // order rather than assume one layout.
            DefaultValue = defaultValue;
            DefaultText = defaultText;
            ParentValueField = parentValueField;
            ValueField = valueField;
            TextField = textField;
            // An empty Url from the parameterless constructor is stored as it is; nothing here
            // checks it.
            Url = url;
            Method = method;
            IsDefaultOption = isDefaultOption;
            // CurrentValue and TopValue are not constructor parameters: every instance starts with
            // no current value and a top value of boxed int 0. Callers whose top-level parent uses
            // another value or type must set TopValue afterwards.
            CurrentValue = null;
            TopValue = 0;
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public object DefaultValue { get; set; }
        /// <summary>
        /// 默认值对应的Text
        /// </summary>
        public string DefaultText { get; set; }
        /// <summary>
        /// 父级编码对应的字段名
        /// </summary>
        public string ParentValueField { get; set; }
        /// <summary>
        /// 值字段 
        /// </summary>
        public string ValueField { get; set; }
        /// <summary>
        /// 文本字段，list的text映射的字段
        /// </summary>
        public string TextField { get; set; }
        /// <summary>
        /// 数据源路径
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 加载数据方法
        /// </summary>
        public string Method { get; set; }
        /// <summary>
        /// 默认声明的Option是否加disabled，默认为false，加disabled是为了解决菜单模块选择上级必须禁止选择当前菜单
        /// </summary>
        public bool IsDefaultOption { get; set; }
        /// <summary>
        /// 当前值，用于编辑时赋值
        /// </summary>
        public object CurrentValue { get; set; }
        /// <summary>
        /// 顶级节点的值
        /// </summary>
        public object TopValue { get; set; }
    }
}
