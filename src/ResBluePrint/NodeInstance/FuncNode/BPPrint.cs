/*
 * Debug node that logs a string to the Unity console and can also broadcast it on the screen and
 * console print channels.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class BPPrint : IBluePrintCom
    {
        public string bpMngGuid { get ; set ; }

        [BluePrint("Print", "print", CodeComments = "调试功能，打印字符串")]
        public void Print(string str = "", bool 输出到屏幕 = true, bool 输出到控制台 = true)
        {
            // A null or empty string sends a warning instead, and skips the log and both
            // broadcasts.
            if (string.IsNullOrEmpty(str))
            {
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", "nothing to print");
                return;
            }
            Debug.Log(str);
            if (输出到屏幕)
            {
                MessageHelper.MessageHelper.BroadcastMsg("Debug_Print2Screen", str);
            }

            if (输出到控制台)
            {
                MessageHelper.MessageHelper.BroadcastMsg("Debug_Print2Console", str);
            }
         
        }
    }
}
