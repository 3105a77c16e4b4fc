/*
 * Resolves the ColliderInfoBase subclass registered in the container under the given type key.
 */
using Autofac;
using UnityEngine;

namespace PelmeLix;

public static class ColliderInfoFac
{
    public static ColliderInfoBase CreateColliderInfo(int type)
    {
        return DependencyInjection.Container.ResolveKeyed<ColliderInfoBase>(type);
    }
}
