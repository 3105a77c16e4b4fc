/*
 * Writes a value into a DataNode by sharing that node's COutputProperty. Process copies InputData
 * into it, so every holder of the same instance sees the new value, and then runs nextNode.
 */
namespace ResBluePrint
{
    public class DataNodeSetter : CBaseBluePrintNode, INextNode, IBluePrintData
    {
        public DataNode Reference;
        public CBaseBluePrintNode nextNode { get; set; }

        public CInputProperty InputData;
        COutputProperty data;
        public COutputProperty Data
        {
            // An empty input is filled from the referenced node's value. An input holding a bare
            // object instance is replaced by the current data value.
            get
            {
                if (InputData.ObjectProperty == null)
                {
                    InputData.ObjectProperty = Reference.Data.ObjectProperty;
                }

                if (InputData.ObjectProperty?.GetType() == typeof(object))
                {
                    InputData.ObjectProperty = data.ObjectProperty;
                }
                return data;
            }
            set
            {
                this.data = value;
            }
        }
        public DataNodeSetter(DataNode dataNode, string nodeGuid,BPManager bPMng) : base(nodeGuid)
        {
            Reference = dataNode;
            data = Reference?.Data;
            this.type = BluePrintType.Data_Setter;
            InputData = new CInputProperty();
            this.bpManager = bPMng;
        }

        public override void Process()
        {
            base.Process();
            data.ObjectProperty = InputData.ObjectProperty;
            if (nextNode != null)
                nextNode.Process();
        }

        /// <summary>
        /// Re-points to the referenced node's current data object. This is needed if that node's
        /// Data was replaced after construction.
        /// </summary>
        public void ReCover()
        {
            Data = Reference.Data;
        }
    }
}
