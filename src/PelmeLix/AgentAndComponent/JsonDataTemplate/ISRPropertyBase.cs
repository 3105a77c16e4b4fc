/*
 * Defines the property value kinds and a LitJson read/write contract for property objects.
 */
using LitJson;

namespace PelmeLix
{
    public enum PropertyType
    {
        None,
        Int32,
        Float,
        String,
        Vector3,
        PropertyList
    }

    public interface ISRPropertyBase
    {
        void DeSerialize(JsonData json);
        void Serialize(JsonData json);
    }
}
