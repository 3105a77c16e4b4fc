/*
 * Serializable box stored as Vector3Map fields, with implicit conversions to and from Unity
 * Bounds.
 */
using System;
using UnityEngine;

namespace PelmeLix
{
    [Serializable]
    public class RectBound
    {
        public Vector3Map center;
        public Vector3Map extents;
        public Vector3Map max;
        public Vector3Map min;
        public Vector3Map size;

        Bounds bound;

        /// <summary>
        /// Sets only center and extents; Contains and the conversion to Bounds read center and
        /// size, so size must be set separately.
        /// </summary>
        public RectBound(Vector3 center, Vector3 extents)
        {
            this.center = center;
            this.extents = extents;
        }


        public RectBound() { }

        public static implicit operator RectBound(Bounds bounds)
        {
            return new RectBound(bounds.center, bounds.extents)
            {
                max = bounds.max,
                min = bounds.min,
                size = bounds.size
            };
        }

        public static implicit operator Bounds(RectBound bounds)
        {
            return new Bounds(bounds.center, bounds.size);
        }

        /// <summary>
        /// Rebuilds the cached Bounds from center and size on every call, so later field changes
        /// are picked up.
        /// </summary>
        public bool Contains(Vector3 pos)
        {
            bound = new Bounds(center, size);

            return bound.Contains(pos);
        }
    }



}
