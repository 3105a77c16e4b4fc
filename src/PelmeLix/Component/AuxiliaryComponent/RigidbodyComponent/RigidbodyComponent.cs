/*
 * Attaches and manages a Unity Rigidbody on the agent's real object, and mirrors its settings in
 * the RigidbodyInfo held by the component's property data. Init runs once. If the object has no
 * Rigidbody yet, Init adds one configured from the stored values. AddRigidbody, ModifyRigidbody
 * and FindRigidbody update the stored info from a live Rigidbody or from fixed defaults. Destroy
 * and DeleteRigidbody remove the Unity component.
 */
using System;
using LitJson;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    /// <summary>
    /// 物理碰撞组件
    /// </summary>
    [RegisterAttribute()]
    public class RigidbodyComponent : PelmeLix.SRComponentBase, IRigidbodyComponent
    {
        public RigidbodyComponentProperty RigidbodyComInfo => Propertys as RigidbodyComponentProperty;
        /// <summary>
        /// Stops repeated Init calls from running setup again.
        /// </summary>
        private bool _init = false;
        public override void Init()
        {
            if (_init)
            {
                return;
            }
            base.Init();
            InitIDConfigData();
            DebugUtil.Log("RigidbodyComponent Init", "gray");
            _init = true;
        }

        public override void Destroy()
        {
            base.Destroy();
            if (Agent.AgentRealObj.GetComponent<Rigidbody>() != null)
            {
                // Object.Destroy takes effect at the end of the frame, so GetComponent still finds
                // the body for the rest of this frame.
                UnityEngine.Object.Destroy(Agent.AgentRealObj.GetComponent<Rigidbody>());
            }
        }

        public override void OnAllLoadFinish()
        {

        }

        private void InitIDConfigData()
        {
            // An existing Rigidbody keeps its own settings, and no reference to it is stored in
            // RigidbodyData.
            if (Agent.AgentRealObj.GetComponent<Rigidbody>() == null)
            {
                var _rigidbody = Agent.AgentRealObj.AddComponent<Rigidbody>();
                RigidbodyComInfo.RigidbodyData.Rigidbody = _rigidbody;
                // The stored values are doubles and are cast down to float for Unity.
                _rigidbody.mass = (float)RigidbodyComInfo.RigidbodyData.Mass;
                _rigidbody.drag = (float)RigidbodyComInfo.RigidbodyData.Drag;
                _rigidbody.angularDrag = (float)RigidbodyComInfo.RigidbodyData.AngularDrag;
                _rigidbody.useGravity = RigidbodyComInfo.RigidbodyData.IsUseGravity;
                _rigidbody.isKinematic = RigidbodyComInfo.RigidbodyData.IsKinematic;
            }
        }

        public RigidbodyInfo AddRigidbody()
        {
            // An existing body is reused: only the reference is updated, and the stored mass, drag
            // and other values are returned as they are.
            if (Agent.AgentRealObj.GetComponent<Rigidbody>() != null)
            {
                Debug.Log("当前节点已经添加刚体组件");
                RigidbodyComInfo.RigidbodyData.Rigidbody = Agent.AgentRealObj.GetComponent<Rigidbody>();
                return RigidbodyComInfo.RigidbodyData;
            }
            Rigidbody _rigidbody = Agent.AgentRealObj.AddComponent<Rigidbody>();
            // These defaults match RigidbodyInfo's own defaults: mass 1, drag 0, angular drag
            // 0.05, no gravity, kinematic.
            _rigidbody.mass = 1;
            _rigidbody.drag = 0;
            _rigidbody.angularDrag = 0.05f;
            _rigidbody.useGravity = false;
            _rigidbody.isKinematic = true;
            RigidbodyInfo rigidbodyInfo = new RigidbodyInfo(_rigidbody);
            RigidbodyComInfo.RigidbodyData = rigidbodyInfo;
            return rigidbodyInfo;
        }
        public void DeleteRigidbody()
        {
            if (Agent.AgentRealObj.GetComponent<Rigidbody>() != null)
            {
                UnityEngine.Object.Destroy(Agent.AgentRealObj.GetComponent<Rigidbody>());
            }
            else
            {
                // Only logs; there is no return value to signal that nothing was removed.
                Debug.Log("当前对象不存在刚体组件");
            }
        }
        public RigidbodyInfo ModifyRigidbody(UnityEngine.Rigidbody rigidbody)
        {
            if (Agent.AgentRealObj.GetComponent<Rigidbody>() != null)
            {
                // Stores a snapshot of the values of the passed Rigidbody. Nothing is written back
                // to the agent's body, which must exist or the method returns null.
                return RigidbodyComInfo.RigidbodyData = new RigidbodyInfo(rigidbody);
            }
            else
            {
                Debug.Log("当前对象不存在刚体组件");
                return null;
            }
        }

        public RigidbodyInfo FindRigidbody()
        {
            if (Agent.AgentRealObj.GetComponent<Rigidbody>() != null)
            {
                // Replaces the stored info with a fresh snapshot of the body currently on the
                // object.
                RigidbodyComInfo.RigidbodyData = new RigidbodyInfo(Agent.AgentRealObj.GetComponent<Rigidbody>());
                return RigidbodyComInfo.RigidbodyData;
            }
            else
            {
                Debug.Log("当前对象不存在刚体组件");
                return null;
            }
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
