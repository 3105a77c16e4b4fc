/*
 * Holds one object value that starts as a placeholder; subclasses may override it.
 */
namespace ResBluePrint
{
    public class CBaseProperty
    {
        public CBaseProperty()
        {
            ObjectProperty = new object();
        }

        public virtual object ObjectProperty { get; set; }
    }
}
