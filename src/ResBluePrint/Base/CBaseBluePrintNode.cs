/*
 * Base class for blueprint nodes. It holds an id, input and output parameter lists, a bound object
 * and the owning BPManager, and offers empty virtual lifecycle hooks for subclasses to fill.
 * Destroy reports the node's id through DestroyDelegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResBluePrint
{
    public class CBaseBluePrintNode
    {
        public string NodeId;
        public BluePrintType type;
        //蓝图节点执行环境：0-服务器；1-客户端；2-服务器和客户端
        public BPContextType context;
        public List<CInputProperty> InputParameters;
        public List<COutputProperty> OutputParameters;
        public object BindObject;
        public SelfDestroyDelegate DestroyDelegate;
        /// <summary>
        /// This constructor leaves NodeId and bpManager null.
        /// </summary>
        public CBaseBluePrintNode()
        {
        }

        protected BPManager bpManager;//该节点属于哪一个BPMgr

        public CBaseBluePrintNode(string nodeId = null, BPManager manager = null)
        {
            // With no id given, the node gets a fresh GUID string, so callers need not choose ids
            // themselves.
            if (nodeId == null)
            {
                NodeId = Guid.NewGuid().ToString();
            }
            else
            {
                NodeId = nodeId;
            }

            bpManager = manager;
        }
        //保存ui位置
        public RectTransform UiNodeRectTransform;

        // 执行
        public virtual void Process()
        {

        }
        //播放
        public virtual void Play()
        {
            
        }

        //停止
        public virtual void Stop()
        {
            
        }
        //暂停
        public virtual void Pause()
        {
            
        }

        //销毁
        public virtual void Destroy()
        {
            if (DestroyDelegate != null)
            {
                DestroyDelegate(NodeId);
            }
        }

        //参数是否可传给方法：Invoke接受null，也会把数值放宽为更宽的类型(int到float)
        protected static bool IsProperParameter(Type paraType, object value)
        {
            TypeCode code = Type.GetTypeCode(value?.GetType());
            // Example: for an int value and a float parameter, Int32 (9) is above Boolean (3) and
            // below Single (13), so it widens. Float to int fails because 13 is not below 9. A
            // null value gives TypeCode.Empty, which the value == null test accepts.
            bool widens = paraType.IsPrimitive && code > TypeCode.Boolean && code < Type.GetTypeCode(paraType);
            return value == null || paraType.IsInstanceOfType(value) || widens;
        }
        

       
    }
}
