/*
 * Writes a TimeSpan as the printable text hh:mm:ss.fff and reads that text back.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace CYSAREX.Connector.Helpers.Json
{
    public class PrintableTimespanConverter : JsonConverter
    {
        /// <summary>
        /// Days and sign are not in the pattern, so a span of 1 day 2 h 3 s is written as
        /// 02:00:03.000, and anything finer than a millisecond is dropped.
        /// </summary>
        private const string Format = @"hh\:mm\:ss\.fff";

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TimeSpan);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((TimeSpan)value).ToString(Format, CultureInfo.InvariantCulture));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives a null string here, and ParseExact throws on it.
            return TimeSpan.ParseExact((string)reader.Value, Format, CultureInfo.InvariantCulture);
        }
    }
}
