/*
 * Logs the text form of any object and can broadcast it on the screen and console channels. Unlike
 * the string version, a null input is not rejected.
 */
using UnityEngine;


namespace ResBluePrint
{
    public class BPPrintAnyting : IBluePrintCom
    {
        public string bpMngGuid { get; set; }


        [BluePrint("PrintAnything", "printanything", CodeComments = "调试功能，打印任何东西，都转为字符串")]
        public void PrintAnything(object str, bool 输出到屏幕 = true, bool 输出到控制台 = true)
        {
            // For a null input, the null-conditional call passes null on to the log and both
            // broadcasts.
            Debug.Log(str?.ToString());

            if (输出到屏幕)
            {
                MessageHelper.MessageHelper.BroadcastMsg("Debug_Print2Screen", str?.ToString());
            }

            if (输出到控制台)
            {
                MessageHelper.MessageHelper.BroadcastMsg("Debug_Print2Console", str?.ToString());
            }
        }
    }
}
