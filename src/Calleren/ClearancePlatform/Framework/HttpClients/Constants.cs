/*
 * Shared Json.NET settings, created on first read and then returned as the same instance, so
 * changing them affects every user. Nulls are omitted, output is unindented, reference loops are
 * skipped instead of throwing, and DateTime values go through JsonDateTimeConverter as Unix
 * milliseconds. SHA1OID holds the OID that CryptoConfig maps to the name SHA1.
 */
using Newtonsoft.Json;

namespace Calleren.ClearancePlatform.Framework.HttpClients
{
    public static class Constants
    {
        private static JsonSerializerSettings defaultJsonSerializerSettings = null;
        public static JsonSerializerSettings DefaultJsonSerializerSettings
        {
            get
            {
                if (defaultJsonSerializerSettings == null)
                {
                    defaultJsonSerializerSettings = new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        Formatting = Formatting.None,
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    };
                    defaultJsonSerializerSettings.Converters.Add(new JsonDateTimeConverter());
                }
                return defaultJsonSerializerSettings;
            }
        }
        public static readonly string SHA1OID = System.Security.Cryptography.CryptoConfig.MapNameToOID("SHA1");
    }
}
