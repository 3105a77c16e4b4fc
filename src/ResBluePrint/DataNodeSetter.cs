namespace ResBluePrint
{
    public class DataNodeSetter : CBaseBluePrintNode, INextNode, IBluePrintData
    {
        public DataNode Refence;
        public CBaseBluePrintNode nextNode { get; set; }

        public CInputProperty InputData;
        COutputProperty data;
        public COutputProperty Data
        {
            get
            {
                if (InputData.ObjectProperty == null)
                {
                    InputData.ObjectProperty = Refence.Data.ObjectProperty;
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
            Refence = dataNode;
            data = Refence?.Data;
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

        public void ReCover()
        {
            Data = Refence.Data;
        }
    }
}
