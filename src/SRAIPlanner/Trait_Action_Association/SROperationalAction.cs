using UnityEngine;

namespace SRAIPlanner
{
    /// <summary>
    /// SR实际执行的行为
    /// </summary>
    internal class SROperationalAction : ISROperationalAction
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="agent"></param>
        public void Init(ISRBaseAgent agent)
        {
        }

        /// <summary>
        /// 行为开始
        /// </summary>
        /// <param name="agent"></param>
        public void Begin(ISRBaseAgent agent)
        {
        }

        /// <summary>
        /// 行为继续
        /// </summary>
        /// <param name="agent"></param>
        public void Continue(ISRBaseAgent agent)
        {
        }

        /// <summary>
        /// 行为结束
        /// </summary>
        /// <param name="agent"></param>
        public void End(ISRBaseAgent agent)
        {
        }

        /// <summary>
        /// The status is discarded, so Status() is not affected by this call.
        /// </summary>
        public void SetStatus(OperationalActionStatus status)
        {
        }

        /// <summary>
        /// 状态
        /// </summary>
        public OperationalActionStatus Status()
        {
            // Always reports Completed. The lifecycle methods above do nothing, so any caller sees
            // this action finish at once.
            return OperationalActionStatus.Completed;
        }

        public void Destroy()
        {
        }
    }
}
