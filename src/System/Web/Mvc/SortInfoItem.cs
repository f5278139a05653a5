using Newtonsoft.Json;

namespace System.Web.Mvc
{
    /// <summary>
    /// 排序对象
    /// </summary>
    public class SortInfoItem
    {
        /// <summary>
        /// 字段
        /// </summary>
        [JsonProperty("field")]
        public string Field { get; set; }
        /// <summary>
        /// 是否是正序
        /// </summary>
        [JsonProperty("asc")]
        public bool IsASC { get; set; }
    }
}
