/*
 * Keeps a registry from Unity GameObjects to their planner objects. Agents are also entered in a
 * second map so they can be fetched as ISRBaseAgent. Objects register themselves when constructed
 * and unregister in Destroy, and lookups return null for unknown or null keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SRAIPlanner
{
    /// <summary>
    /// 交互对象管理器
    /// </summary>
    public class SRAIPlannerObjMgr : SRSingleton<SRAIPlannerObjMgr>
    {
        /// <summary>
        /// 所有对象的字典
        /// </summary>
        private Dictionary<GameObject, ISRAIPlannerObject> _dicObj = new Dictionary<GameObject, ISRAIPlannerObject>();

        /// <summary>
        /// 智能体对象的字典
        /// </summary>
        private Dictionary<GameObject, ISRBaseAgent> _dicAgentObj = new Dictionary<GameObject, ISRBaseAgent>();

        /// <summary>
        /// 增加交互对象
        /// </summary>
        /// <param name="obj"></param>
        public void AddObject(ISRAIPlannerObject obj)
        {
            // A null RealObj can't serve as a dictionary key, so such objects are refused with a
            // warning.
            if (obj.RealObj == null)
            {
                DebugUtil.LogWarning("交互对象的gameobject不存在");
                return;
            }

            // Only the first object registered for a GameObject is kept; later ones are refused
            // with a warning.
            if (_dicObj.ContainsKey(obj.RealObj))
            {
                DebugUtil.LogWarning("交互对象已存在");
                return;
            }

            // The runtime type decides, so an agent subclass goes into both maps even when it
            // registers from the base constructor.
            if (obj is ISRBaseAgent agent)
            {
                _dicAgentObj.Add(obj.RealObj, agent);
            }

            _dicObj.Add(obj.RealObj, obj);
        }

        /// <summary>
        /// 删除交互对象
        /// </summary>
        /// <param name="obj"></param>
        public void DeleteObject(GameObject obj)
        {
            // A null obj makes ContainsKey throw ArgumentNullException; an unregistered one is a
            // no-op.
            if (_dicAgentObj.ContainsKey(obj))
            {
                _dicAgentObj.Remove(obj);
            }

            if (_dicObj.ContainsKey(obj))
            {
                _dicObj.Remove(obj);
            }
        }

        /// <summary>
        /// 根据gameobject获取交互对象
        /// </summary>
        /// <returns></returns>
        public ISRAIPlannerObject GetInteractiveObject(GameObject obj)
        {
            if (obj == null)
            {
                DebugUtil.LogWarning("要获取的交互对象的gameobject不能输入空值");
                return null;
            }

            // TryGetValue leaves intObj null when the GameObject isn't registered.
            _dicObj.TryGetValue(obj, out ISRAIPlannerObject intObj);
            return intObj;
        }

        /// <summary>
        /// 根据gameobject获取AI对象
        /// </summary>
        /// <returns></returns>
        public ISRBaseAgent GetAIAgentObject(GameObject obj)
        {
            if (obj == null)
            {
                DebugUtil.LogWarning("要获取的AI对象的gameobject不能输入空值");
                return null;
            }

            // Only objects that implemented ISRBaseAgent when added are found here; plain planner
            // objects give null.
            _dicAgentObj.TryGetValue(obj, out ISRBaseAgent agent);
            return agent;
        }
    }
}
