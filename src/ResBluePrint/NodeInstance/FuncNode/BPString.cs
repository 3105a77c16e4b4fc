/*
 * String nodes for concatenation, where a null operand acts as empty, and for length, which needs
 * a non-null string.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class BPString: IBluePrintCom
    {
        public string bpMngGuid { get; set; }

        [BluePrint("Strcat", "strcat",  CodeComments = "拼接字符串")]
        public  string Strcat(string str1,string str2)
        {
            return str1 + str2;
        }

        [BluePrint("Strlen", "strlen",  CodeComments = "返回字符串的长度")]
        public int Strlen(string str)
        {
            return str.Length;
        }
    }
}
