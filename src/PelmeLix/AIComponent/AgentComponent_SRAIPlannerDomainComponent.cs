/*
 * Inspector wrapper for the planner domain component. PlannerInfo is stored through the base
 * class's GetProperty and SetProperty under its own name, and every set raises a change
 * notification so the displayed value stays current.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_SRAIPlannerDomainComponent", name = "AIPlanner特征域组件")]
    class AgentComponent_SRAIPlannerDomainComponent : 
        AgentComponent_ComponentACBase<ISRAIPlannerDomainComponent, SRAIPlannerDomainComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "业务资源AIPlanner特征数据")]
        public string PlannerInfo
        {
            get { return GetProperty(nameof(PlannerInfo)); }
            set { SetProperty(nameof(PlannerInfo), value); NotifyPropertyChanged(nameof(PlannerInfo));}
        }
    }
}
