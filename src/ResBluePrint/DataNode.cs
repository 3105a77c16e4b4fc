/*
 * Holds a named blueprint variable whose value lives in a COutputProperty. It raises
 * ValueChangedDelegate with the node id whenever that value reports a change.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ResBluePrint
{
    public class DataNode : CBaseBluePrintNode,IBluePrintData
    {

        public string DataName = "NewVariable";
        public DataContainerType ContainerType;
        public DataVariableType VariableType;

        public event DataNodeValueChangeHandler ValueChangedDelegate;
        /// <summary>
        /// Guid of a game object, used to fill an empty value when it is read.
        /// </summary>
        public string goGuid;
        private COutputProperty data;

        public DataNode(string nodeGuid,BPManager bPMng) : base(nodeGuid)
        {
            data = new COutputProperty();
            type = BluePrintType.DATA;
            // Only the instance created here is subscribed; a COutputProperty assigned through the
            // Data setter does not forward changes.
            data.ValueChangedDelegateInternal += OnValueChange;
            this.bpManager = bPMng;
        }

        public COutputProperty Data
        {
            get
            {
                // A value that is null or prints as "null" is resolved from goGuid when read and
                // cached in the data object. Without a guid it stays empty.
                if (data.ObjectProperty == null||data.ObjectProperty.ToString().Equals("null"))
                {
                    if (goGuid != null)
                    {
                        data.ObjectProperty = BPUtils.FindGoByGuid(goGuid);
                    }

                }
                return data;
            }
            set
            {
                this.data = value;
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            data = null;
        }

        public void RegisterAttributeSynchronization()
        {
        }

        void OnValueChange(object value)
        {
            if (ValueChangedDelegate != null)
                ValueChangedDelegate(this.NodeId, value);
        }
    }
}
