using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// Character controller component. In CharacterComponent every setter is ignored while no
    /// controller has been found or added. RefreshShow adds one if missing, and EnableController
    /// also stores the chosen state so RefreshShow keeps it.
    /// </summary>
    public interface ICharacterComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 设置CC的Center属性
        /// </summary>
        /// <param name="center"></param>
        void SetCenter(Vector3 center);
        /// <summary>
        /// 设置CC的SlopeLimit属性
        /// </summary>
        /// <param name="slopeLimit"></param>
        void SetSlopeLimit(float slopeLimit);
        /// <summary>
        /// 设置CC的StepOffset属性
        /// </summary>
        /// <param name="stepOffset"></param>
        void SetStepOffset(float stepOffset);
        /// <summary>
        /// 设置CC的SkinWidth属性
        /// </summary>
        /// <param name="skinWidth"></param>
        void SetSkinWidth(float skinWidth);
        /// <summary>
        /// 设置CC的MinMoveDistance属性
        /// </summary>
        /// <param name="minMoveDistance"></param>
        void SetMinMoveDistance(float minMoveDistance);
        /// <summary>
        /// 设置CC的Radius属性
        /// </summary>
        /// <param name="radius"></param>
        void SetRadius(float radius);
        /// <summary>
        /// 设置CC的Height属性
        /// </summary>
        /// <param name="height"></param>
        void SetHeight(float height);
        /// <summary>
        /// 刷新CC属性
        /// </summary>
        void RefreshShow();
        /// <summary>
        /// GET ComponentCharacterController
        /// </summary>
        /// <returns></returns>
        CharacterController GetCharacterController();
        /// <summary>
        /// 可以开启或关闭的控制器
        /// </summary>
        void EnableController(bool able);
    }
}
