/*
 * Builds and caches, per type, the writable public properties, each with a fast setter delegate
 * and an optional column name taken from DataColumnAttribute. GetProperties reflects over a type
 * once, emits a setter through CreateSetter for each property, and stores the array in a
 * process-wide concurrent cache. Later calls for the same type return that cached array.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// Assigns value to the property on instance; both are typed as object so one delegate shape
    /// fits any property.
    /// </summary>
    public delegate void PropertySetter(object instance, object value);

    public class ObjectProperty
    {
        /// <summary>
        /// (需从DataColumnAttribute获取时)属性DataColumnName
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// 属性PropertyInfo
        /// </summary>
        public PropertyInfo Info { get; set; }

        /// <summary>
        /// 属性PropertySetter
        /// </summary>
        public PropertySetter Setter { get; set; }

        /// <summary>
        /// 属性字符字典
        /// </summary>
        private static readonly ConcurrentDictionary<Type, ObjectProperty[]> Cache = new ConcurrentDictionary<Type, ObjectProperty[]>();

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="type">表类型</param>
        /// <returns></returns>
        public static ObjectProperty[] GetProperties(Type type)
        {
            ObjectProperty[] result;
            List<ObjectProperty> list = null;
            // A cache hit returns the stored array, which is null for a type with no public
            // settable property.
            if (Cache.TryGetValue(type, out result)) return result;

            var pros = type.GetProperties();
            for (var i = 0; i < pros.Length; i++)
            {
                // GetSetMethod() with no argument returns only a public setter, so read-only
                // properties and non-public setters are skipped.
                if (pros[i].GetSetMethod() == null) continue;

                if (list == null)
                    list = new List<ObjectProperty>();
                var objPro = new ObjectProperty();
                objPro.Info = pros[i];
                object[] attrs = objPro.Info.GetCustomAttributes(typeof(DataColumnAttribute), true);
                if (attrs != null)
                {
                    // The first non-null attribute found, inherited ones included, supplies the
                    // column name; without one ColumnName stays null.
                    DataColumnAttribute attr = attrs.Count(m => m != null) > 0
                                                   ? ((DataColumnAttribute) attrs.FirstOrDefault(m => m != null))
                                                   : null;
                    if (attr != null)
                        objPro.ColumnName = attr.Name;
                }
                objPro.Setter = CreateSetter(objPro.Info);
                list.Add(objPro);
            }
            if (list != null && list.Count > 0) result = list.ToArray();
            // Two threads can build the same type at once; the indexer assignment lets the last
            // one win.
            Cache[type] = result;
            return result;
        }

#region 
        public static PropertySetter CreateSetter(PropertyInfo property)
        {
            Type type = property.DeclaringType;
            // Tying the dynamic method to the declaring type lets the emitted code call that
            // type's setter.
            var dm = new DynamicMethod("", null, new[] { typeof(object), typeof(object) }, type);
            ILGenerator il = dm.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            // Unbox_Any unboxes value types and casts reference types, so a boxed value must match
            // the property type exactly, e.g. a boxed long for an int property throws
            // InvalidCastException, and null for a value-type property throws.
            il.Emit(OpCodes.Unbox_Any, property.PropertyType);
            il.Emit(OpCodes.Callvirt, property.GetSetMethod());
            il.Emit(OpCodes.Ret);
            return (PropertySetter)dm.CreateDelegate(typeof(PropertySetter));
        }
#endregion
    }
}
