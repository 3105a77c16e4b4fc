/*
 * A node that outputs one element of an ArrayList input, picked by an index input that defaults to
 * 0. Each read of Data runs Process first, so the output reflects the current inputs.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;

namespace ResBluePrint
{
    public class ArrayListValueGainer : CBaseBluePrintNode, IBluePrintData
    {
        public CInputProperty InputData;
        public CInputProperty InputIndex;

        private COutputProperty data;

        public ArrayListValueGainer(string nodeID) : base(nodeID,null)
        {
            type = BluePrintType.Util_ArrayListGainer;
            InputData = new CInputProperty();
            InputIndex = new CInputProperty(){ObjectProperty = 0};
            data = new COutputProperty();
        }

        public COutputProperty Data
        {
            get
            {
                Process();
                return data;
            }
            set { data = value; }
        }

        public override void Process()
        {
            base.Process();
            
            // If the input is not an ArrayList or is empty, Process returns early and the previous
            // output stays unchanged.
            if(InputData.ObjectProperty.GetType() != typeof(ArrayList)) return ;
            var dataList = InputData.ObjectProperty as ArrayList;
            if (dataList.Count < 1 ) return;
            // The index is converted from whatever the input holds; for example, with the list [a,
            // b, c] and an index of "2", the output is c.
            var index = Convert.ToInt32(InputIndex.ObjectProperty) ;
             data = new COutputProperty()
             {
                 ObjectProperty = dataList[index]
             };
        }
    }
}
