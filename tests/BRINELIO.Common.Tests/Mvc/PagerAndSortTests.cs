/*
 * Exercises the paging and sort helpers: turning lists and queries into paged lists and back,
 * rendering pager links that call a JavaScript function, wrapping SQL text in row_number paging,
 * and building ORDER BY text from a model or from a JSON list. MemberSort is the sort model shared
 * by the sort test, and its DataColumn mark is what renames Name in the sort output.
 */
using System.Linq;
using System.Text;
using System.Web.Mvc;
using BRINELIO.Common.Mvc.Pager;
using Xunit;

namespace BRINELIO.Common.Tests.Mvc
{
    /// <summary>
    /// Sort model in which each bool property names a column, true giving ascending and false
    /// descending, as the expected text in SortTextFromAModelAndFromJson shows.
    /// </summary>
    public class MemberSort
    {
        /// <summary>
        /// The sort text uses user_name in place of Name, both from the model and from JSON when
        /// MemberSort is the type argument.
        /// </summary>
        [DataColumn("user_name")]
        public bool Name { get; set; }
        public bool Age { get; set; }
        /// <summary>
        /// The expected sort text leaves these int properties out, even when PageIndex is set to 2.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }

    public class PagerAndSortTests
    {
        [Fact]
        public void ToPagedListPagesListsAndQueries()
        {
            // The array is taken as the page already cut, page index 0 is reported as page 1, and
            // the total of 25 is kept as given.
            PagedList<int> fromList = new[] { 1, 2 }.ToPagedList(0, 10, 25);
            Assert.Equal(new[] { 1, 2 }, fromList.ToArray());
            Assert.Equal(1, fromList.CurrentPageIndex);
            Assert.Equal(25, fromList.TotalItemCount);

            // Page 3 at size 10 skips 20 of the 25 items, leaving 21 to 25, and the total is
            // counted from the query itself.
            PagedList<int> fromQuery = Enumerable.Range(1, 25).AsQueryable().ToPagedList(3, 10);
            Assert.Equal(new[] { 21, 22, 23, 24, 25 }, fromQuery.ToArray());
            Assert.Equal(3, fromQuery.CurrentPageIndex);
            Assert.Equal(10, fromQuery.PageSize);
            Assert.Equal(25, fromQuery.TotalItemCount);
            // Page 0 on a query is read like page 1, so the first item comes back.
            Assert.Equal(1, Enumerable.Range(1, 5).AsQueryable().ToPagedList(0, 2).First());
        }

        [Fact]
        public void PagedDataAndPagedListConvertBothWays()
        {
            // A page index of -1 is raised to 1 as well.
            PagedData<int> data = new[] { 4, 5 }.ToPagedData(-1, 2, 9);
            Assert.Equal(1, data.CurrentPageIndex);
            PagedList<int> list = data.ToPagedList();
            Assert.Equal(new[] { 4, 5 }, list.ToArray());
            Assert.Equal(9, list.TotalItemCount);
            // Building PagedData from the list carries the items and the page size of 2 back
            // across.
            var again = new PagedData<int>(list);
            Assert.Equal(new[] { 4, 5 }, again.Items.ToArray());
            Assert.Equal(2, again.PageSize);
        }

        [Fact]
        public void PagerHtmlLinksAroundTheCurrentPage()
        {
            // 25 items at 10 a page make 3 pages, so on page 1 the first-page item is disabled,
            // the current page has class cur, and the other pages and the next arrow call go with
            // their page number.
            string first = new PagerJsFunction<int>(new int[0], 1, 10, 25, "go").BuildHtml();
            Assert.Contains("<a disabled=\"disabled\">首页</a>", first);
            Assert.Contains("<a class=\"cur\">1</a>", first);
            Assert.Contains("<a data-pageindex=\"3\" href=\"#\" onclick=\"go(3);\" >3</a>", first);
            Assert.Contains("<a data-pageindex=\"2\" href=\"#\" onclick=\"go(2);\" >&gt;</a>", first);
            // The record count item appears only when the sixth argument is true.
            Assert.DoesNotContain("共", first);
            Assert.Contains("<a disabled=\"disabled\">共25条记录</a>", new PagerJsFunction<int>(new int[0], 1, 10, 25, "go", true).BuildHtml());

            // On page 6 of 20 pages the window runs from 3 to 9, three pages on each side of the
            // current one, so 10 is absent and the last-page link calls go(20).
            string middle = new PagerJsFunction<int>(new int[0], 6, 10, 200, "go").BuildHtml();
            // The expected text is exact about spacing: the previous arrow and the first-page link
            // have no space before the closing bracket, while numbered, next and last-page links
            // do.
            Assert.Contains("<a data-pageindex=\"5\" href=\"#\" onclick=\"go(5);\">&lt;</a>", middle);
            Assert.Contains("onclick=\"go(3);\" >3</a>", middle);
            Assert.Contains("onclick=\"go(9);\" >9</a>", middle);
            Assert.DoesNotContain("onclick=\"go(10);\" >10</a>", middle);
            Assert.Contains("onclick=\"go(20);\" >尾页</a>", middle);

            // On the last page, 3 of 3, the last-page item is disabled and the first-page link
            // becomes live.
            string last = new PagerJsFunction<int>(new int[0], 3, 10, 25, "go").BuildHtml();
            Assert.Contains("<a disabled=\"disabled\">尾页</a>", last);
            Assert.Contains("<a data-pageindex=\"1\" href=\"#\" onclick=\"go(1);\">首页</a>", last);

            // With a total of 0 nothing is rendered at all.
            Assert.Equal(string.Empty, new PagerJsFunction<int>(new int[0], 1, 10, 0, "go").BuildHtml());
        }

