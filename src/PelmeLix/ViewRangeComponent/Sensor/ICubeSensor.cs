/*
 * Declares an internal box-shaped sensor that adds length, width and height to the base sensor.
 */
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    interface ICubeSensor:ISensorBase
    {
        float length { get; set; }
        float width { get; set; }
        float height { get; set; }

    }
}
