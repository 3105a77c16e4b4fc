/*
 * Holds a private, initially empty list of SRBPBehaviorBase instances.
 */
using ResBluePrint;
using System.Collections.Generic;

namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// 业务蓝图管理
    /// </summary>
    public class SRBPBehaviorManager
    {
        private List<SRBPBehaviorBase> m_behavior = new List<SRBPBehaviorBase>();
    }
}
