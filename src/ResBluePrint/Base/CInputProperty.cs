/*
 * An input slot whose value is stored locally, or, once LinkedObject is set, is read and written
 * through the linked node's member named "Data". This way the input follows its source node.
 */
using System;

namespace ResBluePrint
{
    public class CInputProperty : CBaseProperty
    {
        //上一个传来的数据，当对象引用的时候，应该指向源对象
        public CBaseBluePrintNode LinkedObject;

        public object OriginalObject;

		public Type OriginalType;

		//数据引用的对象名称
		private string LinkedObjectName= "Data";

        private object _ObjectProperty = new object();
        public override object ObjectProperty
        {
            get 
            {
                // The reflected member must be a CBaseProperty. The base constructor's first
                // assignment goes to _ObjectProperty, because no link exists yet at that point.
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
                    _ObjectProperty = value;
            }
        }
    }
}
