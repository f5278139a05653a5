/*
 * Leaves members marked JsonSignIgnore out of Json.NET output, so text serialized for a signature
 * omits them. Instance lets callers share one resolver and its contract cache.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace BRINELIO.Common
{
    /// <summary>
    /// 签名json序列化的契约解析器：标记了 JsonSignIgnore 的成员不参与序列化
    /// </summary>
    public class SignContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// 共享实例，Json.NET 按解析器实例缓存契约
        /// </summary>
        public static readonly SignContractResolver Instance = new SignContractResolver();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            // With this resolver, Ignored drops the member both when serializing and when
            // deserializing.
            if (member.GetCustomAttribute<JsonSignIgnoreAttribute>(true) != null)
                property.Ignored = true;
            return property;
        }
    }
}