        [Fact]
        public void PageSqlWrapsTheQueryInRowNumbers()
        {
            // The inner TOP 20 adds a constant tempColumn, which gives row_number an order without
            // sorting the data, and the outer filter keeps the rows after 10, that is rows 11 to
            // 20.
            Assert.Equal(" select * from(  select row_number() over(order by tempColumn)tempRowNumber,*  from (select top 20 tempColumn=0,* from T)t  )tt where tempRowNumber>10 ",
                PageHelper.CreatePageSql("T", 10, 20).ToString());
            // The condition is joined into the inner select behind its own where keyword.
            Assert.EndsWith("from (select top 20 tempColumn=0,* from T where a=1)t  )tt where tempRowNumber>10 ", PageHelper.CreatePageSql("T", 10, 20, "a=1").ToString());
            // Page 2 at size 10 fills {0} with 20 and keeps rows above 10, and the count query
            // comes first; both selects get WHERE 1=1 before the condition, and ORDER BY Id goes
            // inside the inner select.
            Assert.Equal("SELECT COUNT(1) FROM T WHERE 1=1 AND a=1  select * from(  select row_number() over(order by tempColumn)tempRowNumber,*  from (SELECT TOP 20 tempColumn=0,* FROM T WHERE 1=1 AND a=1  ORDER BY Id)t  )tt where tempRowNumber>10 ",
                PageHelper.CreatePageSql(new StringBuilder("SELECT TOP {0} tempColumn=0,* FROM T"), new StringBuilder("SELECT COUNT(1) FROM T"), 2, 10, "AND a=1", "Id").ToString());
            // A condition that already starts with 1=1 is not given a second one.
            Assert.Contains("FROM T WHERE 1=1 AND a=1 ", PageHelper.CreatePageSql(new StringBuilder("SELECT TOP {0} * FROM T"), new StringBuilder("SELECT COUNT(1) FROM T"), 1, 10, "1=1 AND a=1", "Id").ToString());
            // With three builders, the first text is placed between the count query and the paged
            // select.
            Assert.Contains("SELECT COUNT(1) FROM T WHERE 1=1 AND a=1   DECLARE @x INT  select", PageHelper.CreatePageSql(new StringBuilder("DECLARE @x INT"), new StringBuilder("SELECT TOP {0} * FROM T"), new StringBuilder("SELECT COUNT(1) FROM T"), 1, 10, "AND a=1", "Id").ToString());
            // With only a start row of 5 there is no TOP, and the condition joins the outer filter
            // with and.
            Assert.EndsWith("from (SELECT * FROM T)t  )tt where tempRowNumber>5 and a=1 ", PageHelper.CreatePageSql(new StringBuilder("SELECT * FROM T"), 5, "a=1").ToString());
        }

        [Fact]
        public void SortTextFromAModelAndFromJson()
        {
            // True gives ASC and false gives DESC, in property order, with each name in brackets,
            // while the int PageIndex adds nothing.
            Assert.Equal("[user_name] ASC,[Age] DESC", new MemberSort { Name = true, Age = false, PageIndex = 2 }.ToModelBySort());
            // The object overload gives the same text.
            Assert.Equal("[user_name] ASC,[Age] DESC", ((object)new MemberSort { Name = true, Age = false }).ToModelBySort());
            string json = "[{\"field\":\"Name\",\"asc\":true},{\"field\":\"Age\",\"asc\":false}]";
            Assert.Equal("[Name] ASC,[Age] DESC", json.ToSortByJsonSort());
            // The alias is put in brackets before each column.
            Assert.Equal("[u].[Name] ASC,[u].[Age] DESC", json.ToSortByJsonSort("u"));
            // With MemberSort, the JSON field Name maps to its user_name column.
            Assert.Equal("[u].[user_name] ASC,[u].[Age] DESC", json.ToSortByJsonSort<MemberSort>("u"));
            Assert.Equal("[user_name] ASC,[Age] DESC", json.ToSortByJsonSort<MemberSort>());
            // Blank input gives an empty string.
            Assert.Equal(string.Empty, " ".ToSortByJsonSort());
            // A closing bracket inside the field is doubled, so the whole field text stays one
            // bracketed name.
            Assert.Equal("[Id]] ;DROP TABLE Orders--] ASC", "[{\"field\":\"Id] ;DROP TABLE Orders--\",\"asc\":true}]".ToSortByJsonSort());
        }
    }
}
