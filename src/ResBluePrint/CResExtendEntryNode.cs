/*
 * Extends the entry node with triggers that carry a payload: string messages, variable changes,
 * input keys and axes, and clicks on a game object held in a DataNode. Play picks the trigger from
 * the method name and subscribes one of three listener shapes: parameterless, string or float. The
 * typed handlers store the payload in OutputParameters[0] and Data before running nextNode's
 * chain. Stop and Pause remove all three shapes and clear the click handler, since Play may have
 * used any of them.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Reflection;
using Object = UnityEngine.Object;
using SRInputEventSystemLib;
using UnityEngine;

namespace ResBluePrint
{
    public class CResExtendEntryNode : CEntryNode,IBluePrintData
    {
        MethodInfo method;

        /// <summary>
        /// This property hides CEntryNode.Method instead of overriding it and writes its own method
        /// field. Only assignments made through a CResExtendEntryNode-typed reference reach the
        /// method that Play, Stop and Pause here use. The slot layout is the same: slot 0 is the
        /// game object and parameter i is slot i + 1.
        /// </summary>
        public new MethodInfo Method
        {
            get { return method; }
            set
            {
                method = value;
                var param = method.GetParameters();
                var inputs = new List<CInputProperty>();
                var outputs = new List<COutputProperty>();
                foreach (var p in param)
                {
                    CInputProperty cp = null;

                    if (p.DefaultValue is DBNull)
                    {
                        cp = new CInputProperty
                        {
                            ObjectProperty = null
                        };
                        cp.OriginalObject = null;
                    }
                    else
                    {
                        cp = new CInputProperty
                        {
                            ObjectProperty = p.DefaultValue
                        };
                        cp.OriginalObject = p.DefaultValue;
                    }
                    cp.OriginalType = p.ParameterType;
                    inputs.Add(cp);
                }
                inputs.Insert(0, new CInputProperty()
                { ObjectProperty = bpManager.InstanceGO});
                InputParameters = inputs;
                OutputParameters = outputs;
            }
        }

        public override CBaseBluePrintNode nextNode { get; set; }
        /// <summary>
        /// The latest payload delivered to a typed handler, kept so that data-reading nodes can
        /// fetch it.
        /// </summary>
        public COutputProperty Data { get; set; }
        private object oldBindGameObj;

        private string bindMessage;
        /// <summary>
        /// The click component created for TargetClick. It is kept so that Stop and Pause can clear
        /// its handler.
        /// </summary>
        private ClickCom clickCom;

        public CResExtendEntryNode(string nodeId, BPManager manager = null) : base(nodeId, manager)
        {
            type = BluePrintType.ResExtendEntry;
            InputParameters = new List<CInputProperty>()
            {
                new CInputProperty{ ObjectProperty=bpManager.InstanceGO}
            };
            OutputParameters = new List<COutputProperty>();

            oldBindGameObj = InputParameters[0].ObjectProperty;
            Data = new COutputProperty();
        }

        public override void Destroy()
        {
            if (BindObject != null)
                GameObject.Destroy((MonoBehaviour)BindObject);

            if(DestroyDelegate!=null)
                DestroyDelegate(NodeId);

            nextNode = null;

        }


        public override void Process()
        {
            if (nextNode != null)
                nextNode.Process();
        }

        /// <summary>
        /// Runs only when a next node exists, so payloads sent to an unlinked entry are not stored.
        /// It makes sure slot 0 exists and then replaces it, so OutputParameters[0] and Data both
        /// carry the latest string before the chain runs.
        /// </summary>
        public void Process(string outparam)
        {
            if (nextNode != null)
            {
                if (OutputParameters.Count == 0)
                {
                    OutputParameters.Add(new COutputProperty
                    {
                        ObjectProperty = outparam
                    });
                }
                OutputParameters[0] = new COutputProperty(){ObjectProperty = outparam};
                Data.ObjectProperty = outparam;
                nextNode.Process();
            }
        }
        
        /// <summary>
        /// Float counterpart used by GetAxis and GetAxisRaw. For example, an axis value of 0.5
        /// becomes OutputParameters[0] and Data before the chain runs.
        /// </summary>
        void Process(float data)
        {
            if(nextNode!=null)
            {
                if (OutputParameters.Count == 0)
                {
                    OutputParameters.Add(new COutputProperty()
                    {
                        ObjectProperty = data
                    });
                }
                OutputParameters[0] = new COutputProperty()
                {
                    ObjectProperty = data
                };
                Data.ObjectProperty = data;
                nextNode.Process();
                
            }

            
            
        }

        /// <summary>
        /// base.Play is not called, so neither CEntryNode.Play nor the base class's play step runs
        /// for this node.
        /// </summary>
        public override void Play()
        {
            if (method != null)
            {
                ChangeComponent();
                {
                    var ownerobj = BindObject as MonoBehaviour;

                    bindMessage = method.Name + BPUtils.FindGuidByGo(ownerobj.gameObject);
                    if (method.Name.Contains("OnStart"))
                    {
                        method.Invoke(BindObject, new object[] {});
                        Process();
                    }

                    if (method.Name.Contains("OnUpdate"))
                    {
                        method.Invoke(BindObject, new object[] { true });
                    }

                    if (method.Name.Contains("OnMouseDown"))
                    {
                        method.Invoke(BindObject, new object[] {true});
                    }

                    if (method.Name.Contains("OnKeyDown"))
                    {
                        method.Invoke(BindObject, new object[] {InputParameters[1].ObjectProperty});
                        var keyStr = InputParameters[1].ObjectProperty.ToString();
                        
                        var gui = BPUtils.FindGuidByGo(ownerobj.gameObject);
                        bindMessage = method.Name + keyStr+gui;
                    }
                    // Branches that return early subscribe their own typed listener and skip the
                    // parameterless subscription at the end.
                    if (method.Name.Contains("OnMessageReceiverPro"))
                    {
                        bindMessage = InputParameters[1].ObjectProperty as String;
                        MessageHelper.MessageHelper.AddListener<string>(bindMessage, Process);
                        return;
                    }
                    // Hands the manager to the bound component before invoking it with the
                    // variable name. Changes then arrive as the message "Change_" plus that name,
                    // with a string payload; for example, variable Score gives "Change_Score".
                    if (method.Name.Contains("OnChangeVariable"))
                    {
                        (this.BindObject as IResBluePrintCom).BPMgr = this.bpManager;
                        method.Invoke(BindObject,new []{InputParameters[1].ObjectProperty});
                        bindMessage = "Change_"+InputParameters[1].ObjectProperty;
                        MessageHelper.MessageHelper.AddListener<string>(bindMessage, Process);
                        return;
                    }
                    // Matched by exact name, unlike the Contains tests above. Key names for the
                    // GetKey family are upper-cased, so "a" becomes "A" and gives "GetKeyDownA"
                    // plus the guid. These branches fall through to the parameterless listener.
                    if(method.Name.Equals("GetKey")||method.Name.Equals("GetKeyUp")||method.Name.Equals("GetKeyDown")||
                    method.Name.Equals("GetAxisPress")||method.Name.Equals("GetAxisUp")||method.Name.Equals("GetAxisDown")||
                    method.Name.Equals("GetMasterControllerDown")||method.Name.Equals("GetMasterControllerUp")||method.Name.Equals("GetMasterControllerPress"))
                    {
                        var keyStr = method.Name.Equals("GetKey")||method.Name.Equals("GetKeyUp")||method.Name.Equals("GetKeyDown")?
                            InputParameters[1].ObjectProperty.ToString().ToUpper():
                            InputParameters[1].ObjectProperty.ToString();
                        method.Invoke(BindObject,new []{keyStr});
                        var gui = BPUtils.FindGuidByGo(ownerobj.gameObject);
                        bindMessage = method.Name + keyStr+gui;
                    }

                    // Axes deliver a float, so Process(float) is subscribed and the method returns
                    // before the parameterless subscription.
                    if (method.Name.Equals("GetAxis") || method.Name.Equals("GetAxisRaw"))
                    {
                        method.Invoke(BindObject,new []{InputParameters[1].ObjectProperty});
                        var keyStr = InputParameters[1].ObjectProperty.ToString();
                        var gui = BPUtils.FindGuidByGo(ownerobj.gameObject);
                        bindMessage = method.Name + keyStr+gui;
                        
                        MessageHelper.MessageHelper.AddListener<float>(bindMessage, Process);
                        return;
                    }
                    //目标点击函数执行方法取消,转到DataNode的赋值操作，实现扩展更加丰富的数据节点链路管理
                    if (method.Name.Equals("TargetClick"))
                    {
                        // Slot 1 holds the id of the node whose data is the clicked object. That
                        // node is expected to be a DataNode holding a GameObject.
                        var targetNode = this.bpManager.GetBPNode(InputParameters[1].ObjectProperty.ToString());
                        if (targetNode != null)
                        {
                            DataNode dataNode = targetNode as DataNode;
                            if (dataNode.Data.ObjectProperty is GameObject)
                            {
                                GameObject sender = dataNode.Data.ObjectProperty as GameObject;
                                ISREventObject senderEventObj = null;
                                // Fetches or creates the input-event object for the sender; a null
                                // result means binding failed.
                                SREventFacade.eventObjManager.BindEventObject(sender, out senderEventObj);

                                clickCom = new ClickCom();
                                clickCom.OnClick += () =>
                                {
                                    Process();
                                };
                                // A failed bind returns before the click component is attached and
                                // before the parameterless subscription, leaving the node with no
                                // trigger. The non-GameObject case below returns the same way.
                                if (senderEventObj == null)
                                {
                                    UnityEngine.Debug.Log("<color=red>bind event error,target is null</color>");
                                    return;
                                }
                                senderEventObj.AddEventComponent(clickCom);
                            }
                            else
                            {
                                UnityEngine.Debug.Log("game refrenceid can't find");
                                return;
                            }
                        }
                    }


                    MessageHelper.MessageHelper.AddListener(bindMessage, Process);

                }
            }
        }

        private void cy()
        {
            this.Process();
        }

        /// <summary>
        /// Switches OnUpdate and OnMouseDown off with false. OnExit methods run once with the chain
        /// before unsubscribing. Otherwise every listener shape Play may have added is removed and
        /// the click handler cleared, so clicks stop reaching Process.
        /// </summary>
        public override void Stop()
        {
            if (method.Name.Contains("OnUpdate"))
            {
                method.Invoke(BindObject, new object[] {false});
            }
            if (method.Name.Contains("OnMouseDown"))
            {
                method.Invoke(BindObject, new object[] { false });
            }
            if (method.Name.Contains("OnExit"))
            {
                method.Invoke(BindObject, new object[] { });
                Process();
                MessageHelper.MessageHelper.RemoveListener(bindMessage, Process);
            }
            else
            {
                MessageHelper.MessageHelper.RemoveListener(bindMessage, Process);
                MessageHelper.MessageHelper.RemoveListener<string>(bindMessage, Process);
                MessageHelper.MessageHelper.RemoveListener<float>(bindMessage, Process);
                if (clickCom != null) clickCom.OnClick = null;
            }
        }

        /// <summary>
        /// base.Pause runs CEntryNode.Pause, which acts on CEntryNode's own method field, not this
        /// class's. The rest mirrors Stop's non-OnExit path without running the chain.
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            if (method.Name.Contains("OnUpdate"))
            {
                method.Invoke(BindObject, new object[] { false });
            }
            if (method.Name.Contains("OnMouseDown"))
            {
                method.Invoke(BindObject, new object[] { false });
            }

            MessageHelper.MessageHelper.RemoveListener(bindMessage, Process);
            MessageHelper.MessageHelper.RemoveListener<string>(bindMessage, Process);
            MessageHelper.MessageHelper.RemoveListener<float>(bindMessage, Process);
            if (clickCom != null) clickCom.OnClick = null;
        }

        /// <summary>
        /// Unlike CEntryNode's version, this adds a new component of the bound type to the new game
        /// object instead of reusing a permanent one. It then destroys the old component and
        /// rebinds.
        /// </summary>
        private void ChangeComponent()
        {
            if (oldBindGameObj != InputParameters[0].ObjectProperty)
            {
                var targetGo = InputParameters[0].ObjectProperty as GameObject;
                var temp = targetGo.AddComponent(BindObject.GetType());
                GameObject.Destroy((MonoBehaviour) BindObject);
                BindObject = temp;
                oldBindGameObj = InputParameters[0].ObjectProperty;
            }
        }
    }
}
