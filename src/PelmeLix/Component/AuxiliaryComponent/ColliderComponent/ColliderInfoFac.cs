using Autofac;
using UnityEngine;

namespace PelmeLix;

public static class ColliderInfoFac
{
    public static ColliderInfoBase CreateColliderInfo(int type)
    {
        var colliderInfoBase = DependencyInjection.Container.ResolveKeyed<ColliderInfoBase>(type);
        return colliderInfoBase;
    }
}
