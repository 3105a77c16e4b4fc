/*
 * Holds the scene's mask code entries and a square boolean matrix that relates pairs of codes. The
 * constructor builds 32 entries: ID 0 followed by the powers of two from 1 to 2^30, so each
 * nonzero code is a single bit. It names the first six entries and sets the whole matrix to true.
 * Serialize flattens the matrix into a row-major string of '1' and '0' characters next to the
 * entry array. DeSerialize replaces the entries and restores the matrix only when the string has
 * exactly 31 × 31 characters.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    [System.Serializable]
    public class MaskCodeListInfo : SRPropertyBase
    {
        public List<MaskCodeItem> MarkCodeItems = new List<MaskCodeItem>(32);

        public bool[,] MarkCodeMutexMatrix;

        /// <summary>
        /// 31 matches the number of power-of-two entries built in the constructor. The matrix and
        /// the serialized string are both sized from it.
        /// </summary>
        private int MatrixLength = 31;

        public MaskCodeListInfo()
        {

            MarkCodeItems.Add(new MaskCodeItem()
            {
                MarkCodeID = 0
            });
            for (int i = 0; i < MatrixLength; i++)
            {
                // Example: for i = 3 the ID is 8. Even 2^30 (1073741824) is exact as a float, so
                // RoundToInt yields the exact power.
                MarkCodeItems.Add(new MaskCodeItem()
                {
                    MarkCodeID = Mathf.RoundToInt(Mathf.Pow(2, i))
                });
            }
            // Only these six entries get names. The rest stay null until deserialized.
            MarkCodeItems[0].MarkCodeName = "无掩码";
            MarkCodeItems[1].MarkCodeName = "陆地";
            MarkCodeItems[2].MarkCodeName = "水";
            MarkCodeItems[3].MarkCodeName = "沼泽";
            MarkCodeItems[4].MarkCodeName = "草";
            MarkCodeItems[5].MarkCodeName = "陷阱";

            MarkCodeMutexMatrix = new bool[MatrixLength, MatrixLength];
            for (int i = 0; i < MatrixLength; i++)
            {
                for (int j = 0; j < MatrixLength; j++)
                {
                    MarkCodeMutexMatrix[i, j] = true;
                }
            }

        }


        public override void Serialize(JsonData json)
        {

            string matrix = "";
            for (int i = 0; i < MatrixLength; i++)
            {
                for (int j = 0; j < MatrixLength; j++)
                {
                    // Row i occupies characters i×31 to i×31+30. For example, [1,2] is written at
                    // index 33, and the full string is 961 characters.
                    matrix += MarkCodeMutexMatrix[i, j] ? 1 : 0;
                }
            }

            WriteValue(json, nameof(MarkCodeMutexMatrix), matrix);
            WriteClassArray(json, nameof(MarkCodeItems), MarkCodeItems);
        }

        public override void DeSerialize(JsonData json)
        {
            // The entry list is replaced wholesale, including the constructor's defaults.
            MarkCodeItems = ReadClassArray<MaskCodeItem>(json, nameof(MarkCodeItems));
            string matrix = ReadString(json, nameof(MarkCodeMutexMatrix), "");

            // A missing key reads as an empty string. Like any wrong length, it leaves the current
            // matrix as it was, all true unless changed earlier.
            if (matrix.Length != MatrixLength * MatrixLength)
            {
                return;
            }

            for (int i = 0; i < MatrixLength; i++)
            {
                for (int j = 0; j < MatrixLength; j++)
                {
                    if (matrix[i * MatrixLength + j] == '1')
                    {
                        MarkCodeMutexMatrix[i, j] = true;
                    }
                    else
                    {
                        MarkCodeMutexMatrix[i, j] = false;
                    }
                }
            }

        }
    }
}
