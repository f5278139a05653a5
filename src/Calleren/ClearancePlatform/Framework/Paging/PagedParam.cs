namespace Calleren.ClearancePlatform.Framework.Paging
{
    /// <summary>
    /// 分页模板
    /// </summary>
    /// <typeparam name="TQueryCond">查询条件数据模型类型</typeparam>
    public class PagedParam<TQueryCond>
    {
        /// <summary>
        /// 查询条件数据模型对象
        /// </summary>
        public TQueryCond CondData { get; set; }
    }
}
