/*
 * Enumerates collider shapes matching Unity's four collider classes, and the pickup and trap
 * interaction kinds.
 */
namespace PelmeLix
{
    public enum ColliderType
    {
        BoxCollider,
        SphereCollider,
        CapsuleCollider,
        MeshCollider
    }

    /// <summary>
    /// 碰撞交互类型
    /// </summary>
    public enum ColliderInteractiveType
    {
        PickUp,
        Trap
    }
}
