/*
 * Holds one page of items with its paging numbers and renders a page bar whose links call a named
 * JavaScript function with the target page number. The constructor copies the items into the list
 * itself and derives the page count and a window of up to seven page links around the current
 * page; BuildHtml then reads these values to produce the markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRINELIO.Common.Mvc.Pager
{
    /// <summary>
    /// mvcpager分页类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PagerJsFunction<T> : List<T>
    {
        /// <summary>
        /// 当前页索引
        /// </summary>
        public int PageIndex { get; private set; }
        /// <summary>
        /// 页面条目数
        /// </summary>
        public int PageSize { get; private set; }
        /// <summary>
        /// 当前页条目数
        /// </summary>
        public int ItemCount { get; private set; }
        /// <summary>
        /// 记录总数
        /// </summary>
        public int RecordCount { get; private set; }
        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount { get; private set; }

        /// <summary>
        /// 是否可以显示上一页
        /// </summary>
        private bool CanPrevious { get { return PageIndex != 1; } }
        /// <summary>
        /// 是否可以显示下一页
        /// </summary>
        private bool CanNext { get { return PageIndex < PageCount; } }
        /// <summary>
        /// 显示分页首页
        /// </summary>
        private int FirstPageIndex { get; set; }
        /// <summary>
        /// 显示分页尾页
        /// </summary>
        private int LastPageIndex { get; set; }

        /// <summary>
        /// Name of the page-change JavaScript function, written into each link's onclick as
        /// name(page).
        /// </summary>
        private string PageChangedJavascriptionFunctionName { get; set; }
        /// <summary>
        /// 显示记录数
        /// </summary>
        private bool ShowCount { get; set; }

       
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentPageItems"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <param name="pageChangedJavascriptionFunctionName"></param>
        /// <param name="showCount"></param>
        public PagerJsFunction(IEnumerable<T> currentPageItems, int pageIndex, int pageSize, int recordCount, string pageChangedJavascriptionFunctionName, bool showCount = false)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            RecordCount = recordCount;
            PageChangedJavascriptionFunctionName = pageChangedJavascriptionFunctionName;

            // Reuses the sequence when it is already a list, so it is enumerated once for both the
            // count and the copy.
            var list = currentPageItems as IList<T> ?? currentPageItems.ToList();
            ItemCount = list.Count();
            // Rounds up so a partial last page counts: 25 records at 10 per page give 3 pages.
            PageCount = (int)Math.Ceiling((double)recordCount / PageSize);
            ShowCount = showCount;
            // The window starts three pages before the current one once past page 4 and spans
            // seven pages, cut at the last page: page 10 of 12 shows 7 to 12, page 3 of 20 shows 1
            // to 7.
            FirstPageIndex = (PageIndex <= 4) ? 1 : (PageIndex - 3);
            LastPageIndex = ((FirstPageIndex + 7 - 1) >= PageCount) ? PageCount : (FirstPageIndex + 7 - 1);

            AddRange(list);
        }

        /// <summary>
        /// 构建HTML
        /// </summary>
        /// <returns></returns>
        public string BuildHtml()
        {
            // No records means no page bar at all, not an empty one.
            if (PageCount < 1)
                return string.Empty;

            var sb = new StringBuilder();

            sb.AppendLine("<div class=\"pagebar\">");
            // Exposes the current page in a hidden input with a fixed id.
            sb.AppendLine(string.Format("<input type=\"hidden\" id=\"mvc_pager_pageindex\" value=\"{0}\" >", PageIndex));
            
            // On page 1 the first and previous links are rendered without handlers.
            if (CanPrevious)
            {
                sb.AppendLine(string.Format("<a data-pageindex=\"{0}\" href=\"#\" onclick=\"{1}({0});\">首页</a>", 1, PageChangedJavascriptionFunctionName));
                sb.AppendLine(string.Format("<a data-pageindex=\"{0}\" href=\"#\" onclick=\"{1}({0});\">&lt;</a>", PageIndex - 1, PageChangedJavascriptionFunctionName));
            }
            else
            {
                sb.AppendLine("<a disabled=\"disabled\">首页</a>");
                sb.AppendLine("<a disabled=\"disabled\">&lt;</a>");
            }
            for (int i = FirstPageIndex; i <= LastPageIndex; i++)
            {
                // The current page is shown without a link.
                if (i == PageIndex)
                {
                    sb.AppendLine(string.Format("<a class=\"cur\">{0}</a>",i));
                }
                else
                {
                    sb.AppendLine(string.Format("<a data-pageindex=\"{0}\" href=\"#\" onclick=\"{2}({0});\" >{1}</a>", i,i, PageChangedJavascriptionFunctionName));
                }
            }
            // Next and last links need the current page below PageCount.
            if (CanNext)
            {

                sb.AppendLine(string.Format("<a data-pageindex=\"{0}\" href=\"#\" onclick=\"{1}({0});\" >&gt;</a>", PageIndex + 1, PageChangedJavascriptionFunctionName));
                sb.AppendLine(string.Format("<a data-pageindex=\"{0}\" href=\"#\" onclick=\"{1}({0});\" >尾页</a>", PageCount, PageChangedJavascriptionFunctionName));
            }
            else
            {
                sb.AppendLine("<a disabled=\"disabled\">&gt;</a>");
                sb.AppendLine("<a disabled=\"disabled\">尾页</a>");
            }
            // The total record count is appended only when showCount was passed as true.
            if (ShowCount)
                sb.AppendLine(string.Format("<a disabled=\"disabled\">共{0}条记录</a>", RecordCount));
            sb.AppendLine("</div>");


            return sb.ToString();
        }

    } 
}
