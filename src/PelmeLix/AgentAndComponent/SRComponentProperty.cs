/*
 * Property base that also holds a typed reference to its owning component.
 */
using LitJson;

namespace PelmeLix
{
    public abstract class SRComponentProperty<T> : SRPropertyBase where T : ISRServiceResComponent
    {
        public T Component;
    }
}
