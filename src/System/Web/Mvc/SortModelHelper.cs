/*
 * Builds an ORDER BY list from a sort model by reflection. Every public property except PageIndex
 * and PageSize becomes one bracketed column, named by its DataColumnAttribute when present, sorted
 * ascending when its value is true and descending when false.
 */
using System.Collections.Generic;
using System.Linq;
using BRINELIO.Common;
using System.Reflection;

namespace System.Web.Mvc
{
    /// <summary>
    /// 通过映射组装SQL语句中的ORDER BY信息
    /// </summary>
    public static class SortModelHelper
    {
        public static string ToModelBySort<TModel>(this TModel model)
        {
            if (model == null) return string.Empty;
            List<string> sort = new List<string>();
            //获取当前所有的属性集合
            Type type = model.GetType();
            foreach (var item in model.GetType().GetProperties().Where(item => !item.Name.Equals("PageIndex") && !item.Name.Equals("PageSize")))
            {
                string name = item.Name;
                var property = type.GetProperty(item.Name);
                //首先需要获取该属性上的特性标注
                var objs = property.GetCustomAttributes(typeof(DataColumnAttribute), true);
                //获取特性集合中第一个元素,或者是默认值,如果不存在,就返回默认值null
                DataColumnAttribute attribute = (DataColumnAttribute)objs.FirstOrDefault();
                if (attribute != null)
                    name = attribute.Name;
                // The value's string form goes through bool.Parse, so Name = true with column
                // "user_name" and Age = false give "[user_name] ASC,[Age] DESC"; a null value or
                // non-boolean text throws.
                sort.Add(string.Format("[{0}] {1}", name, bool.Parse(item.GetValue(model).ToString()) ? "ASC" : "DESC"));
            }
            return string.Join(",", sort);
        }
    }
}
