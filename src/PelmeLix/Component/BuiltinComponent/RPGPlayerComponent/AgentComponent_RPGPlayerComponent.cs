/*
 * Inspector wrapper for RPG character control. RPGPlayerInfo is stored through the base class
 * under its own name, and its setter stores the value without raising a change notification.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_RPGPlayerComponent", name = "RPG角色控制组件")]
    class AgentComponent_RPGPlayerComponent :
        AgentComponent_ComponentACBase<IRPGPlayerComponent, RPGPlayerComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "角色控制器信息")]
        public string RPGPlayerInfo
        {
            get { return GetProperty(nameof(RPGPlayerInfo)); }
            set { SetProperty(nameof(RPGPlayerInfo), value); }
        }
    }
}
