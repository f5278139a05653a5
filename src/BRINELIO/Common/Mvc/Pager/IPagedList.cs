namespace BRINELIO.Common.Mvc.Pager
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

    /// <summary>
    /// 分页项
    /// </summary>
    internal enum PagerItemType : byte
    {
        /// <summary>
        /// 首页
        /// </summary>
        FirstPage,
        /// <summary>
        /// 下一页
        /// </summary>
        NextPage,
        /// <summary>
        /// 上一页
        /// </summary>
        PrevPage,
        /// <summary>
        /// 尾页
        /// </summary>
        LastPage,
        /// <summary>
        /// 跳转页
        /// </summary>
        MorePage,
        /// <summary>
        /// 数字页码
        /// </summary>
        NumericPage
    }
}
