/*
 * Declares a sensor bound to a GameObject through SetObject, with Init and Dispose and a Process
 * step fed the elapsed time. It also carries position, rotation, detect type and layer settings, a
 * query for objects in range, and enter and out callbacks that pass the GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PelmeLix.ViewRangeComponent
{
    public interface ISensorBase
    {
        bool enable { get;}

        GameObject gameObject {get;}

        Transform transform {get;}

        LayerMask layerMask {get;}

        Vector3 Position {get;}
        Vector3 eulerAngle {get;}

        /// <summary>
        /// Reported separately from enable, so a sensor can be enabled yet not valid.
        /// </summary>
        bool isValid {get;}

        EDetectType detectType {get;}

        void Init();
        void Dispose();

        void SetObject(GameObject gameObject);

        void SetEnable(bool enable);

        void Process(float deltaTime);

        void SetPosition(Vector3 position);

        void SetRotation(Vector3 eulerAngle);

        void SetDetectType(EDetectType detectType);

        void SetDetectLayer(LayerMask layer);

        List<GameObject> GetAllObjectInRange();

        void AddOnSensorEnterListener(Action<GameObject> callback);

        void RemoveOnSensorEnterListener(Action<GameObject> callback);

        void AddOnSensorOutListener(Action<GameObject> callback);

        void RemoveOnSensorOutListener(Action<GameObject> callback);
    }
}
