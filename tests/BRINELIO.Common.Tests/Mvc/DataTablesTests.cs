/*
 * Tests DataTablesParam, which turns a DataTables JSON request into a SQL filter, a sort list and
 * paging, and the reply types that serialize to the field names DataTables reads. The filter test
 * covers keyword search over several fields, booleans, dates, date bounds, lists, DataColumn
 * renames, invalid numbers and empty values in a single request.
 */
using System;
using BRINELIO.Common.Mvc.DataTables;
using Newtonsoft.Json;
using Xunit;

namespace BRINELIO.Common.Tests.Mvc
{
    public class Member
    {
        /// <summary>
        /// DataColumn renames Name to user_name in both the generated filter and the sort.
        /// </summary>
        [DataColumn("user_name")]
        public string Name { get; set; }
        public bool Active { get; set; }
        public DateTime Created { get; set; }
        public int Age { get; set; }
        public decimal? Score { get; set; }
        public string City { get; set; }
    }

    public class DataTablesTests
    {
        /// <summary>
        /// Order entries refer to columns by index: 5 is Age, 7 is Name, 6 is Score (with an
        /// invalid "up" direction), 8 is Note, 1 is Active and 12 has an empty data field.
        /// </summary>
        private const string Request = @"{""draw"":1,""start"":20,""length"":10,""columns"":[
            {""data"":""Name"",""name"":""Keyword"",""search"":{""value"":""o'k""}},
            {""data"":""Active"",""name"":""Active"",""search"":{""value"":""true""}},
            {""data"":""Created"",""name"":""Created"",""search"":{""value"":""2026-01-02""}},
            {""data"":""Created"",""name"":""StartCreated"",""search"":{""value"":""2026-01-01""}},
            {""data"":""Created"",""name"":""EndCreated"",""search"":{""value"":""2026-01-31""}},
            {""data"":""Age"",""name"":""Age"",""search"":{""value"":""30""}},
            {""data"":""Score"",""name"":""Score"",""search"":{""value"":""1,2""}},
            {""data"":""Name"",""name"":""Name"",""search"":{""value"":""o'k""}},
            {""data"":""Note"",""name"":""Note"",""search"":{""value"":""x""}},
            {""data"":""City"",""name"":""City"",""search"":{""value"":""a,b""}},
            {""data"":""Age"",""name"":""Age"",""search"":{""value"":""x""}},
            {""data"":""City"",""name"":""City"",""search"":{""value"":""""}},
            {""data"":"""",""name"":""City"",""search"":{""value"":""""}}],
            ""order"":[{""column"":5,""dir"":""desc""},{""column"":7,""dir"":""asc""},{""column"":6,""dir"":""up""},
                {""column"":8,""dir"":""asc""},{""column"":1,""dir"":""desc""},{""column"":12,""dir"":""asc""}]}";

        [Fact]
        public void FilterSortAndPagingComeFromTheRequest()
        {
            var param = JsonConvert.DeserializeObject<DataTablesParam>(Request);
            // The column named Keyword searches each listed field with like; quotes are doubled
            // and "true" becomes 1. StartCreated and EndCreated become DATEDIFF bounds, and comma
            // lists become IN with quotes only for strings. Age "x", the empty City and the empty
            // data column add nothing.
            Assert.Equal("(Name like '%o''k%' OR Title like '%o''k%') AND Active = 1 AND Created = '2026-01-02 00:00:00'"
                + " AND DATEDIFF(day,'2026-01-01 00:00:00',Created)>=0 AND DATEDIFF(day,'2026-01-31 00:00:00',Created)<=0"
                + " AND Age = 30 AND Score IN (1,2) AND user_name = 'o''k' AND Note = 'x' AND City IN ('a','b')", param.GetFilter<Member>("Name，Title"));
            // With no keyword fields the search uses only the column's own Name.
            Assert.StartsWith("(Name like '%o''k%') AND", param.GetFilter<Member>(null));
            // Score is dropped for its invalid direction; column 12 sorts by its name, City,
            // because its data is empty.
            Assert.Equal("Age desc,user_name asc,Note asc,Active desc,City asc", param.GetSort<Member>());
            // start 20 with length 10 is page 3.
            Assert.Equal(3, param.PageIndex);
            Assert.Equal(10, param.PageSize);
            // A request with no values gives page index 0.
            Assert.Equal(0, new DataTablesParam().PageIndex);
        }

        [Fact]
        public void ReplyShapesUseTheNamesDataTablesReads()
        {
            // Both totals take the one count, and sEcho is 0 unless it is set.
            Assert.Equal("{\"aaData\":[1,2],\"iTotalDisplayRecords\":5,\"iTotalRecords\":5,\"sEcho\":0}",
                JsonConvert.SerializeObject(new DataTablesData(new object[] { 1, 2 }, 5)));
            var param = JsonConvert.DeserializeObject<DataTablesParam>("{\"draw\":3}");
            Assert.EndsWith("\"sEcho\":3}", JsonConvert.SerializeObject(new DataTablesData(new object[0]) { sEcho = param.Draw }));
            Assert.Equal("{\"error\":\"失败了\"}", JsonConvert.SerializeObject(new DataTablesError(ResultMessage.FailureResult("失败了"))));
            // With no result, Error falls back to the default text ("request failed, please
            // retry").
            Assert.Equal("请求失败，请重试！", new DataTablesError((ResultMessage)null).Error);
        }
    }
}
