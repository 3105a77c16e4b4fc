/*
 * Inspector wrapper for collider custom grouping. The group-list text is stored through the base
 * class's GetProperty and SetProperty under its own name, and every set raises a change
 * notification so the inspector reflects the edit.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_ColliderCustomGroupComponent", name = "碰撞体自定义分组组件")]
    class AgentComponent_ColliderCustomGroupComponent :
        AgentComponent_ComponentACBase<IColliderCustomGroupComponent, ColliderCustomGroupComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "碰撞体自定义分组变量")]
        public string ColliderCustomTypeList
        {
            get { return GetProperty(nameof(ColliderCustomTypeList)); }
            set
            {
                SetProperty(nameof(ColliderCustomTypeList), value);
                NotifyPropertyChanged(nameof(ColliderCustomTypeList));
            }
        }
    }
}
