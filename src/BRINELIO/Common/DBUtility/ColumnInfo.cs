using System;

namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// Plain data holder for one column; DataType is kept as text, so no type mapping happens here.
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        /// 字段名称
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// 是否自增
        /// </summary>
        public Boolean IsIdentity { get; set; }
        /// <summary>
        /// 是否主键
        /// </summary>
        public Boolean IsKey { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public String DataType { get; set; }
    }
}
