/*
 * Type tests that treat Nullable<T> like T. Every bool, DateTime and numeric check unwraps one
 * Nullable level through GetUnderlyingType, so int? counts as numeric and bool? as boolean.
 */
namespace System
{
    /// <summary>
    /// Type 的扩展方法：可空类型及布尔、时间、数值类型的判断（可空形式同样成立）
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// 是否为 Nullable&lt;T&gt;
        /// </summary>
        public static bool IsNullableType(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// 泛型类型的第一个类型参数，如 Nullable&lt;T&gt; 的 T
        /// </summary>
        public static Type GetGenericElementType(this Type type)
        {
            // A non-generic type throws IndexOutOfRangeException here; for Dictionary<K,V> the
            // result is K.
            return type.GetGenericArguments()[0];
        }

        /// <summary>
        /// 是否为 bool 或 bool?
        /// </summary>
        public static bool IsBooleanType(this Type type)
        {
            return GetUnderlyingType(type) == typeof(bool);
        }

        /// <summary>
        /// 是否为 DateTime 或 DateTime?
        /// </summary>
        public static bool IsDateTimeType(this Type type)
        {
            return GetUnderlyingType(type) == typeof(DateTime);
        }

        /// <summary>
        /// 是否为数值类型（整数、浮点数、decimal）或其可空形式，枚举除外
        /// </summary>
        public static bool IsNumericType(this Type type)
        {
            var underlying = GetUnderlyingType(type);
            // Enums are rejected first because Type.GetTypeCode on an enum returns its underlying
            // integer code, such as Int32, which the switch would accept.
            if (underlying.IsEnum) return false;
            // Char, Boolean, DateTime, String and Object codes reach the default branch and give
            // false.
            switch (Type.GetTypeCode(underlying))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        private static Type GetUnderlyingType(Type type)
        {
            // Only one level is unwrapped, and a non-nullable type comes back unchanged.
            return type.IsNullableType() ? type.GetGenericElementType() : type;
        }
    }
}
