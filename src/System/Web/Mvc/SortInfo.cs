/*
 * Turns a JSON sort array into SQL Server ORDER BY text. The constructor parses the array once
 * into Items. Both public ToSort overloads hand the private ToSort a field-to-column mapper, and
 * the private ToSort brackets each name, doubles "]" in it and joins the items with commas.
 */
using System.Collections.Generic;
using System.Linq;
using BRINELIO.Common;
using Newtonsoft.Json;

namespace System.Web.Mvc
{
    /// <summary>
    /// 排序信息，由 JSON 排序数组（[{"field":…,"asc":…}]）生成 ORDER BY 文本
    /// </summary>
    public class SortInfo
    {
        public SortInfo(string jsonSort)
        {
            // Null or blank input gives an empty list, so ToSort then returns an empty string.
            Items = string.IsNullOrWhiteSpace(jsonSort)
                ? new List<SortInfoItem>()
                : JsonConvert.DeserializeObject<List<SortInfoItem>>(jsonSort);
        }

        /// <summary>
        /// 排序项
        /// </summary>
        public List<SortInfoItem> Items { get; private set; }

        /// <summary>
        /// 生成 "[field] ASC,[other] DESC"，给定表名时每个字段前加 "[表名]."；字段名中的 "]" 写作 "]]"
        /// </summary>
        public string ToSort(string tableName)
        {
            return ToSort(tableName, field => field);
        }

        /// <summary>
        /// 同 ToSort，但字段先映射为 TModel 同名属性上 DataColumnAttribute 的列名
        /// </summary>
        public string ToSort<TModel>(string tableName)
        {
            return ToSort(tableName, field =>
            {
                // GetProperty is case-sensitive and finds only public properties, so a field that
                // differs in case from its property keeps its raw name.
                var property = typeof(TModel).GetProperty(field);
                var attribute = property == null ? null : (DataColumnAttribute)property.GetCustomAttributes(typeof(DataColumnAttribute), true).FirstOrDefault();
                return attribute != null ? attribute.Name : field;
            });
        }

        private string ToSort(string tableName, Func<string, string> columnName)
        {
            string prefix = string.IsNullOrWhiteSpace(tableName) ? string.Empty : string.Format("[{0}].", tableName);
            // Items Name ascending and a]b descending, with table T, give "[T].[Name]
            // ASC,[T].[a]]b] DESC"; with no table name the "[T]." prefix is left out.
            return string.Join(",", Items.Select(item => string.Format("{0}[{1}] {2}", prefix, columnName(item.Field).Replace("]", "]]"), item.IsASC ? "ASC" : "DESC")));
        }
    }
}
