using System.Data.SqlClient;

namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// Settings for a bulk copy; this class neither opens nor disposes Connection or Transaction.
    /// </summary>
    public class SqlBulkCopyInfo
    {
        public SqlBulkCopyInfo()
        {
            SqlBulkCopyOptions = SqlBulkCopyOptions.Default;
            // Zero follows the SqlBulkCopy convention of no timeout and of one single batch.
            Timeout = 0;
            BatchSize = 0;
            // A value of 1 raises SqlRowsCopied after every row when a handler is attached.
            NotifyAfter = 1;
        }
        
        /// <summary>
        /// 总数据库连接
        /// </summary>
        public SqlConnection Connection{get;set;}


        /// <summary>
        /// 事务
        /// </summary>
        public SqlTransaction Transaction { get;set; }
        
        /// <summary>
        /// 复制选项
        /// </summary>
        public SqlBulkCopyOptions SqlBulkCopyOptions{get;set;}
        
        /// <summary>
        /// 超时时间
        /// </summary>
        public int Timeout{get;set;}
        
        /// <summary>
        /// 每批大小
        /// </summary>
        public int BatchSize{get;set;}

        /// <summary>
        /// 触发通知前处理的行数
        /// </summary>
        public int NotifyAfter{get;set;}
        
        /// <summary>
        /// 复制数据改变时启用
        /// </summary>
        public SqlRowsCopiedEventHandler SqlRowsCopied;
        

    }
}
