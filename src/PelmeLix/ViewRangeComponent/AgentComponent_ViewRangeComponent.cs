/*
 * Inspector wrapper for the view range component. ViewRangeInfo is stored through the base class's
 * GetProperty and SetProperty under its own name, and each set raises a change notification so the
 * inspector shows the latest value.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_ViewRangeComponent", name = "视野范围组件")]
    public class AgentComponent_ViewRangeComponent :
        AgentComponent_ComponentACBase<ViewRangeComponent.IViewRangeComponent, ViewRangeComponent.ViewRangeComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "视野范围组件数据")]
        public string ViewRangeInfo
        {
            get { return GetProperty(nameof(ViewRangeInfo)); }
            set
            {
                SetProperty(nameof(ViewRangeInfo), value);
                NotifyPropertyChanged(nameof(ViewRangeInfo));
            }
        }
    }
}
