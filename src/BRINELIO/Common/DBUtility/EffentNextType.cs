namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// 执行命令
    /// </summary>
    public enum EffentNextType
    {
        /// <summary>
        /// 不执行任何操作
        /// </summary>
        None,

        /// <summary>
        /// 如果有传入影响行数的参数,直接返回。如果没有传入影响行数的参数,有某个语句返回影响行数大于0,终止后面的执行

        /// </summary>
        WhenHaveContine,

        /// <summary>
        /// 除非传入影响行数的参数且小于0,一致执行，直到最后一句返回结果

        /// </summary>
        WhenNoHaveContine,

        /// <summary>
        /// 执行参数赋值
        /// </summary>
        ExcuteEffectRows,

        /// <summary>
        /// 接收词语
        /// </summary>
        SolicitationEvent
    }
}
