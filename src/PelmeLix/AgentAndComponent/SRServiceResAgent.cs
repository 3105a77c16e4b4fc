/*
 * Holds one resource agent: a GameObject with its components, a subset of those that gets
 * per-frame Update, and a tree of child agents linked through ParentAgent. Active runs three
 * passes over the agent and its not-yet-active descendants (LoadingData, then OnAllLoadFinish,
 * then ActiveComponents), so every component in the subtree has loaded before any is activated.
 * Attaching or detaching a child fires AgentChildChange on the parent's components and
 * AgentParentChange on the child's. Destroy tears down the components, unlinks the agent from its
 * parent and children, and removes it from SRServiceResAgentMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ResBluePrint;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 资源代理
    /// </summary>
    public class SRServiceResAgent : ISRServiceResAgent, IBlueAgent
    {
        /// <summary>
        /// Kept in the order added; every lookup returns the first match, so when two components
        /// fit, the one added earlier wins.
        /// </summary>
        private readonly List<ISRServiceResComponent> _components = new List<ISRServiceResComponent>();
        /// <summary>
        /// Only components registered through StartComUpdate are here, and Update walks this list
        /// rather than _components.
        /// </summary>
        private readonly List<ISRServiceResComponent> _updateComponents = new List<ISRServiceResComponent>();
        /// <summary>
        /// Holds direct children only; recursive searches descend through each child's own methods.
        /// </summary>
        private readonly List<ISRServiceResAgent> _childAgents = new List<ISRServiceResAgent>();
        /// <summary>
        /// Set by ActiveComponents. Once it is true, Active returns at once and the subtree loading
        /// passes skip this agent; nothing shown here clears it.
        /// </summary>
        private bool _isActive;

        public string AgentName { get; set; }
        public GameObject AgentRealObj { get; set; }
        public SRPropertyBase Propertys { get; set; }
        public ISRServiceResAgent ParentAgent { get; set; }
        public string AgentGuid { get; set; }
        /// <summary>
        /// Looked up in the scene manager on every read, and null when AgentRealObj is not a
        /// registered scene node.
        /// </summary>
        public string SceneGuid => SceneMgr.SceneManager.Instance.FindSceneNode(AgentRealObj)?.Guid;
        public int SceneNodeType { get; set; } = -1;

        /// <summary>
        /// Reads and writes AgentRealObj directly, so a real object must exist.
        /// </summary>
        public int Layer
        {
            get { return AgentRealObj.layer; }
            set { AgentRealObj.layer = value; }
        }

        /// <summary>
        /// Null unless Propertys is a ResAgentComponentProperty; RefreshLayer and UpdateGuid both
        /// handle the null case.
        /// </summary>
        private ResAgentObjData AgentObjData => (Propertys as ResAgentComponentProperty)?.AgentObjData;

        public void AddChildAgent(ISRServiceResAgent child)
        {
            // Null and an already-listed child are ignored, so attaching the same child twice
            // fires no second notification.
            if (child == null || _childAgents.Contains(child))
            {
                return;
            }
            _childAgents.Add(child);
            // ParentAgent is set before either notification, so both sides' components already see
            // the new link.
            child.ParentAgent = this;
            DebugUtil.Log($"代理 {AgentName}({AgentGuid}) 添加子代理 {child.AgentName}({child.AgentGuid})", "#72ddddff");
            // The parent's components are told first, then the child's.
            ChildChange(child);
            child.ParentChange();
        }

        public void RemoveChildAgent(ISRServiceResAgent child)
        {
            // Notifications fire only when the child was actually in the list.
            if (_childAgents.Remove(child))
            {
                child.ParentAgent = null;
                ChildChange(child);
                child.ParentChange();
            }
        }

        /// <summary>
        /// Returns the live list; changing it directly skips the notifications that AddChildAgent
        /// and RemoveChildAgent send.
        /// </summary>
        public List<ISRServiceResAgent> GetChildAgents()
        {
            return _childAgents;
        }

        public ISRServiceResAgent GetChildAgent(string guid)
        {
            // Depth-first search that matches either the agent guid or the scene node guid; the
            // first hit in child order wins.
            foreach (var child in _childAgents)
            {
                if (child.AgentGuid == guid || child.SceneGuid == guid)
                {
                    return child;
                }
                var found = child.GetChildAgent(guid);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void Init()
        {
            RefreshLayer();
        }

        /// <summary>
        /// 激活：先加载本代理及子代理的数据，全部加载完成后再通知完成并激活组件（子代理随之激活；已激活的子代理跳过）
        /// </summary>
        public void Active()
        {
            // A second call on an active agent does nothing.
            if (_isActive)
            {
                return;
            }
            // The whole subtree finishes loading before any OnAllLoadFinish runs, and that pass
            // finishes before any component is activated.
            LoadingData(true);
            OnAllLoadFinish(true);
            ActiveComponents();
        }

        private void ActiveComponents()
        {
            // The flag is set before the components are activated, so a nested call to Active
            // during activation returns early.
            _isActive = true;
            // A snapshot is iterated, so a component may add or remove components while it is
            // being activated.
            foreach (var component in _components.ToList())
            {
                component.Active();
            }
            // Only children of the concrete type SRServiceResAgent are activated here; each one
            // activates its own children in turn, and already active ones are skipped.
            _childAgents.OfType<SRServiceResAgent>().Where(c => !c._isActive).ToList().ForEach(c => c.ActiveComponents());
        }

        public void Update(float deltaTime)
        {
            foreach (var component in _updateComponents.ToList())
            {
                component.Update(deltaTime);
            }
        }

        public void LoadingData(bool childLoading = false)
        {
            // In a subtree pass an active agent returns before recursing, so its descendants are
            // skipped as well. Called with false, it reloads this agent's components even if
            // active and does not recurse.
            if (childLoading && _isActive)
            {
                return;
            }
            foreach (var component in _components.ToList())
            {
                component.LoadingData();
            }
            if (childLoading)
            {
                _childAgents.ForEach(c => c.LoadingData(true));
            }
        }

        public void RefreshLayer()
        {
            var data = AgentObjData;
            // Nothing changes unless the data asks for a layer and a real object exists.
            if (data == null || !data.IsSetLayer || AgentRealObj == null)
            {
                return;
            }
            Layer = data.Layer;
            if (data.ChangeChildrenLayer)
            {
                // Applies to the whole hierarchy below the object, not only to its direct
                // children.
                ChangeObjChildrenLayer(AgentRealObj);
            }
        }

        public void ChangeObjChildrenLayer(GameObject obj)
        {
            foreach (Transform child in obj.transform)
            {
                // Each descendant gets this agent's current layer, depth-first.
                child.gameObject.layer = Layer;
                ChangeObjChildrenLayer(child.gameObject);
            }
        }

        public void OnAllLoadFinish(bool childLoading = false)
        {
            if (childLoading && _isActive)
            {
                return;
            }
            foreach (var component in _components.ToList())
            {
                component.OnAllLoadFinish();
            }
            if (childLoading)
            {
                _childAgents.ForEach(c => c.OnAllLoadFinish(true));
            }
        }

        public void Destroy()
        {
            // Components go first, so the ParentChange that detaching fires on this agent finds an
            // empty list; the old parent's components are still told through ChildChange.
            RemoveAllComponent();
            ParentAgent?.RemoveChildAgent(this);
            // A snapshot is needed because RemoveChildAgent shrinks _childAgents. Children are
            // only detached, not destroyed.
            foreach (var child in _childAgents.ToList())
            {
                RemoveChildAgent(child);
            }
            SRServiceResAgentMgr.Ins.RemoveAgent(this);
        }

        public void UpdateGuid(bool childUpdate = false)
        {
            // A fresh random guid on every call, mirrored into AgentObjData so the stored data
            // matches.
            AgentGuid = Guid.NewGuid().ToString();
            if (AgentObjData != null)
            {
                AgentObjData.Guid = AgentGuid;
            }
            if (childUpdate)
            {
                _childAgents.ForEach(c => c.UpdateGuid(true));
            }
        }

        public void ParentChange()
        {
            _components.ToList().ForEach(c => c.AgentParentChange());
        }

        public void ChildChange(ISRServiceResAgent childAgent)
        {
            _components.ToList().ForEach(c => c.AgentChildChange(childAgent));
        }

        public GameObject GetGizmosObj()
        {
            // Reuses an existing child of that name, so repeated calls create the object only
            // once.
            Transform tf = AgentRealObj.transform.Find("ServiceResourceGizmos");
            if (tf == null)
            {
                tf = new GameObject("ServiceResourceGizmos").transform;
                tf.parent = AgentRealObj.transform;
                tf.localPosition = Vector3.zero;
                tf.localEulerAngles = Vector3.zero;
            }
            return tf.gameObject;
        }

        public bool AddComponent(ISRServiceResComponent component, SRPropertyBase property)
        {
            if (component == null)
            {
                return false;
            }
            // Attaches the agent and the property but neither calls Init nor adds the component to
            // the update list; duplicates are not checked.
            component.Agent = this;
            component.Propertys = property;
            _components.Add(component);
            return true;
        }

        public T AddComponent<T>(SRPropertyBase property = null) where T : ISRServiceResComponent
        {
            // Resolved from the container that SRServiceResService.Init builds. Init runs after
            // attaching, so the component already sees Agent and Propertys.
            T component = DependencyInjection.Container.Resolve<T>();
            AddComponent(component, property ?? component.Propertys);
            component.Init();
            return component;
        }

        public void RemoveComponent<T>() where T : ISRServiceResComponent
        {
            // Only the first match is destroyed, and nothing in this method removes it from the
            // lists.
            GetComponent<T>()?.Destroy();
        }

        public void RemoveComponent(string name)
        {
            GetComponent(name)?.Destroy();
        }

        public void RemoveComponent(Type type)
        {
            GetComponent(type)?.Destroy();
        }

        public T GetComponent<T>() where T : ISRServiceResComponent
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public List<ISRServiceResComponent> GetComponents()
        {
            return _components;
        }

        public ISRServiceResComponent GetComponent(Type type)
        {
            // IsInstanceOfType also matches subclasses and implemented interfaces.
            return _components.FirstOrDefault(type.IsInstanceOfType);
        }

        public ISRServiceResComponent GetComponent(string name)
        {
            // Matches either the exact class name or the name of an interface the class
            // implements.
            return _components.FirstOrDefault(c => c.GetType().Name == name || c.GetType().GetInterface(name) != null);
        }

        public List<T> GetComponentsInChildren<T>() where T : ISRServiceResComponent
        {
            // This agent's matches come first, then each child subtree, depth-first and in child
            // order.
            var list = _components.OfType<T>().ToList();
            _childAgents.ForEach(c => list.AddRange(c.GetComponentsInChildren<T>()));
            return list;
        }

        public T GetComponentInChildren<T>() where T : ISRServiceResComponent
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public void RemoveAllComponent()
        {
            foreach (var component in _components.ToList())
            {
                component.Destroy();
            }
            // Both lists are cleared after the snapshot loop, whatever each component's Destroy
            // did.
            _components.Clear();
            _updateComponents.Clear();
        }

        public ISRServiceResAgent GetParentAgent(GameObject obj)
        {
            // Starts at the parent of obj, not at obj itself, and returns the nearest ancestor
            // registered as an agent.
            for (Transform tf = obj.transform.parent; tf != null; tf = tf.parent)
            {
                var agent = SRServiceResAgentMgr.Ins.GetAgent(tf.gameObject);
                if (agent != null)
                {
                    return agent;
                }
            }
            return null;
        }

        public void StartComUpdate(ISRServiceResComponent component)
        {
            // The duplicate guard keeps a component from being updated twice in one frame.
            if (!_updateComponents.Contains(component))
            {
                _updateComponents.Add(component);
            }
        }

        public void StopComUpdate(ISRServiceResComponent component)
        {
            _updateComponents.Remove(component);
        }

        public void RemoveComponentInList(ISRServiceResComponent component)
        {
            _components.Remove(component);
            _updateComponents.Remove(component);
        }
    }
}
