/*
 * Runs a reflected method whose completion is reported later. Process only starts the call on
 * BindObject, and the chain continues when the bound object, cast to IBluePrintAsyn in Play, fires
 * FinishedDelegate with its results. Play wires that callback to ProcessNextNode, while Pause and
 * Stop detach it, so results that arrive while paused or stopped are dropped and the next node
 * does not run. Play therefore has to run before Pause or Stop, both of which use the cast object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ResBluePrint
{
    public class AsynActionNode : CBaseBluePrintNode, ResBluePrint.INextNode, IBluePrintData
    {
        public CBaseBluePrintNode nextNode { get; set; }
        private IBluePrintAsyn async;
        private MethodInfo method;
        public COutputProperty Data { get; set; }

        /// <summary>
        /// Call By Inspector
        /// </summary>
        public MethodInfo Method
        {
            get
            {
                return method;
            }
            set
            {
                method = value;
                // Builds input slots the same way as the synchronous action, but leaves the
                // outputs empty until the completion callback supplies them.
                ParameterInfo[] parameters = method.GetParameters();
                List<CInputProperty> inParameters = new List<CInputProperty>();
                List<COutputProperty> outParameters = new List<COutputProperty>();

                foreach (ParameterInfo info in parameters)
                {
                    CInputProperty property = null;
                    if (info.DefaultValue is System.DBNull)
                    {
                        property = new CInputProperty() { ObjectProperty = null };
                        property.OriginalObject = null;
                    }
                    else
                    {
                        property = new CInputProperty() { ObjectProperty = info.DefaultValue };
                        property.OriginalObject = info.DefaultValue;
                    }
                    property.OriginalType = info.ParameterType;
                    inParameters.Add(property);
                }
                this.InputParameters = inParameters;
                this.OutputParameters = outParameters;
            }
        }

        public AsynActionNode(string nodeId) : base(nodeId)
        {
            this.type = BluePrintType.AsynAction;
            InputParameters = new List<CInputProperty>();
            OutputParameters = new List<COutputProperty>();
            Data = new COutputProperty();
        }

        public override void Process()
        {
            base.Process();
            // The call's return value is discarded and no parameter check is made; results arrive
            // only through the callback.
            if (this.Method != null)
            {
                this.Method.Invoke(BindObject, ProcessParameters());
            }
        }

        public override void Play()
        {
            base.Play();
            this.async = BindObject as IBluePrintAsyn;
            // Plain assignment replaces any handler already on the bound object. BindObject must
            // implement IBluePrintAsyn, or the cast yields null.
            this.async.FinishedDelegate = ProcessNextNode;
        }

        public override void Pause()
        {
            base.Pause();
            this.async.FinishedDelegate = null;
        }

        public override void Stop()
        {
            base.Stop();
            this.async.FinishedDelegate = null;
        }

        public override void Destroy()
        {
            base.Destroy();
            // Lets the owner drop this node; BPManager sets this delegate to its DeleteBPNode.
            if (DestroyDelegate != null)
            {
                DestroyDelegate(this.NodeId);
            }
            this.nextNode = null;
            this.BindObject = null;
        }

        private void ProcessNextNode(List<object> callbackResult)
        {
            List<COutputProperty> outputs = new List<COutputProperty>();
            // Adds one output per result in callback order and replaces Data on each pass, so Data
            // ends up holding the last result. Example: results [3, "a"] give two outputs and Data
            // "a"; an empty list clears the outputs and keeps Data.
            foreach (object result in callbackResult)
            {
                outputs.Add(new COutputProperty() { ObjectProperty = result });
                this.Data = new COutputProperty() { ObjectProperty = result };
            }
            this.OutputParameters = outputs;
            if (nextNode != null)
            {
                nextNode.Process();
            }
        }

        private object[] ProcessParameters()
        {
            object[] objectProt = new object[InputParameters.Count];
            for (int i = 0; i < this.InputParameters.Count; i++)
            {
                objectProt[i] = this.InputParameters[i]?.ObjectProperty;
            }
            return objectProt;
        }
    }
}
