/*
 * A node that outputs the value stored under a key in a HashList input. Every read of Data runs
 * Process first, so the lookup uses the current inputs.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;

namespace ResBluePrint
{
    public class HashTableValueGainer : CBaseBluePrintNode, IBluePrintData
    {
        
        public CInputProperty InputData;
        public CInputProperty InputKey;

        private COutputProperty data;

        public HashTableValueGainer(string nodeID) : base(nodeID,null)
        {
            type = BluePrintType.Util_HashTableGainer;
            InputData = new CInputProperty();
            InputKey= new CInputProperty();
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
            
            // When the input is not a HashList or is empty, Process returns early and the previous
            // output stays unchanged.
            if(InputData.ObjectProperty.GetType() != typeof(HashList)) return ;
            var hashTable = InputData.ObjectProperty as HashList;
            if (hashTable.Count < 1 ) return;
            var key = InputKey.ObjectProperty;
             data = new COutputProperty()
             {
                 ObjectProperty = hashTable[key]
             };
        }
    }
}
