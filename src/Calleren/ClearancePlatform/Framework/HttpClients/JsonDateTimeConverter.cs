/*
 * Converts DateTime to and from a count of milliseconds since the Unix epoch for Json.NET. Null
 * and already-parsed Date tokens pass through, and integers are read as UTC and returned as local
 * time. Any other token, or a non-DateTime value on write, throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Calleren.ClearancePlatform.Framework.HttpClients
{
    internal class JsonDateTimeConverter : DateTimeConverterBase
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            else if (reader.TokenType == JsonToken.Date)
                return (DateTime)reader.Value;
            if (reader.TokenType != JsonToken.Integer)
                throw new Exception(string.Format("日期格式错误,got {0}.", reader.TokenType));

            long milliseconds = reader.Value == null ? 0 : (long)reader.Value;
            DateTime date = new DateTime(1970, 1, 1);
            // The epoch value has Kind Unspecified, which ToLocalTime treats as UTC: 1500 gives
            // the epoch plus 1.5 seconds, shown in local time.
            date = date.AddMilliseconds(milliseconds).ToLocalTime();

            return date;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            long milliseconds;
            // ToUniversalTime treats a value of Kind Unspecified as local time, and the cast to
            // long cuts off fractions of a millisecond.
            if (value is DateTime)
                // Convert to javascript number (64 bit floating point) according to JSON spec
                milliseconds = (long)(new TimeSpan(Convert.ToDateTime(value).ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks).TotalMilliseconds);
            else
            {
                throw new Exception("时间格式错误.2");
            }

            writer.WriteValue(milliseconds);
        }
    }
}
