/*
 * Inspector wrapper for the rigidbody component. RigidbodyData is stored through the base class's
 * GetProperty and SetProperty under its own name, and each set raises a change notification so
 * bound views update.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_RigidbodyComponent", name = "刚体组件")]
    class AgentComponent_RigidbodyComponent :
        AgentComponent_ComponentACBase<IRigidbodyComponent, RigidbodyComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "刚体组件变量")]
        public string RigidbodyData
        {
            get { return GetProperty(nameof(RigidbodyData)); }
            set
            {
                SetProperty(nameof(RigidbodyData), value);
                NotifyPropertyChanged(nameof(RigidbodyData));
            }
        }
    }
}
