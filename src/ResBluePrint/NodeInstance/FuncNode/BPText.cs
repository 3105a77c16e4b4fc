/*
 * Creates a 3D text object that shows a blueprint variable's value. It stays in step by
 * subscribing to the variable node's change handler.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class BPText : IResBluePrintCom
    {
        private TextMesh textMesh;
        public BPManager BPMgr { get; set; }
        public string Info { get; set; } = "BPText";

        [BluePrint("Create3dText", "create3dtext", "示例/绑定蓝图变量/Create3dText",  "当蓝图变量发生改变，3dtext会同步改变")]
        public void Create3dText(string 蓝图变量ID)
        {
            GameObject go = new GameObject();
            BPMgr?.GarbageCollection.Add(go);
            go.transform.position = new Vector3(10,0);
            go.transform.Rotate(new Vector3(0, 180, 0));
            textMesh = go.AddComponent<TextMesh>();
            go.GetComponent<TextMesh>().offsetZ = 4;
            var data = BPMgr.GetBPNode(蓝图变量ID);
            if (data!=null)
            {
                var node = data as DataNode;
                textMesh.text = node.Data.ObjectProperty.ToString();
                // The local copy is captured so each call's handler keeps updating its own
                // TextMesh, even after a later call replaces the textMesh field.
                var text = textMesh;
                node.Data.ValueChangedDelegate += value => RefreshText(text, value);
            }
          
        }

        private void RefreshText(TextMesh text, object value)
        {
            text.text = value.ToString();

            Debug.Log("节点值发生变化,temp.text同步改变为：" + value.ToString());
        }
    }
}
