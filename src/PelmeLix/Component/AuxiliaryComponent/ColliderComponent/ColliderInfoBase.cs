/*
 * Base for collider records: the ID, trigger and active flags shared by each collider kind, and
 * their JSON round trip. It also holds a live Collider reference that is never serialized and is
 * set by the subclasses' Init or by ColliderComponent.
 */
using LitJson;
using UnityEngine;

namespace PelmeLix;

[System.Serializable]
public class ColliderInfoBase : SRPropertyBase
{
    //Collider
    public string ColliderID { get; set; }
    public bool IsTrigger { get; set; }
    public bool IsActive { get; set; } = true;

    public Collider Collider { get; set; }

    public virtual void Init(GameObject obj)
    {
    }

    //service
    public override void Serialize(JsonData json)
    {
        WriteValue(json, "IsActive", IsActive);
        WriteValue(json, "IsTrigger", IsTrigger);
        WriteValue(json, "ColliderID", ColliderID);
    }

    public override void DeSerialize(JsonData json)
    {
        IsActive = ReadBoolean(json, "IsActive");
        IsTrigger = ReadBoolean(json, "IsTrigger");
        ColliderID = ReadString(json, "ColliderID");
    }
}
