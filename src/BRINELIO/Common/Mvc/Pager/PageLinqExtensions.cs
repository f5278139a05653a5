/*
 * Pages an IQueryable by skipping to and taking the requested slice, and counts the whole source
 * for the total.
 */
using System.Linq;

namespace BRINELIO.Common.Mvc.Pager
{
    public static class PageLinqExtensions
    {
        public static PagedList<T> ToPagedList<T>(this IQueryable<T> allItems, int pageIndex, int pageSize)
        {
            if (pageIndex < 1) pageIndex = 1;

            // Page 3 of size 10 skips 20 items.
            int startIndex = (pageIndex - 1) * pageSize;

            IQueryable<T> pageOfData = allItems.Skip(startIndex).Take(pageSize);
            int totalItemCount = allItems.Count();

            return new PagedList<T>(pageOfData, pageIndex, pageSize, totalItemCount);
        }
}
}
