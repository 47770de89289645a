/*
 * A Newtonsoft.Json converter for the fields that name it in a JsonConverter attribute. Reading
 * parses the exact UTC text and returns local time. Writing turns any DateTime into UTC and
 * formats it the same way, so values make a round trip at whole-second precision.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace SydaTia.Models
{
    /// <summary>
    /// The web service's times: UTC text "yyyy-MM-dd HH:mm:ss" on the wire, local DateTime here.
    /// </summary>
    internal class UtcTimeConverter : JsonConverter
    {
        /// <summary>
        /// There is no fractional part and no zone marker, so milliseconds are dropped on write.
        /// </summary>
        private const string Format = "yyyy-MM-dd HH:mm:ss";

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The text must match the format exactly. A JSON null makes ParseExact throw, and any
            // other layout throws FormatException.
            DateTime utc = DateTime.ParseExact((string)reader.Value, Format, CultureInfo.InvariantCulture);
            // For example, 01:00:00 read on a UTC+8 machine becomes a local 09:00:00.
            return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // ToUniversalTime treats a DateTime of Unspecified kind as local, so plain local
            // values are shifted correctly.
            writer.WriteValue(((DateTime)value).ToUniversalTime().ToString(Format, CultureInfo.InvariantCulture));
        }
    }
}
