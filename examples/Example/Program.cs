/*
 * Runs the library helpers in turn on made-up data and prints each result. Four books are filtered
 * by a BookCond whose Year range is (2019, null), sorted by "Price" with true and paged, and the
 * page builds a pager. A three-field anonymous object is signed, a string makes a DESOfJS round
 * trip, and the first book is wrapped in a success result and serialized. The pay parameters made
 * first go into a PayGateWayRequest at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINELIO.Common;
using BRINELIO.Common.DEncrypt;
using BRINELIO.Common.Mvc.Pager;
using BRINELIO.Common.Pay.Allinpay;
using BRINELIO.Common.WebAPISign;
using Calleren.ClearancePlatform.Framework;
using Newtonsoft.Json;

namespace Example
{
    public class Book
    {
        public string Title { get; set; }
        public int? Year { get; set; }
        public decimal Price { get; set; }
    }

    public class BookCond
    {
        public Range<int?> Year { get; set; }
    }

    /// <summary>
    /// Calls a handful of the library's helpers on data it makes and prints the results.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Settings are read before the pay form is signed (see below).
            var payParam = new PayGateWayRequestParam { orderNo = "NO20260101", orderAmount = "1000", orderDatetime = "20260101120000", payType = "0" };

            var books = new List<Book>
            {
                new Book { Title = "C#", Year = 2019, Price = 59m },
                new Book { Title = "SQL", Year = 2015, Price = 39m },
                new Book { Title = "MVC", Year = 2021, Price = 49m },
                new Book { Title = "Web API", Year = 2020, Price = 45m },
            };
            // If the range reads as 2019 onward and true as ascending, as the printed label says,
            // this leaves Web API 45, MVC 49 and C# 59.
            var recent = books.AsQueryable().WhereCond(new BookCond { Year = new Range<int?>(2019, null) }).OrderBy("Price", true).ToList();
            Console.WriteLine("Books from 2019 on, cheapest first: " + string.Join(", ", recent.Select(b => b.Title + " " + b.Price)));

            // Under that reading, with page 2 and size 2, this page holds only C#, and
            // TotalItemCount is 3.
            PagedList<Book> page = recent.AsQueryable().ToPagedList(2, 2);
            Console.WriteLine("Page 2 of 2 a page: " + string.Join(", ", page.Select(b => b.Title)) + " (" + page.TotalItemCount + " in all)");
            // The pager takes the page's own index, size and count, so its links match the list
            // just printed; "goPage" is passed as the pager's function name.
            Console.WriteLine(new PagerJsFunction<Book>(page, page.CurrentPageIndex, page.PageSize, page.TotalItemCount, "goPage").BuildHtml());

            var signed = SignExtentions.ObjToDictionary(new { appKey = "demo", orderNo = "NO20260101", amount = 1000 });
            // The printed pairs come from the same dictionary that GetSign signs.
            Console.WriteLine("Sign of " + string.Join("&", signed.Select(p => p.Key + "=" + p.Value)) + ": " + signed.GetSign());

            string cipher = DESOfJS.Encrypt("hello, 世界");
            Console.WriteLine("DESOfJS: " + cipher + " -> " + DESOfJS.Decrypt(cipher));

            Console.WriteLine(JsonConvert.SerializeObject(ResultMessage<Book>.SucceedResult(books[0]), Constants.DefaultJsonSerializerSettings));

            var payRequest = new PayGateWayRequest(payParam);
            Console.WriteLine("Allinpay form: " + payRequest.RequestFromHtml);
        }
    }
}
