/*
 * Gates a blueprint section between a start message and an end message. Play optionally invokes a
 * bound method with true and subscribes Process to its message. It also listens for the startPath
 * message, for startPath plus "_End", and for the endPath message. StartProcess opens the gate and
 * runs the start link, Process runs the update link only while the gate is open, and EndProcess
 * closes it and runs the end link. Stop and Pause remove all four listeners.
 */
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ResBluePrint
{
    public class ResEntryNode : CBaseBluePrintNode, IBluePrintData
    {
        /// <summary>
        /// Message names come from these slots' values via ToString, so they must be set before
        /// Play, Stop or Pause.
        /// </summary>
        public CInputProperty startPath;
        public CInputProperty endPath;
    
        public COutputProperty endNode;
        public COutputProperty startNode;
        public COutputProperty updateNode;
    
        /// <summary>
        /// Gate shared by the handlers. StartProcess or the "_End" message opens it, and EndProcess
        /// closes it.
        /// </summary>
        private bool isOpen;
    
    
        MethodInfo _method;
    
        /// <summary>
        /// Uses the same slot layout as CEntryNode: slot 0 is the owning game object and parameter
        /// i sits at i + 1. Parameters without a default get null.
        /// </summary>
        public MethodInfo Method
        {
            get { return _method; }
            set
            {
                _method = value;
                var param = _method.GetParameters();
                var inputs = new System.Collections.Generic.List<CInputProperty>();
                var outputs = new System.Collections.Generic.List<COutputProperty>();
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
                { ObjectProperty = this.bpManager.InstanceGO});
                InputParameters = inputs;
                OutputParameters = outputs;
            }
        }
    
        /// <summary>
        /// Holds the string payload of the latest start or end message.
        /// </summary>
        public COutputProperty Data { get; set; }
        private object oldBindGameObj;
        private string bindMessage;
        public ResEntryNode(string nodeID, BPManager bPManager = null) : base(nodeID, bPManager)
        {
            type = BluePrintType.ResEntry;
            startPath = new CInputProperty();
            endPath = new CInputProperty();
            startNode = new COutputProperty();
            updateNode = new COutputProperty();
            endNode = new COutputProperty();
            this.Data = new COutputProperty();
    
    
            InputParameters = new System.Collections.Generic.List<CInputProperty>()
            {
                new CInputProperty { ObjectProperty=this.bpManager.InstanceGO }
            };
            OutputParameters = new System.Collections.Generic.List<COutputProperty>();
    
            oldBindGameObj = InputParameters[0].ObjectProperty;
        }
    
        public override void Play()
        {
            base.Play();
            if (Method != null)
            {
                ChangeComponent();
                {
                    var ownerobj = BindObject as MonoBehaviour;
    
                    // The subscription name is the method name plus the owner's guid. The method
                    // is invoked with true here and with false on Stop or Pause.
                    bindMessage = Method.Name + BPUtils.FindGuidByGo(ownerobj.gameObject);
                    Method.Invoke(BindObject, new object[] { true });
    
                    MessageHelper.MessageHelper.AddListener(bindMessage, Process);
                }
            }
            // Path listeners are added even without a method. For example, startPath "Door" and
            // endPath "DoorOut" listen on "Door", "Door_End" and "DoorOut".
            MessageHelper.MessageHelper.AddListener<string>(startPath.ObjectProperty.ToString(), StartProcess);
            MessageHelper.MessageHelper.AddListener(startPath.ObjectProperty.ToString() + "_End", ChangeIsOpenToTrue);
    
            MessageHelper.MessageHelper.AddListener<string>(endPath.ObjectProperty.ToString(), EndProcess);
        }
    
        /// <summary>
        /// Destroys the bound component, reports the node id and unlinks all three outputs.
        /// Listeners are left for Stop or Pause to remove.
        /// </summary>
        public override void Destroy()
        {
            if (BindObject != null)
                GameObject.Destroy((MonoBehaviour)BindObject);
    
            if(DestroyDelegate!=null)
            DestroyDelegate(NodeId);
            startNode.LinkedObject = null;
            updateNode.LinkedObject = null;
    
            endNode.LinkedObject = null;
        }
    
        public void StartProcess(string str)
        {
            Data.ObjectProperty = str;
            isOpen = true;
            if (startNode.LinkedObject != null)
                startNode.LinkedObject.Process();
        }
    
        /// <summary>
        /// Triggered by the method's message; nothing runs while the gate is closed.
        /// </summary>
        public override void Process()
        {
            if (isOpen && updateNode.LinkedObject != null)
            {
                updateNode.LinkedObject.Process();
            }
        }
    
        public void EndProcess(string str)
        {
            // An end message arriving with the gate closed is ignored, so an end without a prior
            // start runs nothing.
            if (!isOpen) return;
            Data.ObjectProperty = str;
            isOpen = false;
            if (endNode.LinkedObject != null)
                endNode.LinkedObject.Process();
        }
    
        /// <summary>
        /// Reopens the gate without storing a payload or running the start link.
        /// </summary>
        public void ChangeIsOpenToTrue()
        {
            isOpen = true;
        }
    
        public override void Stop()
        {
            base.Stop();
            Method?.Invoke(BindObject, new object[] { false });
            MessageHelper.MessageHelper.RemoveListener(bindMessage, Process);
            MessageHelper.MessageHelper.RemoveListener<string>(startPath.ObjectProperty.ToString(), StartProcess);
            MessageHelper.MessageHelper.RemoveListener(startPath.ObjectProperty.ToString() + "_End", ChangeIsOpenToTrue);
            MessageHelper.MessageHelper.RemoveListener<string>(endPath.ObjectProperty.ToString(), EndProcess);
        }
    
        public override void Pause()
        {
            base.Pause();
            Method?.Invoke(BindObject, new object[] { false });
            MessageHelper.MessageHelper.RemoveListener(bindMessage, Process);
            MessageHelper.MessageHelper.RemoveListener<string>(startPath.ObjectProperty.ToString(), StartProcess);
            MessageHelper.MessageHelper.RemoveListener(startPath.ObjectProperty.ToString() + "_End", ChangeIsOpenToTrue);
            MessageHelper.MessageHelper.RemoveListener<string>(endPath.ObjectProperty.ToString(), EndProcess);
        }
    
    
        /// <summary>
        /// Adds a fresh component of the bound type to the new game object, destroys the old one
        /// and rebinds.
        /// </summary>
        private void ChangeComponent()
        {
            if (oldBindGameObj != InputParameters[0].ObjectProperty)
            {
                var targetGo = InputParameters[0].ObjectProperty as GameObject;
                var temp = targetGo.AddComponent(BindObject.GetType());
    
                GameObject.Destroy((MonoBehaviour)BindObject);
                BindObject = temp;
                oldBindGameObj = InputParameters[0].ObjectProperty;
            }
        }
    }
}
