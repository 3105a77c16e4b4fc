/*
 * Keeps the agents currently in view as a list without duplicates and searches their domain
 * providers for a domain that matches a list of trait names. TargetAgent is only stored here.
 */
using System.Collections;
using System.Collections.Generic;

namespace SRAIPlanner
{
    public class SRAgentViewRange : ISRAgentViewRange
    {
        public ISRBaseAgent TargetAgent { get; set; }

        private List<ISRBaseAgent> _listAgent = new List<ISRBaseAgent>();

        /// <summary>
        /// 添加视野范围内的agent
        /// </summary>
        /// <param name="agent"></param>
        public void AddViewRangeAgent(ISRBaseAgent agent)
        {
            // The Contains check keeps each agent in the list at most once.
            if (!_listAgent.Contains(agent))
            {
                _listAgent.Add(agent);
            }
        }

        /// <summary>
        /// 移除视野范围内agent
        /// </summary>
        /// <param name="agent"></param>
        public void RemoveViewRangeAgent(ISRBaseAgent agent)
        {
            // Removing an agent that is not in view does nothing.
            if (_listAgent.Contains(agent))
            {
                _listAgent.Remove(agent);
            }
        }

        /// <summary>
        /// 移除所有范围内agent
        /// </summary>
        public void RemoveAllViewRangeAgent()
        {
            if (_listAgent.Count > 0)
            {
                _listAgent.Clear();
            }
        }

        /// <summary>
        /// 获取一个agent的迭代器
        /// </summary>
        public IEnumerator<ISRBaseAgent> GetEnumerator()
        {
            // Lazy iterator over the live list; adding or removing agents while a caller is still
            // enumerating makes List's enumerator throw.
            foreach (ISRBaseAgent  item in  _listAgent)
            {
                yield return item;
            }
        }

        /// <summary>
        /// 根据traitList 寻找domainData
        /// </summary>
        /// <param name="listTraitName"></param>
        /// <returns></returns>
        public SRAIDomainData GetViewRangeDomainDataByTraitNameList(List<string> listTraitName)
        {
            // Agents are tried in the order they were added, and the first provider with a
            // matching domain wins.
            foreach (var item in _listAgent)
            {
                var domain = item.Provider.GetDomainDataByTraitNameList(listTraitName);
                if (domain != null)
                {
                    return domain;
                }
            }
            return null;
        }
    }
}
