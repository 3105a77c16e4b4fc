/*
 * One map cell with a position, a bit mask of cell kinds, heights and a free-form parameter,
 * stored as a positional JSON array. Serialize and DeSerialize must agree on element order.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace PelmeLix
{
    [Serializable]
    public class MapData : SRPropertyBase
    {
        public Vector3 position;

        public int maskcode;

        public float height;

        public float waterDepth;

        public string param;

        public List<float> heights = new List<float>();

        public MapData(Vector3 pos, int maskcode, string param = "")
        {
            this.position = pos;
            this.maskcode = maskcode;
            this.param = param;
        }

        public MapData() { }

        /// <summary>
        /// Splits maskcode into its set bits. Example: maskcode 5 gives the binary string "101", so
        /// the list is [1, 4], lowest bit first.
        /// </summary>
        public List<int> GetMarkCodeList()
        {
            List<int> list = new List<int>();
            //位运算找出所有标记 并添加进列表
            string str = Convert.ToString(maskcode, 2);//把数字转为二进制字符串   
            for (int i = 0; i < str.Length; i++)
            {
                // Indexes from the string's end so that i matches the bit's power of two.
                if (str[str.Length - i - 1] == '1')
                {
                    list.Add(Mathf.RoundToInt(Mathf.Pow(2, i)));
                }
            }
            return list;
        }

        public override void Serialize(JsonData json)
        {
            // Invariant culture keeps the decimal point a dot regardless of locale, matching what
            // ReadVector3FrString parses back.
            var v3 = "[" + position.x.ToString(CultureInfo.InvariantCulture) + "," + position.y.ToString(CultureInfo.InvariantCulture) + "," + position.z.ToString(CultureInfo.InvariantCulture) + "]";

            // The order is position, maskcode, height, waterDepth, param; the heights list is not
            // written.
            json.Add(v3);
            json.Add(maskcode);
            json.Add((double)height);
            json.Add((double)waterDepth);
            json.Add(param);
        }

        public override void DeSerialize(JsonData json)
        {
            // Reads by index in the same order Serialize wrote; a position that fails to parse
            // becomes Vector3.zero.
            var v3 = json[0].AsString;
            position = ReadVector3FrString(v3, Vector3.zero);

            maskcode = json[1].AsInt;
            height = json[2].AsFloat;
            waterDepth = json[3].AsFloat;
            param = json[4].AsString;
        }
    }
}
