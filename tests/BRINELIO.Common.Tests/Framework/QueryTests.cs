/*
 * Tests WhereCond and the string-based OrderBy extensions against three in-memory orders.
 * WhereCond maps each set property of a condition object, typed or anonymous, to a model property
 * and combines the matches. Ranges, blank strings and properties marked WhereCondIgnore are
 * covered. OrderBy takes a property name or a list of OrderByInfo and fails with
 * MissingMemberException for a name the model lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calleren.ClearancePlatform.Framework;
using Xunit;

namespace BRINELIO.Common.Tests.Framework
{
    public enum Level
    {
        Low,
        High
    }

    public class Customer
    {
        public string Name { get; set; }
    }

    public class Order
    {
        public string Code { get; set; }
        public int? Qty { get; set; }
        public Level? Level { get; set; }
        public DateTime? Created { get; set; }
        public Customer Customer { get; set; }
        public int Amount { get; set; }
        public string Group { get; set; }
        public decimal? Price { get; set; }
    }

    /// <summary>
    /// Condition shape: Range properties filter between bounds, CustomerName reaches
    /// Order.Customer.Name, and Keyword is kept out of filtering by WhereCondIgnore.
    /// </summary>
    public class OrderCond
    {
        public string Code { get; set; }
        public int? Qty { get; set; }
        public Level? Level { get; set; }
        public Range<DateTime?> Created { get; set; }
        public Range<int?> Amount { get; set; }
        public string CustomerName { get; set; }
        [WhereCondIgnore]
        public string Keyword { get; set; }
    }

    public class QueryTests
    {
        private static readonly DateTime Day = new DateTime(2026, 1, 10);

        /// <summary>
        /// A, B and C have amounts 10, 20 and 30, Qty 1, 2 and 2, customers Tom, Ann and Tom, and
        /// groups x, x and y.
        /// </summary>
        private static IQueryable<Order> Orders()
        {
            return new List<Order>
            {
                new Order { Code = "A", Qty = 1, Level = Level.Low, Created = Day, Customer = new Customer { Name = "Tom" }, Amount = 10, Group = "x", Price = 10m },
                new Order { Code = "B", Qty = 2, Level = Level.High, Created = Day.AddDays(1), Customer = new Customer { Name = "Ann" }, Amount = 20, Group = "x", Price = 12.50m },
                new Order { Code = "C", Qty = 2, Level = Level.High, Created = Day.AddDays(2), Customer = new Customer { Name = "Tom" }, Amount = 30, Group = "y", Price = 30m },
            }.AsQueryable();
        }

        private static string Codes(IEnumerable<Order> orders)
        {
            return string.Join(",", orders.Select(o => o.Code));
        }

        [Fact]
        public void WhereCondFiltersByEveryConditionSet()
        {
            // Qty 2 keeps B and C, High keeps B and C, and customer Tom keeps only C; Keyword has
            // no model property but is ignored instead of throwing.
            var cond = new OrderCond { Qty = 2, Level = Level.High, CustomerName = "Tom", Keyword = "not a model property" };
            Assert.Equal("C", Codes(Orders().WhereCond(cond)));
            // An anonymous object works as a condition too; only B has a price of 12.50.
            Assert.Equal("B", Codes(Orders().WhereCond(new { Price = (decimal?)12.50m })));
        }

        [Fact]
        public void WhereCondSkipsBlankStringsAndMatchesNonBlankOnes()
        {
            // A whitespace-only string adds no filter, so all three orders remain.
            Assert.Equal("A,B,C", Codes(Orders().WhereCond(new OrderCond { Code = "  " })));
            Assert.Equal("B", Codes(Orders().WhereCond(new OrderCond { Code = "B" })));
        }

        [Fact]
        public void WhereCondRangesAreInclusiveAndMayBeOpenAtOneEnd()
        {
            // Both ends are inclusive: Day through Day+1 keeps A and B.
            Assert.Equal("A,B", Codes(Orders().WhereCond(new OrderCond { Created = new Range<DateTime?>(Day, Day.AddDays(1)) })));
            // A null upper bound leaves the range open above, so amounts of 20 or more keep B and
            // C.
            Assert.Equal("B,C", Codes(Orders().WhereCond(new OrderCond { Amount = new Range<int?>(20, null) })));
            Assert.Equal("A,B,C", Codes(Orders().WhereCond(new OrderCond { Amount = new Range<int?>() })));
        }

        [Fact]
        public void WhereCondThrowsForAConditionTheModelCannotMap()
        {
            // The call runs inside the lambda and ends with ToList, so the failure is checked
            // whether it is raised while the query is built or while it runs; Assert.Throws
            // requires exactly Exception.
            Assert.Throws<Exception>(() => Orders().WhereCond(new { Missing = "x" }).ToList());
        }

        [Fact]
        public void OrderByNameSortsDescendingByDefaultAndAscendingWhenAsked()
        {
            // With no direction, amounts 30, 20, 10 come first to last; the lower-case "amount"
            // still resolves to Amount.
            Assert.Equal("C,B,A", Codes(Orders().OrderBy("amount")));
            Assert.Equal("A,B,C", Codes(Orders().OrderBy("Amount", true)));
        }

        [Fact]
        public void OrderByInfoListRefinesTheFirstKeyWithTheNext()
        {
            var orderBys = new List<OrderByInfo>
            {
                new OrderByInfo { Name = "Group", Asc = false },
                new OrderByInfo { Name = "Amount", Asc = true }
            };
            // Group descending puts y (C) first, then x; inside x, Amount ascending gives A (10)
            // before B (20).
            Assert.Equal("C,A,B", Codes(Orders().OrderBy(orderBys)));
        }

        [Fact]
        public void OrderByAnUnknownNameThrows()
        {
            // Neither call enumerates the query, so the unknown name fails while OrderBy is
            // building it.
            Assert.Throws<MissingMemberException>(() => Orders().OrderBy("Nope"));
            Assert.Throws<MissingMemberException>(() => Orders().OrderBy(new List<OrderByInfo> { new OrderByInfo { Name = "Nope" } }));
        }
    }
}
