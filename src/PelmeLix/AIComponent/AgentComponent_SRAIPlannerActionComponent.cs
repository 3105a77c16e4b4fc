/*
 * Exposes the planner-action text to the custom inspector window. The property reads and writes
 * through the base class's GetProperty and SetProperty under its own name, and each set also
 * raises a change notification so bound views refresh.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_SRAIPlannerActionComponent", name = "AIPlannerAction组件")]
    class AgentComponent_SRAIPlannerActionComponent : 
        AgentComponent_ComponentACBase<ISRAIPlannerActionComponent, SRAIPlannerActionComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "业务资源AIPlannerAction")]
        public string PlannerActionInfo
        {
            get { return GetProperty(nameof(PlannerActionInfo)); }
            set { SetProperty(nameof(PlannerActionInfo), value); NotifyPropertyChanged(nameof(PlannerActionInfo));}
        }
    }
}
