/*
 * Turns an object into a request signature. ObjToDictionary reads each public, readable instance
 * property into a name-sorted dictionary, skipping any named Sign or Single in any letter case.
 * GetSign then joins the sorted pairs as key=value with & and hashes the result through
 * DEncrypt.MD5.Encrypt. Call ObjToDictionary first and pass its result to GetSign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BRINELIO.Common.WebAPISign
{
    public static class SignExtentions
    {
        /// <summary>
        /// 将对象转换为字典
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static SortedDictionary<string, string> ObjToDictionary(object obj)
        {
            var dictionary = new SortedDictionary<string, string>();
            var objType = obj.GetType();
            var propertyInfoList = objType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var item in propertyInfoList)
            {
                var method = item.GetGetMethod();
                // Names are upper-cased before comparison, so sign, Sign and SIGN are all left
                // out.
                if (method != null && method.IsPublic && item.Name.ToUpper() != "SIGN" && item.Name.ToUpper() != "SINGLE") //只关心公有方法和属性
                {
                    var value = method.Invoke(obj, new object[] { });
                    // A null value becomes an empty string, so {A=1, B=null} signs the text A=1&B=
                    // .
                    dictionary.Add(item.Name, value != null ? value.ToString() : "");
                }
            }
            return dictionary;
        }

        /// <summary>
        /// 根据字典获取签名
        /// </summary>
        /// <param name="dictionary"></param>
        /// <returns></returns>
        public static string GetSign(this SortedDictionary<string, string> dictionary)
        {
            var sbuilder = new StringBuilder();
            if (dictionary != null && dictionary.Count > 0)
            {
                int count = 0;
                foreach (var item in dictionary)
                {
                    // The & is left off the final pair, so {A=1, B=2} joins to A=1&B=2.
                    if (count == dictionary.Count - 1)
                        sbuilder.Append(item.Key + "=" + item.Value);
                    else
                        sbuilder.Append(item.Key + "=" + item.Value + "&");
                    count++;
                }
                return DEncrypt.MD5.Encrypt(sbuilder.ToString());
            }
            else
                return string.Empty;
        }
    }
}
