/*
 * Inspector wrapper for the audio component. AudioInfo is read and written through the base
 * class's GetProperty and SetProperty under its own name, and each set raises a change
 * notification so the inspector shows the new value.
 */
using AgentAttribute;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_AudioComponent", name = "声音组件")]
    class AgentComponent_AudioComponent :
        AgentComponent_ComponentACBase<IAudioComponent, AudioComponentProperty>
    {
        private string _audioInfo = "";

        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "声音组件变量")]
        public string AudioInfo
        {
            get { return GetProperty(nameof(AudioInfo)); }
            set
            {
                SetProperty(nameof(AudioInfo), value);
                NotifyPropertyChanged(nameof(AudioInfo));
            }
        }
    }
}
