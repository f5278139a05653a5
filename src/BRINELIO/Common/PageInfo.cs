/*
 * Carries a page number and a page size as two settable integers with display names; nothing here
 * checks or limits their values.
 */
using System.ComponentModel;

namespace BRINELIO.Common
{
    public class PageInfo
    {
        /// <summary>
        /// 当前页码
        /// </summary>
        [DisplayName("当前页码")]
        public int PageIndex { get; set; }
        /// <summary>
        /// 每页大小
        /// </summary>
        [DisplayName("每页显示的数据大小")]
        public int PageSize { get; set; }
    }

  
}
