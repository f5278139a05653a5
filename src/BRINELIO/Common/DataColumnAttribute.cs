/*
 * Names a property's database column; SortInfo.ToSort<TModel> puts this name in ORDER BY text in
 * place of the property name.
 */
using System;

namespace BRINELIO.Common
{
    /// <summary>
    /// 属性对应的数据库列名
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataColumnAttribute : Attribute
    {
        public DataColumnAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// 数据库列名
        /// </summary>
        public string Name { get; private set; }
    }
}
