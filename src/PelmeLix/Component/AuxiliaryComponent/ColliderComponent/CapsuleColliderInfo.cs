/*
 * Stores one capsule collider's center, radius, height and axis, round-trips them through JSON
 * after the base fields, and on Init creates a matching CapsuleCollider on the given object.
 * ColliderInfoFac picks this class through its attribute Key when a stored Type names a capsule.
 */
using Autofac;
using UnityEngine;

namespace PelmeLix;

[RegisterAttribute(As = typeof(ColliderInfoBase), Key = (int)ColliderType.CapsuleCollider)]
public class CapsuleColliderInfo : ColliderInfoBase
{
    //CapsuleCollider
    public double CenterX { get; set; }
    public double CenterY { get; set; }
    public double CenterZ { get; set; }
    public double Radius { get; set; }
    public double Height { get; set; }
    public int Direction { get; set; }

    public override void Serialize(LitJson.JsonData json)
    {
        base.Serialize(json);
        WriteValue(json, "CenterX", CenterX);
        WriteValue(json, "CenterY", CenterY);
        WriteValue(json, "CenterZ", CenterZ);

        WriteValue(json, "Radius", Radius);
        // The key for Height is spelled Hight here and in DeSerialize, so both must change
        // together, and data already saved keeps the old key.
        WriteValue(json, "Hight", Height);
        WriteValue(json, "Direction", Direction);
    }

    public override void DeSerialize(LitJson.JsonData json)
    {
        base.DeSerialize(json);
        CenterX = ReadDouble(json, "CenterX");
        CenterY = ReadDouble(json, "CenterY");
        CenterZ = ReadDouble(json, "CenterZ");

        Radius = ReadDouble(json, "Radius");
        Height = ReadDouble(json, "Hight");
        Direction = ReadInteger(json, "Direction");
    }

    public override void Init(GameObject obj)
    {
        if (obj == null)
        {
            DebugUtil.Log("空的对象无法初始化ColliderInfo", "#72ddddff");
            return;
        }

        base.Init(obj);
        CapsuleCollider capsuleCollider = obj.AddComponent<CapsuleCollider>();
        capsuleCollider.center = new Vector3((float)CenterX, (float)CenterY, (float)CenterZ);
        capsuleCollider.radius = (float)Radius;
        capsuleCollider.height = (float)Height;
        // Direction goes straight to CapsuleCollider.direction, where Unity reads 0, 1 and 2 as
        // the X, Y and Z axes.
        capsuleCollider.direction = Direction;
        capsuleCollider.isTrigger = IsTrigger;
        Collider = capsuleCollider;
    }
}
