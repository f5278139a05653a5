/*
 * Wraps an already-fetched set of items and caller-supplied paging figures into a PagedList or
 * PagedData, and turns a PagedData back into a PagedList. Each path raises a page index below 1 to
 * 1 before constructing.
 */
using System.Collections.Generic;

namespace BRINELIO.Common.Mvc.Pager
{
    /// <summary>
    /// IEnumerable转换为PagedList的扩展方法
    /// </summary>
    public static class IEnumerableExtensions
    {
        public static PagedList<T> ToPagedList<T>(this IEnumerable<T> allItems,
             int pageIndex,
             int pageSize,
             int totalItemCount)
        {
            if (pageIndex < 1) pageIndex = 1;

            return new PagedList<T>(allItems, pageIndex, pageSize, totalItemCount);
        }

        public static PagedData<T> ToPagedData<T>(this IEnumerable<T> allItems,
            int pageIndex,
            int pageSize,
            int totalItemCount)
        {
            if (pageIndex < 1) pageIndex = 1;

            return new PagedData<T>(allItems, pageIndex, pageSize, totalItemCount);
        }

        public static PagedList<T> ToPagedList<T>(this PagedData<T> helper)
        {
            // Copies the index into a local rather than changing helper, so the source PagedData
            // keeps its stored value.
            int currentPage = helper.CurrentPageIndex;
            if (helper.CurrentPageIndex < 1) currentPage = 1;

            return new PagedList<T>(helper.Items, currentPage,
                        helper.PageSize, helper.TotalItemCount);
        }
    }
}
