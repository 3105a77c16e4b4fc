/*
 * Wraps one reflected method as a synchronous blueprint step. Assigning Method builds one input
 * slot per parameter. Process gathers the current input values, checks their count and types
 * against the method, invokes it on BindObject, stores a non-null result in both OutputParameters
 * and Data, and then runs nextNode. Because nextNode is processed inside Process, a chain of these
 * nodes runs as nested calls on one stack.
 */
using System.Collections.Generic;

using System.Reflection;
using UnityEngine;
using MessageHelper;

namespace ResBluePrint
{
    /// <summary>
    /// 动作节点
    /// </summary>
    public class ActionNode : CBaseBluePrintNode, ResBluePrint.INextNode, IBluePrintData
    {

        private MethodInfo method;
        /// <summary>
        /// Successor that runs at the end of every Process call, whether or not the method itself
        /// could be invoked.
        /// </summary>
        public CBaseBluePrintNode nextNode { get; set; }

        /// <summary>
        /// Created once in the constructor and afterwards only mutated, so anyone holding this
        /// reference sees each new result.
        /// </summary>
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
                // Rebuilds both parameter lists from scratch, so inputs set before a reassignment
                // are discarded, and value must be non-null because GetParameters is called on it.
                // Example: for Foo(int a, string b = "x") the inputs become [null typed int, "x"
                // typed string].
                ParameterInfo[] parameters = method.GetParameters();
                List<CInputProperty> inParameters = new List<CInputProperty>();
                List<COutputProperty> outParameters = new List<COutputProperty>();

                foreach (ParameterInfo info in parameters)
                {
                    CInputProperty property = null;
                    // Reflection reports a parameter without a default value as DBNull, which is
                    // mapped to a null slot instead of being stored.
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
                outParameters.Add(new COutputProperty() { ObjectProperty = method.ReturnParameter.DefaultValue });
                this.InputParameters = inParameters;
                this.OutputParameters = outParameters;
            }
        }

        public ActionNode(string nodeId) : base(nodeId)
        {
            this.type = BluePrintType.Action;
            this.InputParameters = new List<CInputProperty>();
            this.OutputParameters = new List<COutputProperty>();
            Data = new COutputProperty();
        }

        public override void Process()
        {
            object[] parameters = ProcessParameters();
            object returnObject = null;

            // A null method or a mismatch skips the call. On a mismatch CheckParameters has
            // already warned, so two warnings are broadcast.
            if (method != null && CheckParameters(method, parameters))
            {
                returnObject = Method.Invoke(BindObject, parameters);
            }
            else
            {
                string content = "Action node can not to process.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", content);
            }
            // Invoke returns null both for void methods and for null results, and in either case
            // the previous outputs and Data are left as they were.
            if (returnObject != null)
            {
                List<COutputProperty> outputs = new List<COutputProperty>();
                outputs.Add(new COutputProperty() { ObjectProperty = returnObject });
                this.OutputParameters = outputs;
                Data.ObjectProperty = returnObject;
            }
            if (nextNode != null)
            {
                nextNode.Process();
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            this.nextNode = null;
            // After Destroy, Process no longer invokes anything and warns instead, because method
            // is null.
            this.method = null;
        }

        /// <summary>
        /// Returns one argument per input slot, in order; a null slot yields a null argument.
        /// </summary>
        private object[] ProcessParameters()
        {
            object[] parameters = new object[InputParameters.Count];
            for (int i = 0; i < this.InputParameters.Count; i++)
            {
                parameters[i] = this.InputParameters[i]?.ObjectProperty;
            }
            return parameters;
        }

        private bool CheckParameters(MethodInfo method, object[] parameters)
        {
            // Arity must match exactly. Each value is then checked against the declared parameter
            // type, and the first failure warns and stops the check.
            if (method.GetParameters().Length == parameters.Length)
            {
                ParameterInfo[] paraInfos = this.method.GetParameters();
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (!IsProperParameter(paraInfos[i].ParameterType, parameters[i]))
                    {
                        string content = "Improper parameter(action node).";
                        MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", content);
                        return false;
                    }
                }
            }
            else
            {
                string content = "Improper parameter(action node).";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", content);
                return false;
            }
            return true;
        }

    }

}
