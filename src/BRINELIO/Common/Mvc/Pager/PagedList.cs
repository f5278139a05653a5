/*
 * Holds one page of items as a List<T>, plus the page number, page size and overall count that
 * IPagedList exposes. The constructor copies the items in and stores the numbers as given, without
 * checking them against each other.
 */
using System;
using System.Collections.Generic;

namespace BRINELIO.Common.Mvc.Pager
{
    /// <summary>
    /// 一页数据及其分页信息
    /// </summary>
    [Serializable]
    public class PagedList<T> : List<T>, IPagedList
    {
        public PagedList()
        {
        }

        public PagedList(IEnumerable<T> items, int pageIndex, int pageSize, int totalItemCount)
        {
            AddRange(items);
            CurrentPageIndex = pageIndex;
            PageSize = pageSize;
            TotalItemCount = totalItemCount;
        }

        public int CurrentPageIndex { get; set; }

        public int PageSize { get; set; }

        public int TotalItemCount { get; set; }
    }
}
