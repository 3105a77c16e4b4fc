/*
 * Holds one box collider's center and size as doubles, writes them to JSON after the shared base
 * fields and reads them back in the same order. On Init it adds a BoxCollider built from those
 * values. The attribute's Key is the Type number that ColliderInfo.DeSerialize hands to
 * ColliderInfoFac, so it decides which stored entries become this class.
 */
using Autofac;
using UnityEngine;

namespace PelmeLix;

[RegisterAttribute(As = typeof(ColliderInfoBase), Key = (int)ColliderType.BoxCollider)]
public class BoxColliderInfo : ColliderInfoBase
{
    //BoxCollider
    public double CenterX { get; set; }
    public double CenterY { get; set; }
    public double CenterZ { get; set; }
    public double SizeX { get; set; }
    public double SizeY { get; set; }
    public double SizeZ { get; set; }

    public override void Serialize(LitJson.JsonData json)
    {
        base.Serialize(json);

        WriteValue(json, "CenterX", CenterX);
        WriteValue(json, "CenterY", CenterY);
        WriteValue(json, "CenterZ", CenterZ);

        WriteValue(json, "SizeX", SizeX);
        WriteValue(json, "SizeY", SizeY);
        WriteValue(json, "SizeZ", SizeZ);
    }

    public override void DeSerialize(LitJson.JsonData json)
    {
        base.DeSerialize(json);

        CenterX = ReadDouble(json, "CenterX");
        CenterY = ReadDouble(json, "CenterY");
        CenterZ = ReadDouble(json, "CenterZ");

        SizeX = ReadDouble(json, "SizeX");
        SizeY = ReadDouble(json, "SizeY");
        SizeZ = ReadDouble(json, "SizeZ");
    }

    /// <summary>
    /// A null object only logs and leaves Collider unset. Each call adds another BoxCollider, with
    /// the doubles narrowed to float for Unity.
    /// </summary>
    public override void Init(GameObject obj)
    {
        if (obj == null)
        {
            DebugUtil.Log("空的对象无法初始化ColliderInfo", "#72ddddff");
            return;
        }

        base.Init(obj);
        BoxCollider boxCollider = obj.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3((float)CenterX, (float)CenterY, (float)CenterZ);
        boxCollider.size = new Vector3((float)SizeX, (float)SizeY, (float)SizeZ);
        boxCollider.isTrigger = IsTrigger;
        Collider = boxCollider;
    }
}
