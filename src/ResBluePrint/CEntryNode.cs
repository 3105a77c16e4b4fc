/*
 * Starts a blueprint chain from a reflected method on a component bound to a game object. Play
 * moves the component if the game-object slot has changed, invokes the method according to its
 * name, and subscribes Process to a message built from that name, so each broadcast of that
 * message runs nextNode's chain. Stop and Pause invoke the method again to switch it off and drop
 * that subscription.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SRInputEventSystemLib;

namespace ResBluePrint
{
    public class CEntryNode : CBaseBluePrintNode, INextNode
    {
        MethodInfo method;

        /// <summary>
        /// Slot 0 is the owning game object, so method parameter i lands in InputParameters[i + 1];
        /// this is why Play reads the first parameter at index 1. A parameter without a default
        /// reports DBNull and gets a null value.
        /// </summary>
        public MethodInfo Method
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
                {ObjectProperty = bpManager.InstanceGO});
                InputParameters = inputs;
                OutputParameters = outputs;
            }
        }

        /// <summary>
        /// The game object the component was last moved to. ChangeComponent compares it by
        /// reference against slot 0 to detect a retarget.
        /// </summary>
        private object oldBindGameObj;
        public virtual CBaseBluePrintNode nextNode { get; set; }

        private string bindMessage;

        /// <summary>
        /// Before Method is set, the node has only the game-object slot. Recording it here keeps
        /// the first Play from moving the component.
        /// </summary>
        public CEntryNode(string nodeId,BPManager manager = null) : base(nodeId , manager)
        {
            type = BluePrintType.Entry;
            InputParameters = new List<CInputProperty>()
            {
                new CInputProperty { ObjectProperty=bpManager.InstanceGO}
            };
            OutputParameters = new List<COutputProperty>();

            oldBindGameObj = InputParameters[0].ObjectProperty;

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

        public override void Play()
        {
            base.Play();
            if (method != null)
            {
                ChangeComponent();

                {
                    var ownerobj = BindObject as MonoBehaviour;

                    // The default subscription name is the method name plus the owner's guid, for
                    // example "OnUpdate" plus g. The same method on different objects therefore
                    // gets separate messages.
                    bindMessage = method.Name + BPUtils.FindGuidByGo(ownerobj.gameObject);
                    // Names are tested with Contains and every test runs, so a name matching
                    // several patterns takes each matching branch. OnStart fires the chain at
                    // once.
                    if (method.Name.Contains("OnStart"))
                    {
                        method.Invoke(BindObject, new object[] { });
                        Process();
                    }

                    // OnUpdate and OnMouseDown get true here to switch on; Stop and Pause pass
                    // false to switch off.
                    if (method.Name.Contains("OnUpdate"))
                    {
                        method.Invoke(BindObject, new object[] { true});
                    }

                    if (method.Name.Contains("OnMouseDown"))
                    {
                        method.Invoke(BindObject, new object[] { true });
                    }

                    // The key comes from the first method parameter and is folded into the name.
                    // For example, "OnKeyDown" with key Space and guid g gives "OnKeyDownSpaceg".
                    if (method.Name.Contains("OnKeyDown"))
                    {
                        method.Invoke(BindObject, new object[] { InputParameters[1].ObjectProperty });
                        var keyStr = InputParameters[1].ObjectProperty.ToString();
                        
                        
                        var gui = BPUtils.FindGuidByGo(ownerobj.gameObject);
                        bindMessage = method.Name  + keyStr+gui;
                        
                    }

                    // For message receivers, the first parameter's string is the message name
                    // itself. A non-string value makes the name null.
                    if (method.Name.Contains("OnMessageReceiver"))
                    {
                        bindMessage = InputParameters[1].ObjectProperty as String;
                    }
                    MessageHelper.MessageHelper.AddListener(bindMessage, Process);
                }
            }
        }

        /// <summary>
        /// Unless the method is an OnExit one, stopping only switches it off and unsubscribes.
        /// OnExit runs the method and the chain once before unsubscribing.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (method == null) return;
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
                MessageHelper.MessageHelper.RemoveListener(bindMessage,Process);
            }
            else
            {
                MessageHelper.MessageHelper.RemoveListener(bindMessage,Process);
            }
        }

        /// <summary>
        /// Does the same switch-off as Stop without running OnExit. The listener is removed so the
        /// next Play can add it again.
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            if (method == null) return;
            if (method.Name.Contains("OnUpdate"))
            {
                method.Invoke(BindObject, new object[] {false});
            }
            if (method.Name.Contains("OnMouseDown"))
            {
                method.Invoke(BindObject, new object[] { false });
            }

            MessageHelper.MessageHelper.RemoveListener(bindMessage, Process);
        }

        /// <summary>
        /// Runs only when slot 0 now holds a different object, which must then be a GameObject. The
        /// manager's permanent component of the same type is reused if present; otherwise one is
        /// added to the target and registered. The old component is then destroyed and the binding
        /// switched.
        /// </summary>
        private void ChangeComponent()
        {
            if (oldBindGameObj != InputParameters[0].ObjectProperty)
            {
            var targetGo = InputParameters[0].ObjectProperty as GameObject;
                
                var temp = bpManager.GetIPermanentComNode(BindObject.GetType()) as Component;
                if (temp == null)
                {
                    temp = targetGo.AddComponent(BindObject.GetType());
                    bpManager.SingleInstanceList.Add(BindObject.GetType(), (IPermanentCom)temp);
                }
                    
                GameObject.Destroy((MonoBehaviour)BindObject);
                BindObject = temp;
                oldBindGameObj = InputParameters[0].ObjectProperty;
            }
        }
    }
}
