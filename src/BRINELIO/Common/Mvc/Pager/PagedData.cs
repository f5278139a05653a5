/*
 * Serializable holder of one page's items and its paging figures. Its Items list is filled either
 * from a PagedList or from a sequence given with an explicit index, size and total.
 */
using System;
using System.Collections.Generic;

namespace BRINELIO.Common.Mvc.Pager
{
    [Serializable]
    public class PagedData<T> : IPagedList, BRINELIO.Common.IPagedList
    {
        #region [construct]
        public PagedData() : this(new PagedList<T>()) { }
        public PagedData(PagedList<T> items)
        {
            // Items refers to the PagedList object itself rather than a copy, so PagedList<T> must
            // be assignable to List<T>.
            Items = items;
            CurrentPageIndex = items.CurrentPageIndex;
            PageSize = items.PageSize;
            TotalItemCount = items.TotalItemCount;
        }

        public PagedData(IEnumerable<T> items, int pageIndex, int pageSize, int totalItemCount)
        {
            // Items is still null on entry, so a null items leaves it null and the AddRange call
            // that follows throws NullReferenceException.
            if (Items == null && items != null) Items = new List<T>();
            Items.AddRange(items);
            TotalItemCount = totalItemCount;
            CurrentPageIndex = pageIndex;
            PageSize = pageSize;
        }
        #endregion

        #region [prop]
        public List<T> Items { get; set; }

        public int CurrentPageIndex { get; set; }

        public int PageSize { get; set; }

        public int TotalItemCount { get; set; }
        #endregion
    }
}
