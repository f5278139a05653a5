/*
 * Lists an enum's members by reflecting over the public static fields of T, and for an enum those
 * are exactly its members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace BRINELIO.Common
{
    /// <summary>
    /// 枚举辅助类
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 枚举的每个成员一项：键为成员的 Description 文本（没有时为成员名），值为成员
        /// </summary>
        public static Dictionary<string, T> GetTexts<T>() where T : struct
        {
            var texts = new Dictionary<string, T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var description = field.GetCustomAttribute<DescriptionAttribute>();
                // Add throws on a duplicate key, so two members with the same Description text, or
                // a Description equal to another member's name, make GetTexts fail.
                texts.Add(description != null ? description.Description : field.Name, (T)field.GetValue(null));
            }
            return texts;
        }
    }
}
