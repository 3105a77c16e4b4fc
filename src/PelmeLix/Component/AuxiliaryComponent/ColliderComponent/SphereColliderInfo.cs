/*
 * Holds one sphere collider's center and radius as doubles, stores them in JSON after the base
 * fields, and on Init adds a SphereCollider built from them. Its attribute Key lets
 * ColliderInfoFac create it when a stored Type names a sphere.
 */
using Autofac;
using UnityEngine;

namespace PelmeLix;

[RegisterAttribute(As = typeof(ColliderInfoBase), Key = (int)ColliderType.SphereCollider)]
public class SphereColliderInfo : ColliderInfoBase
{
    //SphereCollider
    public double CenterX { get; set; }
    public double CenterY { get; set; }
    public double CenterZ { get; set; }
    public double Radius { get; set; }

    public override void Serialize(LitJson.JsonData json)
    {
        base.Serialize(json);
        WriteValue(json, "CenterX", CenterX);
        WriteValue(json, "CenterY", CenterY);
        WriteValue(json, "CenterZ", CenterZ);

        WriteValue(json, "Radius", Radius);
    }

    public override void DeSerialize(LitJson.JsonData json)
    {
        base.DeSerialize(json);
        CenterX = ReadDouble(json, "CenterX");
        CenterY = ReadDouble(json, "CenterY");
        CenterZ = ReadDouble(json, "CenterZ");
        Radius = ReadDouble(json, "Radius");
    }

    /// <summary>
    /// A null object only logs. Otherwise each call adds another SphereCollider and keeps it in
    /// Collider, with the doubles narrowed to float.
    /// </summary>
    public override void Init(GameObject obj)
    {
        if (obj == null)
        {
            DebugUtil.Log("空的对象无法初始化ColliderInfo", "#72ddddff");
            return;
        }

        base.Init(obj);
        SphereCollider collider = obj.AddComponent<SphereCollider>();
        collider.center = new Vector3((float)CenterX, (float)CenterY, (float)CenterZ);
        collider.radius = (float)Radius;
        collider.isTrigger = IsTrigger;
        Collider = collider;
    }
}
