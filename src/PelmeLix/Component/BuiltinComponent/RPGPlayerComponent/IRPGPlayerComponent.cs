/*
 * Declares the player-control component. It offers a first- or third-person camera type choice and
 * refresh calls that reapply zoom range and speed, rotation speed, offset and camera mode. It also
 * covers selecting the controlled object and setting animator parameters.
 */
using System;
using UnityEngine;

namespace PelmeLix
{
    public enum SRCameraType
    {
        FirstPerson,
        ThirdPerson
    }
    public interface IRPGPlayerComponent : ISRServiceResComponent
    {
        /// <summary>
        /// The Set...EnableChange methods take a flag and return a bool result, which callers can
        /// check.
        /// </summary>
        bool SetInputManagerEnableChange(bool IsTrue);
        void RefreshZoomRange();
        void RefreshRotateSpeed();
        void RefreshZoomSpeed();
        void RefreshCameraModel();
        void RefreshOffset();
        bool SetCameraEnableChange(bool IsTrue);
        /// <summary>
        /// Each player-object operation has a guid overload and a GameObject overload.
        /// </summary>
        void AddRPGPlayerObj(string guid);
        void AddRPGPlayerObj(GameObject gameObject);
        void ChangeRPGPlayerObjByGuid(string guid);
        void ChangeRPGPlayerObjByGameObject(GameObject gameObject);
        bool DeleteAnimator(GameObject obj);
        #region /*状态机参数相关*/
        /// <summary>
        /// 设置Bool参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="value">参数值</param>
        void SetBoolParam(string name, bool value);
        /// <summary>
        /// 设置Float参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="value">参数值</param>
        void SetFloatParam(string name, float value);

        /// <summary>
        /// 设置int参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="value">参数值</param>
        void SetIntParam(string name, int value);

        /// <summary>
        /// 设置Trigger参数
        /// </summary>
        /// <param name="name">参数名</param>
        void SetTriggerParam(string name);
        /// <summary>
        /// 设置动画机是否可以进行状态机跳转以及与层数的关联
        /// </summary>
        /// <param name="IsTrue"></param>
        /// <returns></returns>
        bool SetStateEnableChange(bool IsTrue);

        /// <summary>
        /// Callbacks are kept per animator GameObject. Pass the same GameObject and delegate to
        /// RemoveAnimatorCallBack to undo this call.
        /// </summary>
        void SetAnimatorCallBack(GameObject animatorObj, Action<string> callback);

        void RemoveAnimatorCallBack(GameObject animatorObj, Action<string> callback);

        #endregion
    }
}
