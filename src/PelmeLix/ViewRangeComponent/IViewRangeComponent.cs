/*
 * Declares the contract for a view-range component that is also an ISRServiceResComponent. Callers
 * configure it through read-only properties, each paired with a Set method: enable, sensor and
 * detect type, layer mask, field of view, clip planes, offset, rotation, transform path and data.
 * They can also subscribe to enter and out callbacks and query the agents it reports in range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PelmeLix;


namespace PelmeLix.ViewRangeComponent
{

    public interface IViewRangeComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 是否启用可视区域活动
        /// </summary>
        bool enable {get;}
        
        
        ESensorType sensorType{get;}

        EDetectType detectType{get;}

        LayerMask layerMask{get;}
        
        float fov {get;}

        float nearClipPlane {get;}
        /// <summary>
        /// 相对于主体的位置偏移
        /// </summary>
        Vector3 offset{get;}
        
        float farClipPlane{get;}


        void SetEnable(bool enable);

        void SetFov(float fov);

        void SetNearClipPlane(float nearClipPlane);

        void SetFarClipPlane(float farClipPlane);

        void SetSensorType(ESensorType type);

        void SetDetectType(EDetectType type);

        void SetLayerMask(LayerMask layer);

        void SetData(SolidDataBase data);

        void SetOffset(Vector3 pos);

        void SetRotation(Vector3 eulerAngle);

        void SetTransPath(string path);

        /// <summary>
        /// Enter and out callbacks receive a string rather than the agent object, unlike the
        /// GameObject callbacks of ISensorBase.
        /// </summary>
        void AddAgentObjEnterListener(Action<string> callback);

        void RemoveAgentObjEnterListener(Action<string> callback);

        void AddAgentObjOutListener(Action<string> callback);

        void RemoveAgentObjOutListener(Action<string> callback);

        List<ISRServiceResAgent> GetAllResAgentInRange();

        /// <summary>
        /// Returns a list even for the nearest agent, so a caller may get zero or several entries.
        /// </summary>
        List<ISRServiceResAgent> GetNearestResAgent();

        void GetPropertyData();

        void SetPropertyData();
    }
}
