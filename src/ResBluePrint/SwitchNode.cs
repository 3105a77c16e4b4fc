/*
 * Chooses one output by matching an integer Condition against CaseList. OutputNodeList[0] is the
 * default output, and case i uses OutputNodeList[i + 1].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResBluePrint
{
    public class SwitchNode : CBaseBluePrintNode
    {
        public CInputProperty Condition;
        /// <summary>
        /// 输出节点
        /// </summary>
        public List<CInputProperty> CaseList;
        /// <summary>
        /// 输出节点
        /// </summary>
        public List<COutputProperty> OutputNodeList;

        public SwitchNode(string nodeGuid) : base(nodeGuid)
        {
            type = BluePrintType.Control_Switch;
            CaseList = new List<CInputProperty>();
            OutputNodeList = new List<COutputProperty>();
            Condition = new CInputProperty()
            {
                ObjectProperty = 0
            };
        }

        public override void Process()
        {
            // A null condition runs no output.
            if (Condition.ObjectProperty != null)
            {
                List<int> caseValueList = new List<int>();
                for (int i = 0; i < CaseList.Count; i++)
                {
                    // Case and condition values must be boxed ints for these unboxing casts to
                    // succeed.
                    caseValueList.Add((int)CaseList[i].ObjectProperty);
                }
                if (caseValueList.Contains((int)Condition.ObjectProperty))
                {
                    // The first matching case wins. For example, cases [3, 7] with condition 7
                    // give index 1 and run OutputNodeList[2]. A matching case with no link runs
                    // nothing.
                    var index = caseValueList.IndexOf((int)Condition.ObjectProperty);
                    var linkNode = OutputNodeList[index + 1].LinkedObject;
                    if (linkNode != null)
                    {
                        linkNode.Process();
                    }
                }
                else
                {
                    // With no match, the default output runs. A missing or unlinked default
                    // throws, which is caught and logged as a warning.
                    try
                    {
                        OutputNodeList[0].LinkedObject.Process();
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("Switch节点无默认输出," + e);
                    }
                }
            }
        }
        public override void Destroy()
        {
            base.Destroy();
            Condition = null;
        }
    }
}
