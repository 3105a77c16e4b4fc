/*
 * One mask code entry: an integer ID and a display name, written to and read from JSON under the
 * field names. Missing keys read as 0 and an empty string.
 */
using LitJson;

namespace PelmeLix
{
    [System.Serializable]
    public class MaskCodeItem : SRPropertyBase
    {
        public int MarkCodeID;
        public string MarkCodeName;

        public override void Serialize(JsonData json)
        {
            WriteValue(json, nameof(MarkCodeID), MarkCodeID);
            WriteValue(json, nameof(MarkCodeName), MarkCodeName);
        }

        public override void DeSerialize(JsonData json)
        {
            MarkCodeID = ReadInteger(json, nameof(MarkCodeID), 0);
            MarkCodeName = ReadString(json, nameof(MarkCodeName), "");
        }
    }
}
