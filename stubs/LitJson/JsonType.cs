// Stand-in for the maker's modified LitJson: parsing and writing are handed on to Newtonsoft.Json.
namespace LitJson
{
    /// <summary>The kind of value a <see cref="JsonData"/> node holds (None = not decided yet).</summary>
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }
}
