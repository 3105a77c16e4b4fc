/*
 * Declares two message-listening event nodes through their attributes. Both method bodies do
 * nothing, and the Pro variant always returns an empty string.
 */
using UnityEngine;


namespace ResBluePrint
{
    public class BPOnMessageReceiver: MonoBehaviour, IBluePrintCom, IBluePrintEvent
    {
        public string bpMngGuid { get; set; }

        [BluePrint("OnMessageReceiver", "onmessagereceiver", CodeComments = "监听到msg路径的广播时触发")]
        public void OnMessageReceiver(string msg)
        {

        }

        [BluePrint("OnMessageReceiverPro", "onmessagereceiverpro", true, CodeComments = "监听到msg路径带stirng类型数据的广播时触发，并将该数据传出")]
        public string OnMessageReceiverPro(string msg)
        {

            return "";
        }
    }
}
