/*
 * Builds SQL Server paging query text by string concatenation. Every overload wraps a row source
 * in a subquery that adds a constant tempColumn, numbers rows with row_number() over that
 * constant, and keeps rows whose number exceeds a start offset. The upper bound comes from a TOP
 * count. The overloads taking StringBuilders also append WHERE and ORDER BY to the caller's
 * builders, so those builders are changed, and they replace a {0} placeholder in sqlstr with the
 * last row of the page.
 */
using System;
using System.Linq;
using System.Text;

namespace BRINELIO.Common.Mvc.Pager
{
    public class PageHelper
    {
        public static StringBuilder CreatePageSql(string TableName, int StartIndex, int TopIndex)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from( ");
            strSql.Append(" select row_number() over(order by tempColumn)tempRowNumber,* ");
            // TopIndex is the last row wanted and StartIndex the number of rows skipped. For
            // example, StartIndex 20 with TopIndex 30 returns rows 21 through 30.
            strSql.Append(" from (select top " + TopIndex + " tempColumn=0,* from " + TableName + ")t ");
            strSql.Append(" )tt where tempRowNumber>" + StartIndex + " ");
            return strSql;
        }

        public static StringBuilder CreatePageSql(string TableName, int StartIndex, int TopIndex, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from( ");
            strSql.Append(" select row_number() over(order by tempColumn)tempRowNumber,* ");
            // The where text goes verbatim inside the TOP subquery, so it filters rows before the
            // TOP cut is made.
            strSql.Append(" from (select top " + TopIndex + " tempColumn=0,* from " + TableName + " where " + where + ")t ");
            strSql.Append(" )tt where tempRowNumber>" + StartIndex + " ");
            return strSql;
        }

        /// <summary>
        /// 高性能分页算法(where子句后面已自带1=1 不 宜在后面添加AND如果添加条件，前面加上AND 1=1 ... )
        /// </summary>
        /// <param name="sqlstr">查询语句str</param>
        /// <param name="totalsql">总记录数语句str</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">显示条数</param>
        /// <param name="where"> ... AND 1=1</param>
        /// <param name="orderby">排序，结尾不带逗号</param>
        public static StringBuilder CreatePageSql(StringBuilder sqlstr, StringBuilder totalsql, int pageIndex, int pageSize, string where, string orderby)
        {
            //构建查询语句
            StringBuilder strsql = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(where))
            {
                // A where that contains 1=1 anywhere is appended as is. Otherwise 1=1 is put in
                // front, so the caller's text is expected to begin with AND.
                if (where.IndexOf("1=1") != -1)//已加1=1
                {
                    sqlstr.AppendFormat(" WHERE {0} ", where);
                    totalsql.AppendFormat(" WHERE {0} ", where);
                }
                else
                {
                    sqlstr.AppendFormat(" WHERE 1=1 {0} ", where);
                    totalsql.AppendFormat(" WHERE 1=1 {0} ", where);
                }
            }

            sqlstr.AppendFormat(" ORDER BY {0}", orderby);
            // sqlstr is expected to hold a {0} placeholder, which becomes the last row of the
            // page. For pageIndex 3 and pageSize 10 that is 10*2+10 = 30. This runs after the
            // AppendFormat calls, so a literal {0} inside where or orderby is replaced too.
            sqlstr.Replace("{0}", (pageSize * (pageIndex - 1) + pageSize).ToString());
            // The total-count statement is placed ahead of the paged select in the same batch
            // text.
            strsql.Append(totalsql);
            strsql.Append(" select * from( ");
            strsql.Append(" select row_number() over(order by tempColumn)tempRowNumber,* ");
            strsql.Append(" from (" + sqlstr + ")t ");
            // Keeps rows numbered above pageSize*(pageIndex-1). With pageIndex 3 and pageSize 10
            // that is above 20, so rows 21 to 30 come back.
            strsql.Append(" )tt where tempRowNumber>" + pageSize * (pageIndex - 1) + " ");
            return strsql;
        }

        public static StringBuilder CreatePageSql(StringBuilder tmp, StringBuilder sqlstr, StringBuilder totalsql, int pageIndex, int pageSize, string where, string orderby)
        {
            //构建查询语句
            StringBuilder strsql = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(where))
            {
                // Unlike the overload above, 1=1 is always put in front here, so where must start
                // with AND.
                sqlstr.AppendFormat(" WHERE 1=1 {0} ", where);
                totalsql.AppendFormat(" WHERE 1=1 {0} ", where);
            }

            sqlstr.AppendFormat(" ORDER BY {0}", orderby);
            sqlstr.Replace("{0}", (pageSize * (pageIndex - 1) + pageSize).ToString());
            strsql.Append(totalsql);
            // When tmp is non-empty, its text is placed between the count statement and the paged
            // select.
            if (!string.IsNullOrEmpty(tmp.ToString()))
            {
                strsql.Append("  " + tmp + " ");
            }
            strsql.Append(" select * from( ");
            strsql.Append(" select row_number() over(order by tempColumn)tempRowNumber,* ");
            strsql.Append(" from (" + sqlstr + ")t ");
            strsql.Append(" )tt where tempRowNumber>" + pageSize * (pageIndex - 1) + " ");
            return strsql;
        }

        /// <summary>
        /// 分页（只传相关n条数量）
        /// </summary>
        public static StringBuilder CreatePageSql(StringBuilder sqlstr,int StartIndex, string where)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from( ");
            strSql.Append(" select row_number() over(order by tempColumn)tempRowNumber,* ");
            strSql.Append(" from ("+sqlstr+")t ");
            // The where text is joined with and to the row-number filter on the outer query, so it
            // can refer to tempRowNumber and to the columns of sqlstr.
            strSql.Append(" )tt where tempRowNumber>" + StartIndex + " and " + where + " ");
            return strSql;
        }
    }
}
