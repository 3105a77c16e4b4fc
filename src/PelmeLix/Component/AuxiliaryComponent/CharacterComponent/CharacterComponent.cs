/*
 * Keeps a Unity CharacterController on the agent's object in line with the stored SRCharacterInfo.
 * Init finds or adds the controller and applies the stored enabled state. Active then pushes
 * center, slope limit, step offset, skin width, minimum move distance, radius and height into the
 * controller and refreshes again. The setters write only to the live controller, while
 * EnableController also records the state so it is saved.
 */
using LitJson;

namespace PelmeLix {
    using UnityEngine;
    using Autofac;
    /// <summary>
    /// 角色Character类
    /// </summary>
    [Autofac.Register]
    public class CharacterComponent : SRComponentBase, ICharacterComponent, ISRServiceResComponent
    {
        /// <summary>
        /// Set by RefreshShow. Every setter silently does nothing while it is null, that is, before
        /// Init.
        /// </summary>
        public CharacterController character;
        public CharacterComponentProperty CharacterData => Propertys as CharacterComponentProperty;

        public override void Init()
        {
            base.Init();
            InitCharacter();
        }

        public override void Active()
        {
            base.Active();
            ActiveCharacter();
        }

        public override void Destroy()
        {
            if (character != null)
            {
                // GameObject.Destroy on the controller removes only that component, at the end of
                // the current frame, not the whole object.
                GameObject.Destroy(character);
            }
            base.Destroy();
        }

        private void InitCharacter()
        {
            RefreshShow();
        }

        private void ActiveCharacter()
        {
            // The stored values are doubles and are cast to float for the controller.
            SetCenter(CharacterData.CharacterDataInfo.Center);
            SetSlopeLimit((float)CharacterData.CharacterDataInfo.SlopeLimit);
            SetStepOffset((float)CharacterData.CharacterDataInfo.StepOffset);
            SetSkinWidth((float)CharacterData.CharacterDataInfo.SkinWidth);
            SetMinMoveDistance((float)CharacterData.CharacterDataInfo.MinMoveDistance);
            SetRadius((float)CharacterData.CharacterDataInfo.Radius);
            SetHeight((float)CharacterData.CharacterDataInfo.Height);
            RefreshShow();
        }

        /// <summary>
        /// 刷新Character
        /// </summary>
        public void RefreshShow()
        {

            // Reuses an existing controller on the object before adding one, so repeated calls
            // never add a second.
            this.character = this.Agent.AgentRealObj.transform.GetComponent<CharacterController>();
            if (this.character == null)
            {
                this.character = this.Agent.AgentRealObj.AddComponent<CharacterController>();
                
            }
            // State 0 disables the controller and 1 enables it. Any other value leaves the
            // controller's enabled flag as it is.
            if (this.CharacterData.CharacterDataInfo.State == 0)
            {
                this.character.enabled = false;
            }
            else if (this.CharacterData.CharacterDataInfo.State == 1)
            {
                this.character.enabled = true;
            }
        }

        /// <summary>
        /// 设置CharacterCenter
        /// </summary>
        /// <param name="center"></param>
        public void SetCenter(Vector3 center)
        {

            if (this.character != null)
            {
                this.character.center = center;
            }
        }

        /// <summary>
        /// 设置斜率限制
        /// </summary>
        public void SetSlopeLimit(float slopeLimit)
        {

            if (this.character != null)
            {
                this.character.slopeLimit = slopeLimit;
            }
        }

        /// <summary>
        /// 设置跨步偏移值
        /// </summary>
        public void SetStepOffset(float stepOffset)
        {

            if (this.character != null)
            {
                this.character.stepOffset = stepOffset;
            }
        }

        /// <summary>
        /// 设置SkinWidth
        /// </summary>
        public void SetSkinWidth(float skinWidth)
        {

            if (this.character != null)
            {
                this.character.skinWidth = skinWidth;
            }
        }

        /// <summary>
        /// 设置运动的最小距离
        /// </summary>
        public void SetMinMoveDistance(float minMoveDistance)
        {

            if (this.character != null)
            {
                this.character.minMoveDistance = minMoveDistance;
            }
        }

        /// <summary>
        /// 设置半径
        /// </summary>
        public void SetRadius(float radius)
        {

            if (this.character != null)
            {
                this.character.radius = radius;
            }
        }

        /// <summary>
        /// 设置整个角色的高度
        /// </summary>
        public void SetHeight(float height)
        {

            if (this.character != null)
            {
                this.character.height = height;
            }
        }

        public CharacterController GetCharacterController()
        {
            return character;

        }

        public void EnableController(bool able)
        {
            if (character!=null)
            {
                this.character.enabled = able;
                // Records the state so it is serialized: true saves 1, false saves 0. Nothing
                // happens, not even the record, when no controller exists yet.
                this.CharacterData.CharacterDataInfo.State = able == true ? 1 : 0;

            }
        }


        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
