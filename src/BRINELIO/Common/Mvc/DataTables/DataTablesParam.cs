/*
 * Binds a DataTables server-side request and turns its column searches and order entries into SQL
 * WHERE and ORDER BY text for a model type. GetFilter and GetSort look up the model property named
 * by a column and use its DataColumnAttribute name when present, so the client sends property
 * names while the SQL gets column names.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BRINELIO.Common;

namespace BRINELIO.Common.Mvc.DataTables
{
    [Serializable]
    public class DataTablesParam
    {
        private const string ColumnValueSearchFormat = "{0} = {1}";
        private const string KeywordSearchFormat = "{0} like '%{1}%'";

        /// <summary>
        /// Joins one clause per usable column search with AND, or returns an empty string when none
        /// applies. KeywordFieldNames lists keyword columns separated by ASCII or full-width
        /// commas.
        /// </summary>
        public string GetFilter<TModel>(string KeywordFieldNames)
        {
            IList<string> filterList = new List<string>();

            var type = typeof(TModel);

            object[] attributes = null;
            PropertyInfo pInfo=null;
           
            DataColumnAttribute dbattr = null;
              string dbFieldName=string.Empty;
            foreach (var column in this.Columns)
            {
                // Both are required: Name picks the keyword and date-range modes, Data names the
                // model property.
                if (string.IsNullOrWhiteSpace(column.Name) || (string.IsNullOrWhiteSpace(column.Data)))
                {
                    continue;
                }

                // For KeywordFieldNames "Title,Code" and value "ab" this builds (Title like '%ab%'
                // OR Code like '%ab%').
                if (column.Name.Equals("Keyword", StringComparison.OrdinalIgnoreCase))
                {
                    if (column.Search != null && !string.IsNullOrWhiteSpace(column.Search.Value))
                    {
                        IList<string> keywordFilterList = new List<string>();

                        if (!string.IsNullOrWhiteSpace(KeywordFieldNames))
                        {
                            foreach (var field in KeywordFieldNames.Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                // Single quotes are doubled so the value stays inside the SQL
                                // string literal; the field names go in unchanged.
                                keywordFilterList.Add(string.Format(KeywordSearchFormat, field, column.Search.Value.Trim().Replace("'", "''")));
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(column.Data) && type.GetProperty(column.Data) != null)
                        {
                            // Without KeywordFieldNames the keyword searches only the column's
                            // Data field, only if the model has that property, and without
                            // DataColumnAttribute mapping.
                            keywordFilterList.Add(string.Format(KeywordSearchFormat, column.Data, column.Search.Value.Trim().Replace("'", "''")));
                        }
                        if (keywordFilterList.Count > 0)
                            filterList.Add("(" + string.Join(" OR ", keywordFilterList) + ")");

                    }
                }
                else if (!(string.IsNullOrWhiteSpace(column.Data)) && column.Search != null && !string.IsNullOrWhiteSpace(column.Search.Value))
                {
                    var columnValue = column.Search.Value.Trim();
                    pInfo = type.GetProperty(column.Data);
                    attributes = pInfo != null ? pInfo.GetCustomAttributes(typeof(DataColumnAttribute), true) : null;
                    dbattr = attributes != null ? (DataColumnAttribute)attributes.FirstOrDefault() : null;

                    // Without a DataColumnAttribute the Data name is used as the SQL column, also
                    // when the model has no such property.
                    dbFieldName=column.Data;
                    if(dbattr!=null) dbFieldName=dbattr.Name;

                    if (pInfo != null && pInfo.PropertyType.IsBooleanType())
                    {
                        // "1" and "0" map directly; other text goes through Convert.ToBoolean, so
                        // "True" gives 1 and unparsable text throws FormatException.
                        columnValue = columnValue == "1" || (columnValue != "0" && Convert.ToBoolean(columnValue)) ? "1" : "0";
                        filterList.Add(string.Format(ColumnValueSearchFormat, dbFieldName, columnValue));
                    }
                    else if (pInfo != null && pInfo.PropertyType.IsDateTimeType())
                    {
                        // Convert.ToDateTime parses with the current culture and throws on bad
                        // text; the value is rewritten as a quoted yyyy-MM-dd HH:mm:ss literal.
                        columnValue = string.Format("'{0}'", Convert.ToDateTime(columnValue).ToString("yyyy-MM-dd HH:mm:ss"));
                        // A Name of Start or End plus the Data name makes a day-level bound: Data
                        // CreateTime with Name StartCreateTime emits
                        // DATEDIFF(day,'value',CreateTime)>=0, true when the row's day is on or
                        // after the value's day. Any other Name gives an exact match.
                        if (string.IsNullOrWhiteSpace(column.Name) || (!column.Name.Trim().Equals("Start" + column.Data.Trim(), StringComparison.OrdinalIgnoreCase) && !column.Name.Trim().Equals("End" + column.Data.Trim(), StringComparison.OrdinalIgnoreCase)))
                            filterList.Add(string.Format(ColumnValueSearchFormat, dbFieldName, columnValue));
                        else
                            filterList.Add(string.Format("DATEDIFF(day,{1},{0}){2}0", dbFieldName, columnValue, column.Name.StartsWith("Start", StringComparison.OrdinalIgnoreCase) ? ">=" : "<="));
                    }
                    else if (pInfo != null && pInfo.PropertyType.IsNumericType())
                    {
                            decimal number;
                            // If any comma-separated piece fails to parse as an invariant-culture
                            // decimal, the column is skipped with no clause and no error.
                            if (columnValue.Split(',').Any(item => !decimal.TryParse(item.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out number)))
                                continue;

                            // The text goes in unquoted, so "1, 2" on Qty yields Qty IN (1, 2).
                            if (columnValue.Contains(","))
                                filterList.Add(string.Format("{0} IN ({1})", dbFieldName, columnValue));
                            else
                                filterList.Add(string.Format(ColumnValueSearchFormat, dbFieldName, columnValue));
                    }
                    else
                    {
                        columnValue = columnValue.Replace("'", "''");
                        if (columnValue.Contains(","))
                        {
                            // Each piece becomes its own literal without trimming, so "a, b"
                            // yields IN ('a',' b').
                            columnValue = string.Format("'{0}'", string.Join("','", columnValue.Split(',')));
                            filterList.Add(string.Format("{0} IN ({1})", dbFieldName, columnValue));
                        }
                        else
                        {

                            columnValue = string.Format("'{0}'", columnValue);
                            filterList.Add(string.Format(ColumnValueSearchFormat, dbFieldName, columnValue));
                        }
                    }
                }
            }
            return string.Join(" AND ", filterList);
        }

        /// <summary>
        /// Builds a list such as "price_amt desc,Name asc" in request order, or an empty string
        /// when there is no order.
        /// </summary>
        public string GetSort<TModel>()
        {
            if (this.Order == null || this.Order.Count <= 0)
            {
                return string.Empty;
            }
            IList<string> sortList = new List<string>();
            DataTablesColumn sortColumn = null;
            var type = typeof(TModel);
            object[] attributes = null;
            PropertyInfo pInfo = null;
            DataColumnAttribute dbattr = null;
            string dbFieldName = string.Empty;
            foreach (var order in this.Order)
            {
                // An index past the end of Columns yields no column, so that entry is dropped.
                sortColumn = this.Columns.Count > order.Column ? this.Columns[order.Column] : null;

                if (sortColumn != null && !string.IsNullOrWhiteSpace(order.Dir) && (!string.IsNullOrWhiteSpace(sortColumn.Data) || !string.IsNullOrWhiteSpace(sortColumn.Name)))
                {
                    // Only asc or desc, trimmed and in any case, is accepted; the direction is
                    // then written exactly as sent.
                    if (!order.Dir.Trim().Equals("asc", StringComparison.OrdinalIgnoreCase) && !order.Dir.Trim().Equals("desc", StringComparison.OrdinalIgnoreCase))
                        continue;

                    // Data is preferred over Name; a DataColumnAttribute on that property supplies
                    // the SQL column.
                    dbFieldName = string.IsNullOrWhiteSpace(sortColumn.Data) ? sortColumn.Name : sortColumn.Data;
                    pInfo = type.GetProperty(dbFieldName);
                    attributes = pInfo != null ? pInfo.GetCustomAttributes(typeof(DataColumnAttribute), true) : null;
                    dbattr = attributes != null ? (DataColumnAttribute)attributes.FirstOrDefault() : null;

                    if (dbattr != null) dbFieldName = dbattr.Name;
                    sortList.Add(string.Format("{0} {1}", dbFieldName, order.Dir));
                }
            }
            return string.Join(",", sortList);
        }

        [JsonProperty("columns")]
        [System.Runtime.Serialization.DataMember(Name = "columns")]
        public IList<DataTablesColumn> Columns { get; set; }

        [JsonProperty("draw")]
        [System.Runtime.Serialization.DataMember(Name = "draw")]
        public int Draw { get; set; }

        [JsonProperty("length")]
        [System.Runtime.Serialization.DataMember(Name = "length")]
        public int Length { get; set; }

        [JsonProperty("order")]
        [System.Runtime.Serialization.DataMember(Name = "order")]
        public IList<DataTablesOrder> Order { get; set; }

        [JsonProperty("search")]
        [System.Runtime.Serialization.DataMember(Name = "search")]
        public DataTablesSearch Search { get; set; }

        [JsonProperty("start")]
        [System.Runtime.Serialization.DataMember(Name = "start")]
        public int Start { get; set; }

        [JsonIgnore]
        [System.Runtime.Serialization.IgnoreDataMember]
        public int PageSize
        {
            get
            {
                // A length below 1, such as the -1 DataTables sends for all rows, gives 0.
                return Length < 1 ? 0 : Length;
            }
        }

        [JsonIgnore]
        [System.Runtime.Serialization.IgnoreDataMember]
        public int PageIndex
        {
            get
            {
                // Turns the zero-based row offset into a one-based page: Start 20 with Length 10
                // gives ceil(2)+1 = 3; a length below 1 gives 0.
                return Length < 1 ? 0 : Convert.ToInt32(Math.Ceiling((double)this.Start / Length) + 1);
            }
        }
    }
}
