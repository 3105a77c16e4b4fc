/*
 * A container lookup node whose Process only runs the base step, so Data returns whatever was last
 * assigned through its setter.
 */
using System.Xml.Serialization;
using LitJson;
using UnityEngine;

namespace ResBluePrint
{
    public class DataNodeContainerGainer : CBaseBluePrintNode
    {
       
        public CInputProperty InputContainer;
        public CInputProperty InputKey;
        public DataContainerType ContainerType;

        private COutputProperty data;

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
        } 
    }
}
