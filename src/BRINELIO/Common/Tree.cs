using System.Collections.Generic;

namespace BRINELIO.Common
{
    /// <summary>
    /// 树节点
    /// </summary>
    public class Tree<TValue, TText>
    {
        /// <summary>
        /// 值
        /// </summary>
        public TValue Value { get; set; }

        /// <summary>
        /// 文本
        /// </summary>
        public TText Text { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public IEnumerable<Tree<TValue, TText>> Childrens { get; set; }
    }
}
