/*
 * Inspector-facing agent component that binds IAnimationComponent and AnimationComponentProperty
 * to the generic base, exposing the animation data as one editable string.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_AnimationComponent", name = "动画组件")]
    class AgentComponent_AnimationComponent : AgentComponent_ComponentACBase<IAnimationComponent, AnimationComponentProperty>
    {

        /// <summary>
        /// Unlike the air wall wrapper, the setter also raises a change notification for
        /// "AnimationProperty".
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "动画信息")]
        public string AnimationProperty { get { return GetProperty("AnimationProperty"); } set { SetProperty("AnimationProperty", value); NotifyPropertyChanged("AnimationProperty"); } }
    }
}
