/*
 * Extension helpers that turn loosely typed values into typed results with fallback defaults, plus
 * JSON and XML serialization helpers. Most Get* converters go through GetString, so null or
 * whitespace yields 0, an empty string, Guid.Empty or SqlDateTime.MinValue as a default. The
 * ColumnTo* converters treat only null and DBNull as empty. JSON output shares one settings
 * object, and JSON failures are logged through Logger and not rethrown. XML output starts from a
 * cached writer-settings template, and each caller receives its own clone of it.
 */
using Newtonsoft.Json;
using BRINELIO.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Xml;

namespace BRINELIO.Common
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Maps input onto T by serializing it to JSON with JavaScriptSerializer and reading that
        /// text back as T, so members are matched by name.
        /// </summary>
        public static T ConvertType<T>(object input)
        {
            var serializer = new JavaScriptSerializer();
            var s = serializer.Serialize(input);
            return serializer.Deserialize<T>(s);
        }

        /// <summary>
        /// 标准的Xml配置
        /// </summary>
        public static XmlWriterSettings DefaultXmlWriterSettings
        {
            get
            {
                // The template is built once, on the first read, and cached in
                // _defaultXmlWriterSettings.
                if (_defaultXmlWriterSettings == null)
                {
                    _defaultXmlWriterSettings = new XmlWriterSettings()
                    {
                        Encoding = Encoding.UTF8,
                        Indent = true,
                        IndentChars = "\t",
                        OmitXmlDeclaration = true,
                        DoNotEscapeUriAttributes = true
                    };
                }
                // Each caller gets a clone, so a change such as ToXmlBytes setting Encoding never
                // reaches the cached template or other callers.
                return _defaultXmlWriterSettings.Clone();
            }
        }

        /// <summary>
        /// 将指定对象序列化成Json格式字符中
        /// </summary>
        /// <param name="helper">扩展对象对象</param>
        /// <returns>序列化Json串</returns>
        public static string SerializeJson<T>(this T helper)
        {
            // Only a null reference gives the literal "null"; 0, a blank string and other values
            // are serialized as they are.
            string result = "null";
            // For a non-nullable value type this test is always true; a Nullable<T> without a
            // value compares equal to null and yields "null".
            if (helper != null)
            {
                try
                {
                    result = JsonConvert.SerializeObject(helper, _defaultJsonSerializerSettings);
                }
                catch (Exception ex)
                {
                    // A serialization failure is logged, and the method returns "null" rather than
                    // throwing.
                    Logger.LogException(ex);
                }
                finally
                {

                }
            }
            return result;
        }

        /// <summary>
        /// 将指定对象序列化成Json格式字符中
        /// </summary>
        /// <param name="helper">扩展对象对象</param>
        /// <returns>序列化Json串</returns>
        public static string SerializeJson(this System.Dynamic.DynamicObject helper)
        {
            // This overload is chosen only when the argument's compile-time type is DynamicObject
            // itself; a derived type binds to the generic overload. Unlike that one, it returns an
            // empty string, not "null", when the object is null or serialization fails.
            string result = string.Empty;
            // For a DynamicObject, IsNull can match only null, since its other cases test strings,
            // numbers and DateTime.
            if (!helper.IsNull())
            {
                try
                {
                    result = JsonConvert.SerializeObject(helper, _defaultJsonSerializerSettings);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
                finally
                {

                }
            }
            return result;
        }

        /// <summary>
        /// 写入指定文件Json对象
        /// </summary>
        /// <param name="helper">指定需要写入文件Json的对象</param>
        /// <param name="file">文件</param>
        public static void SaveJosn<T>(this T helper, FileInfo file)
        {
            // A null object writes nothing, so an existing file is left as it was.
            if (helper != null)
            {
                // Missing parent folders are created first, so WriteAllText does not fail on a new
                // path.
                if (!file.Directory.Exists) file.Directory.Create();
                // The text comes from the generic SerializeJson, so a failed serialization still
                // replaces the file's content with "null". Encoding.UTF8 makes WriteAllText write
                // a byte-order mark first.
                File.WriteAllText(file.FullName, helper.SerializeJson(), Encoding.UTF8);
            }
        }

        /// <summary>
        /// 写入指定文件Json对象
        /// </summary>
        /// <param name="helper">指定需要写入文件Json的对象</param>
        /// <param name="path">文件路径</param>
        public static void SaveJosn<T>(this T helper, string path)
        {
            // Only the blank-path check happens here; the null-object check and the directory
            // creation are in the FileInfo overload.
            if (string.IsNullOrWhiteSpace(path)) throw new ArgumentNullException("path");
            helper.SaveJosn(new FileInfo(path));
        }

        /// <summary>
        /// 序列化为Xml bytes
        /// </summary>
        /// <param name="o"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static byte[] ToXmlBytes(this object o, Encoding encoding = null)
        {
            byte[] bytes = null;
            // Unlike the JSON helpers, a null object throws here instead of returning a default.
            if (o == null) throw new ArgumentNullException("o");
            // The runtime type, not the static type, selects the XmlSerializer, so a derived
            // object is written with all its members; the default namespace is empty.
            var serializer = new System.Xml.Serialization.XmlSerializer(o.GetType(), string.Empty);
            var ns = new System.Xml.Serialization.XmlSerializerNamespaces();
            // A single empty prefix-to-namespace mapping stops XmlSerializer from adding its
            // xmlns:xsi and xmlns:xsd declarations to the root element.
            ns.Add(string.Empty, string.Empty);
            var settings = DefaultXmlWriterSettings;
            // The settings are a clone, so overriding Encoding affects only this call. With no
            // override the bytes are UTF-8 and tab-indented, with no XML declaration.
            if (encoding != null) settings.Encoding = encoding;
            using (MemoryStream mem = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(mem, settings))
                {
                    serializer.Serialize(writer, o, ns);
                }
                // ToArray runs after the using block has disposed the writer, which flushes its
                // buffered output into the stream. Reading the stream any earlier could return
                // truncated XML.
                bytes = mem.ToArray();
            }
            return bytes;
        }

        /// <summary>
        /// 将扩展对象转换为Boolean
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>Boolean</returns>
        public static bool GetBoolean(this object helper)
        {
            // Only "1", "Y", "YES" and "TRUE" count, compared through ToUpper and without
            // trimming. So true, "yes" and "True" give true, while " yes", "2" and null give
            // false.
            return helper != null && (helper.ToString() == "1" || helper.ToString().ToUpper() == "Y" || helper.ToString().ToUpper() == "YES" || helper.ToString().ToUpper() == "TRUE");
        }

        /// <summary>
        /// 将扩展属性对象转换为String
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns></returns>
        public static string GetString(this object helper)
        {
            // Trims surrounding whitespace; the other Get* converters use this result to decide
            // whether a value is blank.
            return helper == null ? string.Empty : helper.ToString().Trim();
        }

        /// <summary>
        /// 将扩展属性对象转换为Long
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>Long</returns>
        public static long GetLong(this object helper)
        {
            // Blank or null gives 0. Otherwise Convert.ToInt64 receives the untrimmed original,
            // and text that is not a whole number throws rather than falling back to 0.
            return string.IsNullOrWhiteSpace(helper.GetString()) ? 0 : Convert.ToInt64(helper);
        }

        /// <summary>
        /// 将扩展属性对象转换为Float
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>Float</returns>
        public static float GetFloat(this object helper)
        {
            // Follows GetLong: blank gives 0, other text is parsed by Convert under the current
            // culture, and unparsable text throws.
            return string.IsNullOrWhiteSpace(helper.GetString()) ? 0 : Convert.ToSingle(helper);
        }

        /// <summary>
        /// 将扩展属性对象转换为Double
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>Double</returns>
        public static double GetDouble(this object helper)
        {
            return string.IsNullOrWhiteSpace(helper.GetString()) ? 0 : Convert.ToDouble(helper);
        }

        /// <summary>
        /// 将扩展属性对象转换为Decimal
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>Decimal</returns>
        public static decimal GetDecimal(this object helper)
        {
            return string.IsNullOrWhiteSpace(helper.GetString()) ? Decimal.Zero : Convert.ToDecimal(helper);
        }

        /// <summary>
        /// 将扩展属性对象转换为Int
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>Int</returns>
        public static int GetInt(this object helper)
        {
            if (helper != null)
            {
                int result;
                // Unlike GetLong, a parse failure returns 0 instead of throwing. int.TryParse
                // accepts only integer text, so "3.7", a double 3.7 or a value beyond the int
                // range all give 0.
                if (!string.IsNullOrWhiteSpace(helper.GetString()) && int.TryParse(helper.ToString(), out result))
                {
                    return result;
                }
            }
            return 0;
        }

        /// <summary>
        /// 将扩展属性对象转换为DateTime
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>DateTime</returns>
        public static DateTime GetDateTime(this object helper)
        {
            // Blank input returns EmptyDateTime, i.e. SqlDateTime.MinValue. Other text goes to
            // Convert.ToDateTime, which throws if the text cannot be parsed.
            if (string.IsNullOrWhiteSpace(helper.GetString())) return helper.EmptyDateTime();
            return Convert.ToDateTime(helper);
        }

        /// <summary>
        /// Splits a 32-character run of word characters into the 8-4-4-4-12 groups of a GUID.
        /// </summary>
        private static readonly Regex _RegxGuid = new Regex(@"(\w{8})(\w{4})(\w{4})(\w{4})(\w{12})", RegexOptions.IgnoreCase);
        /// <summary>
        /// 将扩展属性对象转换为Guid
        /// </summary>
        /// <param name="helper"></param>
        /// <returns></returns>
        public static Guid GetGuid(this object helper)
        {
            Guid guid = Guid.Empty;
            string guidStr = string.Empty;
            if (helper != null && !string.IsNullOrWhiteSpace(helper.GetString()))
            {
                guidStr = helper.ToString().Trim();
                // A 32-character value, such as the "N" format of a GUID, is rewritten by the
                // regex into the dashed 36-character form.
                guidStr = guidStr.Length == 32 ? _RegxGuid.Match(guidStr).Result("$1-$2-$3-$4-$5").Trim() : guidStr;
                // Any length other than 32 or 36 clears the string, so the result stays
                // Guid.Empty; a braced 38-character GUID is one such case.
                if (guidStr.Length != 36) guidStr = string.Empty;
            }
            if (!string.IsNullOrWhiteSpace(guidStr) && guidStr.Trim().Length == 36)
                guid = new Guid(guidStr.Trim());
            return guid;
        }


        /// <summary>
        /// 返回SQLServer最小时间值1753-01-01
        /// </summary>
        /// <param name="helper"></param>
        /// <returns></returns>
        public static DateTime EmptyDateTime(this object helper)
        {
            // The argument is ignored. GetDateTime receives a non-blank DateTime here and returns
            // it through Convert.ToDateTime, so the two methods do not keep calling each other.
            return SqlDateTime.MinValue.Value.GetDateTime();
        }

        public static string GetAmount(this object helper)
        {
            // N0 rounds to a whole number and adds the current culture's group separators, so
            // 1234567.8 gives "1,234,568" under an en-US culture; blank input gives "0".
            return string.Format("{0:N0}", helper.GetDecimal());
        }

        /// <summary>
        /// 验证扩展对象是否为NULL
        /// </summary>
        /// <param name="helper">扩展对象</param>
        /// <returns>方法是否成功</returns>
        public static bool IsNull(this object helper)
        {
            // Treats as empty: null, a blank string, a zero of the listed integer types,
            // SqlDateTime.MinValue and a double within 0.01 of zero. Decimal, float and sbyte are
            // never checked, so 0m returns false, and so does DateTime.MinValue.
            if (helper == null ||
                (helper is string && string.IsNullOrWhiteSpace(helper.ToString()))
                || ((helper is int || helper is long || helper is short || helper is byte || helper is uint || helper is ulong || helper is ushort) && helper.ToString() == "0")
                || (helper is DateTime && (DateTime)helper == helper.EmptyDateTime())
                 || (helper is double && Math.Abs((double)helper) < 0.01))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 返回SQLserver服务器的最小值和最大值之间的时间值
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime GetValidSqlDateTime(this DateTime dateTime)
        {
            DateTime validDateTime = dateTime;
            // Clamps into the range SqlDateTime can hold: DateTime.MinValue becomes
            // SqlDateTime.MinValue and DateTime.MaxValue becomes SqlDateTime.MaxValue, while
            // values inside the range come back unchanged.
            if (validDateTime < SqlDateTime.MinValue.Value)
            {
                validDateTime = SqlDateTime.MinValue.Value;
            }
            else if (validDateTime > SqlDateTime.MaxValue.Value)
            {
                validDateTime = SqlDateTime.MaxValue.Value;
            }

            return validDateTime;
        }

        /// <summary>
        /// 将extObj列转成int
        /// </summary>
        /// <param name="column">数据库列</param>
        /// <returns>int</returns>
        public static int ColumnToInt(this object column)
        {
            // The ColumnTo* converters treat only null and DBNull.Value as empty. An empty string
            // or any other value Convert cannot handle throws.
            return column == null || column == DBNull.Value ? 0 : Convert.ToInt32(column);
        }

        /// <summary>
        /// 将extObj列转成long
        /// </summary>
        /// <param name="column">数据库列</param>
        /// <returns>long</returns>
        public static long ColumnToLong(this object column)
        {
            return column == null || column == DBNull.Value ? 0 : Convert.ToInt64(column);
        }

        /// <summary>
        /// 将extObj列转成string
        /// </summary>
        /// <param name="column">数据库列</param>
        /// <returns>string</returns>
        public static string ColumnToString(this object column)
        {
            return column == null || column == DBNull.Value ? string.Empty : column.ToString();
        }

        /// <summary>
        /// 将extObj列转成DateTime
        /// </summary>
        /// <param name="column">数据库列</param>
        /// <returns>DateTime</returns>
        public static DateTime ColumnToDateTime(this object column)
        {
            // An empty column gives SqlDateTime.MinValue, the same value GetDateTime uses for
            // blank input.
            return column == null || column == DBNull.Value ? SqlDateTime.MinValue.Value : Convert.ToDateTime(column);
        }

        /// <summary>
        /// 将extObj列转成decimal
        /// </summary>
        /// <param name="column">数据库列</param>
        /// <returns>decimal</returns>
        public static decimal ColumnToDecimal(this object column)
        {
            return column == null || column == DBNull.Value ? Decimal.Zero : Convert.ToDecimal(column);
        }

        public static Guid ColumnToGuid(this object column)
        {
            // Parses through the string form, so a Guid value or text in any format Guid.Parse
            // accepts works; other text throws FormatException.
            return column == null || column == DBNull.Value ? Guid.Empty : Guid.Parse(ColumnToString(column));
        }

        /// <summary>
        /// 将extObj列转成double
        /// </summary>
        /// <param name="column">数据库列</param>
        /// <returns>double</returns>
        public static double ColumnToDouble(this object column)
        {
            return column == null || column == DBNull.Value ? 0 : Convert.ToDouble(column);
        }

        /// <summary>
        /// 连接字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="splitChar"></param>
        /// <returns></returns>
        public static string ToJoinString<T>(this IEnumerable<T> source, char splitChar)
        {
            // Null or empty input returns an empty string.
            if (source == null || source.Count() == 0) return "";

            string keys = "";
            foreach (T key in source)
            {
                // Each element is prefixed with the separator, and the leading one is cut off
                // afterwards: [1, 2, 3] with ',' builds ",1,2,3" and returns "1,2,3". A null
                // element adds nothing between its separators.
                keys = $"{keys}{splitChar}{key}";
            }
            if (keys.Length > 0)
                keys = keys.Substring(1);
            return keys;
        }


        /// <summary>
        /// 格式化decimal类型变量为decimal类型数据(最多四位小数,四舍五入)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static decimal ToFormattedDecimal(this decimal value)
        {
            // The value is first rounded to four decimal places, so 1.23456 becomes "1.2346".
            string str = value.ToString("0.0000");
            var strs = str.Split('.');
            if (strs.Length > 1)
            {
                string left = strs[0];
                string right = strs[1];
                int length = right.Length;
                string formattedRight = "";
                // Walks only the fourth and third fraction digits. The fourth is kept only if it
                // is non-zero; the third is kept if it or a kept fourth is non-zero. So 1.5
                // ("1.5000") returns 1.50, 1.2030 returns 1.203, 1.2301 returns 1.2301.
                for (int i = length - 1; i > 1; i--)
                {
                    var item = right[i].ToString();
                    if (i == 3)
                    {
                        if (int.Parse(item) > 0) formattedRight = item + formattedRight;
                    }
                    else if (i == 2)
                    {
                        if (!string.IsNullOrWhiteSpace(formattedRight) && int.Parse(formattedRight) > 0)
                            formattedRight = item + formattedRight;
                        else
                        {
                            if (int.Parse(item) > 0) formattedRight = item + formattedRight;
                        }
                    }
                }
                // The first two fraction digits are always kept, so the parsed result never has
                // fewer than two decimal places in its scale.
                formattedRight = right.Substring(0, 2) + formattedRight;
                str = left + "." + formattedRight;
            }
            return decimal.Parse(str);
        }

        /// <summary>
        /// 格式化decimal类型变量为decimal类型数据(最多两位小数,四舍五入)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static decimal ToFormatDecimalMaxTwoPlace(this decimal value)
        {
            var str = "";
            // Only a value with a fractional part is rounded to two places; whole numbers are
            // printed without decimals. So 2.345 gives 2.35, 2.001 gives 2.00 and 3.0 gives 3.
            if (value - Math.Floor(value) > 0)
            {
                str = value.ToString("0.00");
            }
            else
            {
                str = value.ToString("0");
            }
            return decimal.Parse(str);
        }

        /// <summary>
        /// Backing field for DefaultXmlWriterSettings; it stays null until the property is first
        /// read.
        /// </summary>
        private static XmlWriterSettings _defaultXmlWriterSettings = null;

        /// <summary>
        /// Shared by both SerializeJson overloads: properties whose value is null are left out, and
        /// the output has no indentation.
        /// </summary>
        internal static readonly JsonSerializerSettings _defaultJsonSerializerSettings = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Newtonsoft.Json.Formatting.None
        };
    }

}
