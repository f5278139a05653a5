/*
 * Provides lazily created, process-wide JsonSerializerSettings for three uses, plus the SHA-1 OID
 * string resolved through CryptoConfig when the class loads. The signing variant drops null
 * members and lets SignContractResolver choose which members appear. The default variant drops
 * nulls and skips reference loops. The result variant keeps nulls. Each getter builds its instance
 * on first read and returns that same object afterwards, so a change a caller makes to it affects
 * every later user. PubConstants forwards two of them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Security.Cryptography;
using Calleren.ClearancePlatform.Framework.HttpClients;

namespace BRINELIO.Common
{
    /// <summary>
    /// 系统常量
    /// </summary>
    public static class Constants
    {
        #region Json序列化设置
        #region 签名json序列化设置
        /// <summary>
        /// Cached instance behind SignJsonSerializerSettings; it stays null until the getter first
        /// runs.
        /// </summary>
        private static JsonSerializerSettings signJsonSerializerSettings = null;
        /// <summary>
        /// 签名json序列化设置
        /// </summary>
        public static JsonSerializerSettings SignJsonSerializerSettings
        {
            get
            {
                if (signJsonSerializerSettings == null)
                {
                    // Every option here shapes the exact text produced with these settings. Adding
                    // a converter or changing null handling therefore changes the serialized
                    // output that every caller builds from it.
                    signJsonSerializerSettings = new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        ContractResolver = SignContractResolver.Instance,
                        Formatting= Formatting.None,
                    };
                    signJsonSerializerSettings.Converters.Add(new JsonDateTimeConverter());
                }

                return signJsonSerializerSettings;
            }
        }
        #endregion

        #region 默认输出
        private static JsonSerializerSettings defaultJsonSerializerSettings = null;
        /// <summary>
        /// 默认输出
        /// </summary>
        public static JsonSerializerSettings DefaultJsonSerializerSettings
        {
            get
            {
                // The object is built once; later reads skip this block and return the cached
                // instance.
                if(defaultJsonSerializerSettings == null)
                {
                    // Reference loops are skipped rather than throwing, so object graphs with
                    // back-references still serialize.
                    defaultJsonSerializerSettings = new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        Formatting= Formatting.None,
                        ReferenceLoopHandling= ReferenceLoopHandling.Ignore
                    };
                    
                    defaultJsonSerializerSettings.Converters.Add(new JsonDateTimeConverter());
                }

                return defaultJsonSerializerSettings;
            }
        }
        #endregion

        #region 带有ResultBase的输出
        private static JsonSerializerSettings defaultJsonResultSerializerSettings = null;

        /// <summary>
        /// 带有ResultBase的输出
        /// </summary>
        public static JsonSerializerSettings DefaultJsonResultSerializerSettings
        {
            get
            {
                if (defaultJsonResultSerializerSettings == null)
                {
                    // NullValueHandling keeps its default here, so null members are written as
                    // null, unlike in the other two variants.
                    defaultJsonResultSerializerSettings = new JsonSerializerSettings()
                    {
                        Formatting = Formatting.None,
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    };

                    defaultJsonResultSerializerSettings.Converters.Add(new JsonDateTimeConverter());
                }

                return defaultJsonResultSerializerSettings;
            }
        }
        #endregion
        #endregion

        #region OID
        /// <summary>
        /// SHA1算法的OID
        /// </summary>
        public static readonly string SHA1OID = CryptoConfig.MapNameToOID("SHA1");
        #endregion
    }

    /// <summary>
    /// 公用常量
    /// </summary>
    public static class PubConstants
    {
        #region Json序列化设置
        
        /// <summary>
        /// 默认输出
        /// </summary>
        public static JsonSerializerSettings DefaultJsonSerializerSettings
        {
            get
            {
                // Returns the very same cached object as Constants, not a copy.
                return Constants.DefaultJsonSerializerSettings;
            }
        }

        /// <summary>
        /// 带有ResultBase的输出
        /// </summary>
        public static JsonSerializerSettings DefaultJsonResultSerializerSettings
        {
            get
            {
                return Constants.DefaultJsonResultSerializerSettings;
            }
        }
        #endregion
    }
}
