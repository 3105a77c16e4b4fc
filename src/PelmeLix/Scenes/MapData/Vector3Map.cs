/*
 * Plain x, y, z holder that converts to and from Vector3 implicitly, so fields of this type can be
 * assigned from and used as a Vector3.
 */
using System;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 可序列化的三维向量（与Vector3互转）
    /// </summary>
    [Serializable]
    public class Vector3Map
    {
        public float x;
        public float y;
        public float z;

        public Vector3Map() { }

        public Vector3Map(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector3Map(Vector3 v)
        {
            return new Vector3Map(v.x, v.y, v.z);
        }

        public static implicit operator Vector3(Vector3Map v)
        {
            // A null value converts to Vector3.zero instead of throwing.
            return v == null ? Vector3.zero : new Vector3(v.x, v.y, v.z);
        }
    }
}
