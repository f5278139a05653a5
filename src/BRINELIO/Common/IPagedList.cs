namespace BRINELIO.Common
{
    /// <summary>
    /// 分页
    /// </summary>
    public interface IPagedList
    {
        /// <summary>
        /// 当前页码
        /// </summary>
        int CurrentPageIndex { get; set; }
        /// <summary>
        /// 每页大小
        /// </summary>
        int PageSize { get; set; }
        /// <summary>
        /// 数据总数
        /// </summary>
        int TotalItemCount { get; set; }
    }
}
