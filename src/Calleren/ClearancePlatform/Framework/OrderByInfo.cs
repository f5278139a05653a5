namespace Calleren.ClearancePlatform.Framework
{
    /// <summary>
    /// 排序信息：属性名及升降序，供 QueryableExtentions.OrderBy 按多个属性排序
    /// </summary>
    public class OrderByInfo
    {
        /// <summary>
        /// 排序的属性名（不区分大小写）
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// true升序、false降序
        /// </summary>
        public bool Asc { get; set; }
    }

    /// <summary>
    /// 按表达式排序的排序信息，由 ICrudService 的实现者解释
    /// </summary>
    /// <typeparam name="TModel">实体类型</typeparam>
    /// <typeparam name="TKey">排序属性类型</typeparam>
    public class OrderByInfo<TModel, TKey>
    {
    }
}
