/*
 * Describes a mesh collider with only the shared base fields. Init adds a MeshCollider to the
 * object and copies the trigger flag, setting no mesh itself.
 */
using Autofac;
using UnityEngine;

namespace PelmeLix;

[RegisterAttribute(As = typeof(ColliderInfoBase), Key = (int)ColliderType.MeshCollider)]
public class MeshColliderInfo : ColliderInfoBase
{
    //MeshCollider

    public override void Init(GameObject obj)
    {
        if (obj == null)
        {
            DebugUtil.Log("空的对象无法初始化ColliderInfo", "#72ddddff");
            return;
        }

        base.Init(obj);
        MeshCollider meshCollider = obj.AddComponent<MeshCollider>();
        meshCollider.isTrigger = IsTrigger;
        Collider = meshCollider;
    }
}
