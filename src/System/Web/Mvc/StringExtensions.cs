/*
 * Turns a sort string into a sort clause by wrapping it in a SortInfo and calling its ToSort,
 * optionally with a table name and a model type. Overloads without a table name pass an empty
 * string.
 */
using Newtonsoft.Json;


namespace System.Web.Mvc
{
    /// <summary>
    /// 字符串扩展方法
    /// </summary>
    public static class StringExtensions
    {
        public static string ToSortByJsonSort(this string jsonSort, string tabelName)
        {
            SortInfo sortInfo = new SortInfo(jsonSort);
            return sortInfo.ToSort(tabelName);
        }

        public static string ToSortByJsonSort(this string jsonSort)
        {
            return jsonSort.ToSortByJsonSort(string.Empty);
        }

        public static string ToSortByJsonSort<TModel>(this string jsonSort, string tabelName)
        {
            SortInfo sortInfo = new SortInfo(jsonSort);
            return sortInfo.ToSort<TModel>(tabelName);
        }

        public static string ToSortByJsonSort<TModel>(this string jsonSort)
        {
            SortInfo sortInfo = new SortInfo(jsonSort);
            return sortInfo.ToSort<TModel>(string.Empty);
        }
    }
}
