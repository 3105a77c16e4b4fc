/*
 * Extends the sensor contract with a radius, read through a property and changed through
 * SetRadius.
 */
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    public interface ISphereSensor : ISensorBase
    {
        float radius { get;}

        void SetRadius(float radius);
    }
}
