/*
 * Inspector wrapper for the global component. GlobalInfo is stored through the base class's
 * GetProperty and SetProperty under its own name, and each set raises a change notification so the
 * shown value refreshes.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_GlobalComponent", name = "全局组件")]
    class AgentComponent_GlobalComponent :
        AgentComponent_ComponentACBase<GlobalComponent.IGlobalComponent, GlobalComponent.GlobalComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "全局组件变量")]
        public string GlobalInfo
        {
            get { return GetProperty(nameof(GlobalInfo)); }
            set
            {
                SetProperty(nameof(GlobalInfo), value);
                NotifyPropertyChanged(nameof(GlobalInfo));
            }
        }
    }
}
