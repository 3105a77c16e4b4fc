// Stand-in for the maker's modified LitJson: parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace LitJson
{
    /// <summary>Turns JSON text into <see cref="JsonData"/> trees or typed objects and back, through Newtonsoft.Json.</summary>
    public static class JsonMapper
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Culture = CultureInfo.InvariantCulture,
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Double,
            Converters = { new JsonDataConverter() }
        };

        /// <summary>Parses JSON text into a tree. Empty text or a bare <c>null</c> gives null; bad JSON throws <see cref="JsonException"/>.</summary>
        public static JsonData ToObject(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json))
                       {
                           DateParseHandling = DateParseHandling.None,
                           FloatParseHandling = FloatParseHandling.Double,
                           Culture = CultureInfo.InvariantCulture
                       })
                {
                    if (!JsonData.ReadToken(reader)) return null;
                    JsonData result = JsonData.ReadFrom(reader);
                    if (JsonData.ReadToken(reader))
                        throw new JsonException("Unexpected text after the JSON value at " + reader.Path + ".");
                    return result;
                }
            }
            catch (JsonReaderException e)
            {
                throw new JsonException("Invalid JSON: " + e.Message, e);
            }
        }

        /// <summary>Reads JSON text into a new object of type T (public fields and properties, as Newtonsoft maps them).</summary>
        public static T ToObject<T>(string json)
        {
            if (typeof(T) == typeof(JsonData)) return (T)(object)ToObject(json);
            try
            {
                // A value of the wrong type raises Newtonsoft's JsonSerializationException here
                // and is not caught, whereas LitJson raises JsonException.
                return JsonConvert.DeserializeObject<T>(json, Settings);
            }
            catch (JsonReaderException e)
            {
                throw new JsonException("Invalid JSON: " + e.Message, e);
            }
        }

        /// <summary>Writes an object as compact JSON; a JsonData is written as its own <see cref="JsonData.ToJson"/>.</summary>
        public static string ToJson(object obj)
        {
            if (obj is JsonData data) return data.ToJson();
            return JsonConvert.SerializeObject(obj, Formatting.None, Settings);
        }

        /// <summary>Lets JsonData appear inside objects that Newtonsoft reads or writes.</summary>
        private sealed class JsonDataConverter : JsonConverter<JsonData>
        {
            public override void WriteJson(JsonWriter writer, JsonData value, JsonSerializer serializer)
            {
                if (value == null) writer.WriteNull(); else value.WriteTo(writer);
            }

            public override JsonData ReadJson(JsonReader reader, Type objectType, JsonData existingValue,
                bool hasExistingValue, JsonSerializer serializer)
            {
                return JsonData.ReadFrom(reader);
            }
        }
    }
}
