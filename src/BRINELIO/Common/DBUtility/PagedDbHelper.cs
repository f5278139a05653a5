/*
 * Builds one SQL Server batch for a paged read: the first result set is the filtered row count,
 * the second the requested page. Pages in the front half use OFFSET/FETCH in the given order.
 * Pages in the back half read from the end with the reversed sort from GetReverseOrderBySort,
 * select the keys in a CTE, then reselect the full rows by key in the original order. The filter,
 * sort and field list are spliced into the text as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// 分页辅助类
    /// </summary>
    public static class PagedDbHelper
    {
        /// <summary>
        ///  获取分页查询SQL(先返回总数,再返回当前页数据)
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="keyField"></param>
        /// <param name="fldNames"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static string GetSqlStringByPaged(string tableName, string keyField, string fldNames, Int32 pageIndex, Int32 pageSize, string filter, string sort)
        {
            var sb = new StringBuilder();
            // Brackets are stripped so the names can be wrapped the same way below; "[Id]" becomes
            // "Id".
            keyField = keyField.TrimStart('[').TrimEnd(']').Trim();
            tableName = tableName.TrimStart('[').TrimEnd(']').Trim();
            if (string.IsNullOrWhiteSpace(sort))
                sort = string.Format("[{0}] DESC", keyField);
            string reverseOrderBySort = GetReverseOrderBySort(sort);
            // pageIndex is 1-based: page 3 at size 20 skips 40 rows, page 1 skips none.
            var skipSize = pageSize * (pageIndex - 1);

            sb.Append("DECLARE @TotalCount INT; SET @TotalCount=0; ");
            sb.AppendFormat("SELECT @TotalCount=COUNT([{1}]) FROM [{0}] ", tableName, keyField);
            if (!string.IsNullOrWhiteSpace(filter))
                sb.AppendFormat("WHERE {0}", filter);
            sb.Append(";");
            sb.Append(" SELECT @TotalCount AS [TotalCount];");

            // For example, 95 rows at size 20 give @TotalPage 5 and @HalfTotalPage 3.
            sb.AppendFormat(" DECLARE @TotalPage INT,@HalfTotalPage INT,@EndPageSize INT,@StartSize INT; SET @TotalPage = CEILING(CAST(@TotalCount AS decimal)/{0});SET @HalfTotalPage=CEILING(CAST(@TotalPage AS decimal)/2); SET @StartSize=0;", pageSize);

            // Pages up to the half count read forward; in the example, pages 1 to 3 take this
            // branch.
            sb.AppendFormat("IF @HalfTotalPage>={0} BEGIN ", pageIndex);
            sb.Append(" SELECT ");
            sb.Append(fldNames);
            sb.AppendFormat(" FROM [{0}] ", tableName);
            if (!string.IsNullOrWhiteSpace(filter))
                sb.AppendFormat(" WHERE {0} ", filter);
            if (!string.IsNullOrWhiteSpace(sort))
                sb.AppendFormat(" ORDER BY {0} ", sort);
            sb.AppendFormat(" OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY;", skipSize, pageSize);
            // The last page holds the rows left after the full pages, 95-4*20=15, taken as the top
            // rows of the reversed order.
            sb.AppendFormat(" END ELSE IF @TotalPage={0}  BEGIN ", pageIndex);
            sb.AppendFormat(" SET @EndPageSize=@TotalCount-((@TotalPage-1)*{0});", pageSize);
            // WITH must start a statement, so the preceding one is ended with a semicolon.
            sb.AppendFormat(";WITH CTE AS (SELECT TOP(@EndPageSize) [{0}] FROM [{1}]", keyField, tableName);
            if (!string.IsNullOrWhiteSpace(filter))
                sb.AppendFormat(" WHERE {0} ", filter);
            if (!string.IsNullOrWhiteSpace(reverseOrderBySort))
                sb.AppendFormat(" ORDER BY {0} ", reverseOrderBySort);
            sb.AppendFormat(") SELECT {0} FROM {1} WHERE [{2}] IN (SELECT [{2}] FROM CTE)", fldNames, tableName, keyField);
            if (!string.IsNullOrWhiteSpace(sort))
                sb.AppendFormat(" ORDER BY {0} ", sort);
            sb.Append(";");
            sb.Append("END ELSE BEGIN ");

            // Other back-half pages skip from the end: for page 4 of 5 with 15 rows on the last
            // page, @StartSize=15+(5-4-1)*20=15, so the reversed order skips the last page and
            // fetches the next 20. With no rows, @StartSize stays 0.
            sb.AppendFormat("IF @TotalCount>0 BEGIN SET @EndPageSize=@TotalCount-((@TotalPage-1)*{0});SET @StartSize=@EndPageSize+(@TotalPage-{1}-1)*{0} END;", pageSize, pageIndex);
            sb.AppendFormat("WITH CTE AS (SELECT [{0}]", keyField);
            sb.AppendFormat(" FROM [{0}] ", tableName);
            if (!string.IsNullOrWhiteSpace(filter))
                sb.AppendFormat(" WHERE {0} ", filter);
            if (!string.IsNullOrWhiteSpace(reverseOrderBySort))
                sb.AppendFormat(" ORDER BY {0} ", reverseOrderBySort);
            // OFFSET depends on the ORDER BY added just above, which the default sort keeps
            // present.
            sb.AppendFormat(" OFFSET @StartSize ROWS FETCH NEXT {1} ROWS ONLY", pageIndex, pageSize);
            sb.AppendFormat(") SELECT {0} FROM {1} WHERE [{2}] IN (SELECT [{2}] FROM CTE)", fldNames, tableName, keyField);
            if (!string.IsNullOrWhiteSpace(sort))
                sb.AppendFormat(" ORDER BY {0} ", sort);
            sb.Append(";");
            sb.Append(" END;");
            return sb.ToString();
        }

        /// <summary>
        /// 获取反向排序条件
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        static string GetReverseOrderBySort(this string sort)
        {
            // Splits the sort on commas and each item on ASCII or full-width spaces, then flips
            // each field's direction; "Name, Id DESC" becomes "Name DESC,Id ASC".
            if (string.IsNullOrWhiteSpace(sort)) return string.Empty;
            IDictionary<string, string> sortDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var fieldName = string.Empty;
            var defaultSortType = "ASC";
            foreach (var orderByItem in sort.Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrWhiteSpace(orderByItem)) continue;
                var orderByTextSplit = orderByItem.Trim().Split(new[] { ' ', '　' }, StringSplitOptions.RemoveEmptyEntries);
                if (orderByTextSplit.Length == 0 || string.IsNullOrWhiteSpace(orderByTextSplit[0])) continue;

                fieldName = orderByTextSplit[0].Trim();
                // A missing direction word means ASC; at output, ASC flips to DESC and any other
                // word flips to ASC.
                defaultSortType = orderByTextSplit.Length > 1 ? orderByTextSplit[1].Trim().ToUpper() : "ASC";
                // A field named twice keeps only its last direction.
                if (sortDict.ContainsKey(fieldName))//如果有指定同名字段
                    sortDict.Remove(fieldName);
                sortDict.Add(fieldName, defaultSortType);
            }

            var orderBySql = new StringBuilder();
            if (sortDict != null && sortDict.Count > 0)
            {
                foreach (var pair in sortDict)
                {
                    orderBySql.AppendFormat("{0} {1},", pair.Key, pair.Value.Equals("ASC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC");
                }
            }

            // Removes the trailing comma left by the loop.
            return orderBySql.ToString().Trim(',').Trim();
        }
    }
}
