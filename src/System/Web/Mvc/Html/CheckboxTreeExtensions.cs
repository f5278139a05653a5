/*
 * Renders a nested list of checkboxes from a tree of nodes, wrapped in a div carrying the
 * checkbox-tree class. Every overload funnels into the first one, which normalises the HTML
 * attributes and asks the private recursive builder for the markup. String-valued overloads first
 * turn a comma list into an array of TValue, and object-valued attribute overloads convert an
 * anonymous object into a dictionary. The builder emits one ul per level and one li per node
 * holding the checkbox, its label and the child list, checking each box whose node value is among
 * the selected values.
 */
using BRINELIO.Common;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace System.Web.Mvc.Html
{
    public static class CheckboxTreeExtensions
    {
        public static MvcHtmlString CheckboxTree<TValue, TText>(this HtmlHelper htmlHelper, string name, TValue[] values, IEnumerable<Tree<TValue, TText>> trees, IDictionary<string, object> htmlAttributes)
        {
            var div = new TagBuilder("div");
            if (htmlAttributes == null) htmlAttributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // An existing class is kept after the tree class, so class "wide" becomes
            // "checkbox-tree wide"; this writes into the dictionary the caller passed in.
            if (htmlAttributes.ContainsKey("class")) htmlAttributes["class"] = ("checkbox-tree " + htmlAttributes["class"]).Trim();
            else htmlAttributes["class"] = "checkbox-tree";
            div.MergeAttributes(htmlAttributes);
            // With no trees, checkboxTree returns null and the div stays empty.
            var ul = checkboxTree(name, values, trees);
            div.InnerHtml = ul == null ? string.Empty : ul.ToString();
            return MvcHtmlString.Create(div.ToString());
        }

        public static MvcHtmlString CheckboxTree<TValue, TText>(this HtmlHelper htmlHelper, string name, TValue[] values, IEnumerable<Tree<TValue, TText>> trees, object htmlAttributes)
        {
            return htmlHelper.CheckboxTree(name, values, trees, htmlAttributes == null ? null : HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static MvcHtmlString CheckboxTree<TValue, TText>(this HtmlHelper htmlHelper, string name, TValue[] values, IEnumerable<Tree<TValue, TText>> trees)
        {
            return htmlHelper.CheckboxTree(name, values, trees, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
        }

        public static MvcHtmlString CheckboxTree<TValue, TText>(this HtmlHelper htmlHelper, string name, string values, IEnumerable<Tree<TValue, TText>> trees, IDictionary<string, object> htmlAttributes)
        {
            // Values are split on both the ASCII comma and the full-width comma, with empty pieces
            // dropped, then converted with Convert.ChangeType. With TValue int, "1,2，3" gives [1,
            // 2, 3], and a piece that cannot convert throws. A blank string becomes null, so
            // nothing is checked.
            return htmlHelper.CheckboxTree(name, string.IsNullOrWhiteSpace(values) ? null : values.Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries).Select(m => (TValue)Convert.ChangeType(m, typeof(TValue))).ToArray(), trees, htmlAttributes);
        }

        public static MvcHtmlString CheckboxTree<TValue, TText>(this HtmlHelper htmlHelper, string name, string values, IEnumerable<Tree<TValue, TText>> trees, object htmlAttributes)
        {
            return htmlHelper.CheckboxTree(name, values, trees, htmlAttributes == null ? null : HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static MvcHtmlString CheckboxTree<TValue, TText>(this HtmlHelper htmlHelper, string name, string values, IEnumerable<Tree<TValue, TText>> trees)
        {
            return htmlHelper.CheckboxTree(name, values, trees, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 构造checkboxTree
        /// </summary>
        private static TagBuilder checkboxTree<TValue, TText>(string name, TValue[] values, IEnumerable<Tree<TValue, TText>> trees)
        {
            // Returning null for a null or empty level lets leaf nodes omit an empty nested ul,
            // and the caller then leaves the div empty.
            if (trees != null && trees.Count() > 0)
            {
                var ul = new TagBuilder("ul");
                TagBuilder li = null;
                TagBuilder ckb = null;
                TagBuilder label = null;
                TagBuilder newUL = null;
                var sb = new StringBuilder();
                foreach (var tree in trees)
                {
                    li = new TagBuilder("li");
                    ckb = new TagBuilder("input");
                    //这里就可以使用前后端接收参数统一命名，不用再转成Camel格式
                    ckb.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(new { name = name, value = tree.Value, type = "checkbox" }));
                    // Every checkbox in the tree shares the same name, so a form post sends each
                    // checked value under that one name; matching against the selected values uses
                    // TValue's default equality.
                    if (values != null && values.Length > 0 && values.Contains(tree.Value))
                        ckb.MergeAttribute("checked", "checked");
                    label = new TagBuilder("label");
                    //设置成SetInnerText指令，防止内部有<>被过滤了
                    label.SetInnerText(tree.Text.ToString());

                    newUL = checkboxTree(name, values, tree.Childrens);

                    li.InnerHtml = ckb.ToString(TagRenderMode.SelfClosing) + label.ToString() + (newUL == null ? string.Empty : newUL.ToString());
                    sb.Append(li.ToString());
                }
                ul.InnerHtml = sb.ToString();
                return ul;
            }
            return null;
        }
    }
}
