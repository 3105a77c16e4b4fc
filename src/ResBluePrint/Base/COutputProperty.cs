/*
 * An output slot that, like an input, stores its value locally or in a linked node's Data member.
 * After every assignment through ObjectProperty it calls the public handler and then the internal
 * one with the new value.
 */
namespace ResBluePrint
{
	public class COutputProperty : CBaseProperty
	{
		//数据引用的对象名称
		private string LinkedObjectName = "Data";

        private object _ObjectProperty = new object();
        public override object ObjectProperty
        {
            get
            {
                if (LinkedObject != null)
                {
                    return (BPUtils.GetValueByReflect(LinkedObjectName, LinkedObject) as CBaseProperty).ObjectProperty;
                }

                return _ObjectProperty;
            }
            set
            {
                if (LinkedObject != null)
                {
                    (BPUtils.GetValueByReflect(LinkedObjectName, LinkedObject) as CBaseProperty).ObjectProperty = value;
                }
                else
                {
                    _ObjectProperty = value;
                }

                // Handlers fire on every set, even when the new value equals the old one.
                if (ValueChangedDelegate != null)
                {
                    ValueChangedDelegate(value);
                }
                if (ValueChangedDelegateInternal != null)
                {
                    ValueChangedDelegateInternal(value);
                }
            }
        }

	    /// <summary>
	    /// Writes the local field directly, bypassing both the link and the change handlers.
	    /// </summary>
	    internal void Set_ObjectProperty(object value)
	    {
	        _ObjectProperty = value;
	    }

	    public GetValueChangeEventHandler ValueChangedDelegate;

	    internal GetValueChangeEventHandler ValueChangedDelegateInternal;
        public CBaseBluePrintNode LinkedObject;

    }
}
