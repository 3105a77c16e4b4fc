// Stand-in for the maker's modified LitJson: parsing and writing are handed on to Newtonsoft.Json.
using System;

namespace LitJson
{
    /// <summary>Raised when text handed to <see cref="JsonMapper"/> is not valid JSON.</summary>
    public class JsonException : Exception
    {
        public JsonException(string message) : base(message) { }
        public JsonException(string message, Exception inner) : base(message, inner) { }
    }
}
