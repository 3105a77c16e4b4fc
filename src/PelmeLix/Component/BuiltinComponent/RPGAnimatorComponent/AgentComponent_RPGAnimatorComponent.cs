/*
 * Inspector wrapper for RPG character state. RpgAnimatorInfo is stored through the base class
 * under its own name. Unlike most sibling wrappers, its setter raises no change notification.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_RPGAnimatorComponent", name = "RPG角色状态组件")]
    class AgentComponent_RPGAnimatorComponent :
        AgentComponent_ComponentACBase<IRPGAnimatorComponent, RPGAnimatorComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "角色状态信息")]
        public string RpgAnimatorInfo
        {
            get { return GetProperty(nameof(RpgAnimatorInfo)); }
            set { SetProperty(nameof(RpgAnimatorInfo), value); }
        }
    }
}
