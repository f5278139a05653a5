namespace BRINELIO.Common
{
    /// <summary>
    /// 值与文本
    /// </summary>
    public class ValueText
    {
        /// <summary>
        /// 值
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// 文本
        /// </summary>
        public string Text { get; set; }
    }
}
