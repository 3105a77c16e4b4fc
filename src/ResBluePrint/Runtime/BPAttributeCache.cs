/*
 * Shared, lazily created holder for the blueprint being serialized or deserialized. It holds a
 * node list and a template map from each BluePrintAttribute to its declaring type. Both have
 * public setters and may be null, in which case the lookups return null. Every lookup is a linear
 * scan.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ResBluePrint
{
    /// <summary>
    /// 当前正在序列化/反序列化的蓝图上下文：节点列表与节点模板
    /// </summary>
    public class BPAttributeCache
    {
        private static BPAttributeCache _instance;

        public static BPAttributeCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BPAttributeCache();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 当前蓝图的所有节点
        /// </summary>
        public List<CBaseBluePrintNode> BPNodes { get; set; }

        /// <summary>
        /// 蓝图节点模板：方法特性 -> 所在类
        /// </summary>
        public Dictionary<BluePrintAttribute, Type> TemplateDic { get; set; }

        /// <summary>
        /// 根据节点ID获取节点，找不到返回null
        /// </summary>
        public CBaseBluePrintNode GetNodeByNodeID(string nodeId)
        {
            if (BPNodes == null || nodeId == null)
            {
                return null;
            }
            // Null entries are skipped; if several nodes share the id, the first in list order is
            // returned.
            return BPNodes.Find(x => x != null && x.NodeId == nodeId);
        }

        /// <summary>
        /// 根据方法ID获取方法特性，找不到返回null
        /// </summary>
        public BluePrintAttribute GetBPAttributeBymethodID(string methodId)
        {
            if (TemplateDic == null)
            {
                return null;
            }
            // Scans the dictionary keys, whose order Dictionary does not guarantee. If several
            // attributes share a MethodId, which one is returned is unspecified.
            foreach (BluePrintAttribute attr in TemplateDic.Keys)
            {
                if (attr.MethodId == methodId)
                {
                    return attr;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据方法获取方法特性，找不到返回null
        /// </summary>
        public BluePrintAttribute GetBPAttributeByMethod(MethodInfo method)
        {
            if (TemplateDic == null)
            {
                return null;
            }
            foreach (BluePrintAttribute attr in TemplateDic.Keys)
            {
                // Matches MethodInfoCache by reference equality; BluePrintManagerPool.Init fills
                // that field. A null method matches the first attribute whose cache was never set.
                if (attr.MethodInfoCache == method)
                {
                    return attr;
                }
            }
            return null;
        }
    }
}
