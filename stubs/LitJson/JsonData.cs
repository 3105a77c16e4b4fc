// Stand-in for the maker's modified LitJson: parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;

namespace LitJson
{
    /// <summary>
    /// A JSON tree node: an object (keys kept in insertion order), an array, or a scalar.
    /// A node made with <c>new JsonData()</c> has no type until it is used: setting a key makes it
    /// an object, <see cref="Add"/> makes it an array. JSON <c>null</c> is held as a C# null entry.
    /// </summary>
    public class JsonData : IEnumerable<JsonData>, IEquatable<JsonData>
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private JsonType type;
        private OrderedDictionary<string, JsonData> objectValue;
        private List<JsonData> arrayValue;
        private string stringValue;
        private long integerValue;   // Int and Long
        private double doubleValue;
        private bool boolValue;

        public JsonData() { }

        /// <summary>Wraps a value: string, bool, any integer type, float/double/decimal, enum, char,
        /// another JsonData (copied), a dictionary (object) or a sequence (array). null gives an untyped node.</summary>
        public JsonData(object value)
        {
            switch (value)
            {
                case null: break;
                case JsonData other: other.CopyInto(this); break;
                case string s: SetString(s); break;
                case bool b: type = JsonType.Boolean; boolValue = b; break;
                case char c: SetString(c.ToString()); break;
                case int i: SetInteger(i); break;
                case long l: SetInteger(l); break;
                case uint ui: SetInteger(ui); break;
                case short sh: SetInteger(sh); break;
                case ushort us: SetInteger(us); break;
                case byte by: SetInteger(by); break;
                case sbyte sb: SetInteger(sb); break;
                case ulong ul:
                    if (ul <= long.MaxValue) SetInteger((long)ul); else SetDouble(ul);
                    break;
                case float f: SetDouble(FloatToDouble(f)); break;
                case double d: SetDouble(d); break;
                case decimal m: SetDouble((double)m); break;
                case Enum e:
                    object raw = Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()), Inv);
                    if (raw is ulong big && big > long.MaxValue) SetDouble(big);
                    else SetInteger(Convert.ToInt64(raw, Inv));
                    break;
                case IDictionary dict:
                    SetJsonType(JsonType.Object);
                    foreach (DictionaryEntry entry in dict)
                        objectValue[Convert.ToString(entry.Key, Inv)] = Wrap(entry.Value);
                    break;
                case IEnumerable seq:
                    SetJsonType(JsonType.Array);
                    foreach (object item in seq)
                        arrayValue.Add(Wrap(item));
                    break;
                default:
                    throw new ArgumentException("JsonData cannot hold a value of type " + value.GetType().FullName);
            }
        }

        // ---- conversions ----

        public static implicit operator JsonData(string value) => value == null ? null : new JsonData(value);
        public static implicit operator JsonData(int value) => new JsonData(value);
        public static implicit operator JsonData(long value) => new JsonData(value);
        public static implicit operator JsonData(float value) => new JsonData(value);
        public static implicit operator JsonData(double value) => new JsonData(value);
        public static implicit operator JsonData(bool value) => new JsonData(value);

        /// <summary>
        /// These casts go through the lenient As readers, so a node of another type converts
        /// instead of throwing. A string "12" casts to int 12, and an int 12 casts to string "12".
        /// LitJson's explicit casts throw InvalidCastException when the node does not hold that
        /// type.
        /// </summary>
        public static explicit operator string(JsonData data) => data?.AsString;
        public static explicit operator int(JsonData data) => data.AsInt;
        public static explicit operator long(JsonData data) => data.AsLong;
        public static explicit operator float(JsonData data) => data.AsFloat;
        public static explicit operator double(JsonData data) => data.AsDouble;
        public static explicit operator bool(JsonData data) => data.AsBool;

        // ---- lenient readers ----

        /// <summary>Strings as they are; numbers and booleans as invariant text; objects/arrays as JSON; untyped as "".</summary>
        public string AsString
        {
            get
            {
                switch (type)
                {
                    case JsonType.String: return stringValue;
                    case JsonType.Int:
                    case JsonType.Long: return integerValue.ToString(Inv);
                    case JsonType.Double: return doubleValue.ToString("R", Inv);
                    case JsonType.Boolean: return boolValue ? "true" : "false";
                    case JsonType.Object:
                    case JsonType.Array: return ToJson();
                    default: return "";
                }
            }
        }

        public double AsDouble
        {
            get
            {
                switch (type)
                {
                    case JsonType.Double: return doubleValue;
                    case JsonType.Int:
                    case JsonType.Long: return integerValue;
                    case JsonType.Boolean: return boolValue ? 1 : 0;
                    case JsonType.String: return TryParseNumber(stringValue, out double d) ? d : 0;
                    default: return 0;
                }
            }
        }

        public float AsFloat => (float)AsDouble;

        public long AsLong
        {
            get
            {
                switch (type)
                {
                    case JsonType.Int:
                    case JsonType.Long: return integerValue;
                    case JsonType.Double: return DoubleToLong(doubleValue);
                    case JsonType.Boolean: return boolValue ? 1 : 0;
                    case JsonType.String:
                        if (long.TryParse(stringValue?.Trim(), NumberStyles.Integer, Inv, out long l)) return l;
                        return TryParseNumber(stringValue, out double d) ? DoubleToLong(d) : 0;
                    default: return 0;
                }
            }
        }

        public int AsInt => unchecked((int)AsLong);

        public uint AsUint => unchecked((uint)AsLong);

        /// <summary>Booleans as they are; numbers are true when not 0; strings "true"/"false" (any case) or a number.</summary>
        public bool AsBool
        {
            get
            {
                switch (type)
                {
                    case JsonType.Boolean: return boolValue;
                    case JsonType.Int:
                    case JsonType.Long: return integerValue != 0;
                    case JsonType.Double: return doubleValue != 0;
                    case JsonType.String:
                        string s = stringValue?.Trim();
                        if (bool.TryParse(s, out bool b)) return b;
                        return TryParseNumber(s, out double d) && d != 0;
                    default: return false;
                }
            }
        }

        // ---- type ----

        public bool IsObject => type == JsonType.Object;
        public bool IsArray => type == JsonType.Array;
        public bool IsString => type == JsonType.String;
        public bool IsInt => type == JsonType.Int;
        public bool IsLong => type == JsonType.Long;
        public bool IsDouble => type == JsonType.Double;
        public bool IsBoolean => type == JsonType.Boolean;

        public JsonType GetJsonType() => type;

        /// <summary>Gives the node the type; if it had another type, its value is reset to that type's empty value.</summary>
        public void SetJsonType(JsonType newType)
        {
            if (newType == type) return;
            objectValue = null;
            arrayValue = null;
            stringValue = null;
            integerValue = 0;
            doubleValue = 0;
            boolValue = false;
            type = newType;
            if (newType == JsonType.Object) objectValue = new OrderedDictionary<string, JsonData>();
            else if (newType == JsonType.Array) arrayValue = new List<JsonData>();
            else if (newType == JsonType.String) stringValue = "";
        }

        /// <summary>True for null, an untyped node, or an empty object, array or string.</summary>
        public static bool IsNullOrEmpty(JsonData data)
        {
            if (data == null) return true;
            switch (data.type)
            {
                case JsonType.None: return true;
                case JsonType.Object: return data.objectValue.Count == 0;
                case JsonType.Array: return data.arrayValue.Count == 0;
                case JsonType.String: return string.IsNullOrEmpty(data.stringValue);
                default: return false;
            }
        }

        // ---- object / array access ----

        /// <summary>Object member. Reading needs the key to exist; writing to an untyped node makes it an object.</summary>
        public JsonData this[string key]
        {
            get
            {
                RequireType(JsonType.Object, "read a key of");
                if (key == null || !objectValue.TryGetValue(key, out JsonData value))
                    throw new KeyNotFoundException("The JSON object has no key '" + key + "'.");
                return value;
            }
            set
            {
                if (type == JsonType.None) SetJsonType(JsonType.Object);
                RequireType(JsonType.Object, "set a key on");
                if (key == null) throw new ArgumentNullException(nameof(key));
                objectValue[key] = value;
            }
        }

        /// <summary>Array element, or the index-th member of an object in insertion order.</summary>
        public JsonData this[int index]
        {
            get
            {
                if (type == JsonType.Array) return arrayValue[index];
                if (type == JsonType.Object) return objectValue.GetAt(index).Value;
                throw new InvalidOperationException("Cannot index a JSON node of type " + type + ".");
            }
            set
            {
                if (type == JsonType.None) SetJsonType(JsonType.Array);
                if (type == JsonType.Array) arrayValue[index] = value;
                else if (type == JsonType.Object) objectValue.SetAt(index, value);
                else throw new InvalidOperationException("Cannot index a JSON node of type " + type + ".");
            }
        }

        public bool ContainsKey(string key) => type == JsonType.Object && key != null && objectValue.ContainsKey(key);

        /// <summary>Appends to an array (an untyped node becomes one). A JsonData is added as it is, other values are wrapped.</summary>
        public int Add(object value)
        {
            if (type == JsonType.None) SetJsonType(JsonType.Array);
            RequireType(JsonType.Array, "add an item to");
            arrayValue.Add(Wrap(value));
            return arrayValue.Count - 1;
        }

        /// <summary>Number of members of an object or items of an array; 0 for anything else.</summary>
        public int Count => type == JsonType.Object ? objectValue.Count : type == JsonType.Array ? arrayValue.Count : 0;

        /// <summary>The keys of an object in insertion order (empty for anything else).</summary>
        public ICollection<string> Keys => type == JsonType.Object ? objectValue.Keys : Array.Empty<string>();

        /// <summary>Removes a key (object) or an item (array, by reference or equal value).</summary>
        public bool Remove(object keyOrItem)
        {
            if (type == JsonType.Object)
                return keyOrItem is string key && objectValue.Remove(key);
            if (type == JsonType.Array)
            {
                for (int i = 0; i < arrayValue.Count; i++)
                {
                    if (ReferenceEquals(arrayValue[i], keyOrItem) || (keyOrItem is JsonData j && SameValue(arrayValue[i], j)))
                    {
                        arrayValue.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Empties an object or array (keeping its type).</summary>
        public void Clear()
        {
            objectValue?.Clear();
            arrayValue?.Clear();
        }

        /// <summary>Items of an array, or member values of an object in insertion order; nothing for scalars.</summary>
        public IEnumerator<JsonData> GetEnumerator()
        {
            if (type == JsonType.Array) return arrayValue.GetEnumerator();
            if (type == JsonType.Object) return objectValue.Values.GetEnumerator();
            return ((IEnumerable<JsonData>)Array.Empty<JsonData>()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // ---- text ----

        /// <summary>Compact JSON text. An untyped node is written as an empty object "{}".</summary>
        public string ToJson()
        {
            var sw = new StringWriter(Inv);
            using (var writer = new JsonTextWriter(sw) { Formatting = Formatting.None, Culture = Inv })
                WriteTo(writer);
            return sw.ToString();
        }

        /// <summary>Same as <see cref="AsString"/>: scalars as plain text, objects and arrays as JSON.</summary>
        public override string ToString() => AsString;

        internal void WriteTo(JsonWriter writer)
        {
            switch (type)
            {
                case JsonType.Object:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, JsonData> member in objectValue)
                    {
                        writer.WritePropertyName(member.Key);
                        WriteNode(writer, member.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case JsonType.Array:
                    writer.WriteStartArray();
                    foreach (JsonData item in arrayValue) WriteNode(writer, item);
                    writer.WriteEndArray();
                    break;
                case JsonType.String:
                    if (stringValue == null) writer.WriteNull(); else writer.WriteValue(stringValue);
                    break;
                case JsonType.Int: writer.WriteValue((int)integerValue); break;
                case JsonType.Long: writer.WriteValue(integerValue); break;
                case JsonType.Double: writer.WriteValue(doubleValue); break;
                case JsonType.Boolean: writer.WriteValue(boolValue); break;
                default:
                    writer.WriteStartObject();
                    writer.WriteEndObject();
                    break;
            }
        }

        private static void WriteNode(JsonWriter writer, JsonData node)
        {
            if (node == null) writer.WriteNull(); else node.WriteTo(writer);
        }

        /// <summary>Builds a tree from a Newtonsoft reader positioned on a value token (JSON null gives null).</summary>
        internal static JsonData ReadFrom(JsonReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                {
                    var node = new JsonData();
                    node.SetJsonType(JsonType.Object);
                    while (ReadToken(reader))
                    {
                        if (reader.TokenType == JsonToken.EndObject) return node;
                        if (reader.TokenType != JsonToken.PropertyName)
                            throw new JsonException("Expected a property name at " + reader.Path + ".");
                        string key = (string)reader.Value;
                        if (!ReadToken(reader)) break;
                        node.objectValue[key] = ReadFrom(reader);
                    }
                    throw new JsonException("Unterminated JSON object.");
                }
                case JsonToken.StartArray:
                {
                    var node = new JsonData();
                    node.SetJsonType(JsonType.Array);
                    while (ReadToken(reader))
                    {
                        if (reader.TokenType == JsonToken.EndArray) return node;
                        node.arrayValue.Add(ReadFrom(reader));
                    }
                    throw new JsonException("Unterminated JSON array.");
                }
                case JsonToken.Integer:
                    if (reader.Value is BigInteger big) return new JsonData((double)big);
                    return new JsonData(Convert.ToInt64(reader.Value, Inv));
                case JsonToken.Float:
                    return new JsonData(Convert.ToDouble(reader.Value, Inv));
                case JsonToken.String:
                    return new JsonData((string)reader.Value);
                case JsonToken.Boolean:
                    return new JsonData((bool)reader.Value);
                case JsonToken.Date:
                    return new JsonData(reader.Value is IFormattable f ? f.ToString("o", Inv) : reader.Value?.ToString());
                case JsonToken.Bytes:
                    return new JsonData(Convert.ToBase64String((byte[])reader.Value));
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return null;
                default:
                    throw new JsonException("Unexpected JSON token " + reader.TokenType + " at " + reader.Path + ".");
            }
        }

        /// <summary>Reads the next token that is not a comment.</summary>
        internal static bool ReadToken(JsonReader reader)
        {
            while (reader.Read())
                if (reader.TokenType != JsonToken.Comment) return true;
            return false;
        }

        // ---- equality ----

        /// <summary>Same type and value; objects and arrays compared member by member (Int and Long of equal value match).</summary>
        public bool Equals(JsonData other)
        {
            if (ReferenceEquals(this, other)) return true;
            if (other is null) return false;
            bool thisInteger = type == JsonType.Int || type == JsonType.Long;
            bool otherInteger = other.type == JsonType.Int || other.type == JsonType.Long;
            if (thisInteger || otherInteger) return thisInteger && otherInteger && integerValue == other.integerValue;
            if (type != other.type) return false;
            switch (type)
            {
                case JsonType.String: return stringValue == other.stringValue;
                case JsonType.Double: return doubleValue.Equals(other.doubleValue);
                case JsonType.Boolean: return boolValue == other.boolValue;
                case JsonType.Array:
                    if (arrayValue.Count != other.arrayValue.Count) return false;
                    for (int i = 0; i < arrayValue.Count; i++)
                        if (!SameValue(arrayValue[i], other.arrayValue[i])) return false;
                    return true;
                case JsonType.Object:
                    if (objectValue.Count != other.objectValue.Count) return false;
                    foreach (KeyValuePair<string, JsonData> member in objectValue)
                        if (!other.objectValue.TryGetValue(member.Key, out JsonData v) || !SameValue(member.Value, v)) return false;
                    return true;
                default: return true;
            }
        }

        private static bool SameValue(JsonData a, JsonData b) => a is null ? b is null : a.Equals(b);

        public override bool Equals(object obj) => obj is JsonData other && Equals(other);

        public override int GetHashCode()
        {
            switch (type)
            {
                case JsonType.Int:
                case JsonType.Long: return integerValue.GetHashCode();
                case JsonType.Double: return doubleValue.GetHashCode();
                case JsonType.String: return stringValue?.GetHashCode() ?? 0;
                case JsonType.Boolean: return boolValue.GetHashCode();
                default: return HashCode.Combine(type, Count);
            }
        }

        // ---- helpers ----

        private static JsonData Wrap(object value) => value as JsonData ?? (value == null ? null : new JsonData(value));

        private void SetString(string s) { type = JsonType.String; stringValue = s; }

        private void SetInteger(long value)
        {
            type = value >= int.MinValue && value <= int.MaxValue ? JsonType.Int : JsonType.Long;
            integerValue = value;
        }

        private void SetDouble(double value) { type = JsonType.Double; doubleValue = value; }

        // A float goes in as the double with the same shortest text (0.1f -> 0.1, not 0.10000000149011612).
        private static double FloatToDouble(float f) =>
            float.IsFinite(f) ? double.Parse(f.ToString("R", Inv), Inv) : f;

        private static long DoubleToLong(double d)
        {
            if (double.IsNaN(d)) return 0;
            if (d >= long.MaxValue) return long.MaxValue;
            if (d <= long.MinValue) return long.MinValue;
            return (long)d;
        }

        private static bool TryParseNumber(string s, out double d) =>
            double.TryParse(s?.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, Inv, out d);

        private void RequireType(JsonType wanted, string action)
        {
            if (type != wanted)
                throw new InvalidOperationException("Cannot " + action + " a JSON node of type " + type + ".");
        }

        private void CopyInto(JsonData target)
        {
            target.SetJsonType(type);
            target.stringValue = stringValue;
            target.integerValue = integerValue;
            target.doubleValue = doubleValue;
            target.boolValue = boolValue;
            if (type == JsonType.Object)
                foreach (KeyValuePair<string, JsonData> member in objectValue)
                    target.objectValue[member.Key] = member.Value == null ? null : new JsonData(member.Value);
            else if (type == JsonType.Array)
                foreach (JsonData item in arrayValue)
                    target.arrayValue.Add(item == null ? null : new JsonData(item));
        }
    }
}
