namespace BRINELIO.Common
{
    /// <summary>
    /// 字符强度
    /// </summary>
    public enum Strength
    {
        /// <summary>
        /// 无效
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// 弱
        /// </summary>
        Weak = 1,

        /// <summary>
        /// 一般
        /// </summary>
        Normal = 2,

        /// <summary>
        /// 强
        /// </summary>
        Strong = 3
    }
}
