/*
 * On first access, creates a GameObject that survives scene loads and carries the pool. Init
 * builds the template map once, by reflecting over the assembly the DI container resolves under
 * the key "PelmeLix". Each public instance method marked with BluePrintAttribute on a concrete
 * IBluePrintCom type becomes a template, keyed by its attribute and mapped to that type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autofac;
using UnityEngine;

namespace ResBluePrint
{
    /// <summary>
    /// 蓝图管理池：常驻物体，持有所有蓝图节点模板
    /// </summary>
    public class BluePrintManagerPool : MonoBehaviour
    {
        private static BluePrintManagerPool _instance;

        public static BluePrintManagerPool Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("BluePrintManagerPool");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<BluePrintManagerPool>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 蓝图节点模板：方法特性 -> 所在类
        /// </summary>
        public Dictionary<BluePrintAttribute, Type> TemplateDic { get; private set; }

        public void Init()
        {
            // A non-null map means Init has already run, so any later call does nothing.
            if (TemplateDic != null)
            {
                return;
            }
            TemplateDic = new Dictionary<BluePrintAttribute, Type>();
            Assembly assembly = DependencyInjection.Container.ResolveKeyed<IBPActionAssembly>("PelmeLix").GetAssembly();
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(IBluePrintCom).IsAssignableFrom(type))
                {
                    continue;
                }
                // Public|Instance also returns inherited public methods, so marked methods of a
                // base class are found on each derived type.
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    BluePrintAttribute attr = method.GetCustomAttribute<BluePrintAttribute>();
                    if (attr != null)
                    {
                        // The attribute caches its method so that
                        // BPAttributeCache.GetBPAttributeByMethod can match by MethodInfo. The
                        // indexer lets a key equal to an earlier one replace its type instead of
                        // throwing.
                        attr.MethodInfoCache = method;
                        TemplateDic[attr] = type;
                    }
                }
            }
        }
    }
}
