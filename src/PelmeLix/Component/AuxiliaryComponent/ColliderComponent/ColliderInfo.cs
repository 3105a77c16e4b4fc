/*
 * Pairs a collider record with its type number, and both go into one JSON object. On read, the
 * stored Type picks the subclass through ColliderInfoFac before that subclass reads its own
 * fields.
 */
using LitJson;

namespace PelmeLix;

[System.Serializable]
public class ColliderInfo : SRPropertyBase
{
    public int Type { get; set; } //0 BoxCollider    1SphereCollider  2CapsuleCollider    3MesheCollider

    public ColliderInfoBase InfoBase { get; set; }

    public override void Serialize(JsonData json)
    {
        WriteValue(json, "Type", Type);
        InfoBase?.Serialize(json);
    }

    public override void DeSerialize(JsonData json)
    {
        Type = ReadInteger(json, "Type");
        InfoBase = ColliderInfoFac.CreateColliderInfo(Type);
        InfoBase?.DeSerialize(json);
    }
}
