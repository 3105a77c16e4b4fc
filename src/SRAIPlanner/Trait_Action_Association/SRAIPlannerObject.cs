/*
 * Base planner object that ties a GameObject to a provider of domain data. It registers itself
 * with the manager on construction and unregisters on Destroy.
 */
using UnityEngine;

namespace SRAIPlanner
{
    /// <summary>
    /// 交互对象
    /// </summary>
    public class SRAIPlannerObject : ISRAIPlannerObject
    {
        /// <summary>
        /// 该交互对象对应的gameobject
        /// </summary>
        public GameObject RealObj { get; }

        /// <summary>
        /// 所有域数据
        /// </summary>
        public SRAIDomainProvider Provider { get; set; } = new SRAIDomainProvider();

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="obj"></param>
        public SRAIPlannerObject(GameObject obj)
        {
            RealObj = obj;
            // Registration runs before any subclass constructor body. A null or already registered
            // GameObject is refused by the manager with only a warning, and the object still
            // exists.
            SRAIPlannerObjMgr.Instance.AddObject(this);
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public virtual void Destroy()
        {
            // Clears the domain data first and then removes the GameObject from both manager maps.
            Provider.ClearAllDomainData();
            SRAIPlannerObjMgr.Instance.DeleteObject(RealObj);
        }
    }
}
