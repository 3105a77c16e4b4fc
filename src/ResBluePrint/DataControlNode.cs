/*
 * Computes a value by invoking a reflected method on the bound object and exposes the result as
 * Data. Setting Method builds one input slot per parameter, with no leading game-object slot, and
 * resets the output. Reading Data while the manager's GetState() is true re-runs Process first, so
 * readers pull a fresh result.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace ResBluePrint
{
    public class DataControlNode : CBaseBluePrintNode,IBluePrintData
    {
        MethodInfo method;
        COutputProperty data;
        /// <summary>
        /// Each read while GetState() is true invokes the method again, so repeated reads repeat
        /// any side effects it has.
        /// </summary>
        public COutputProperty Data
        {
            get
            {
                if (bpManager.GetState())
                {
                    Process();
                }
                return data;
            }
            set
            {
                this.data = value;
            }
        }
        /// <summary>
        /// Parameter i maps straight to InputParameters[i], and a DBNull default gives a null slot.
        /// Assigning a method replaces the data object, so anything holding the previous Data
        /// instance no longer sees results.
        /// </summary>
        public MethodInfo Method
        {
            get { return method; }
            set
            {
                method = value;
                var param = method.GetParameters();
                var inputs = new System.Collections.Generic.List<CInputProperty>();
                
                COutputProperty output = new COutputProperty();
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
                output = new COutputProperty { ObjectProperty = method.ReturnParameter.DefaultValue};
                InputParameters = inputs;
                data = output;
            }
        }
        public DataControlNode(string nodeID, BPManager manager = null) : base(nodeID, manager)
        {
            this.type = BluePrintType.Data_Control;
            InputParameters = new System.Collections.Generic.List<CInputProperty>();
            data=new COutputProperty();
        }

        /// <summary>
        /// Inputs are checked before invoking; on failure a warning is broadcast and the old value
        /// stays. A null return, which is what a void method gives, also leaves the previous value
        /// in place.
        /// </summary>
        public override void Process()
        {
            var param = ProcessParameters();
            object retValue = null;
            if (method != null && CheckParameters(method, param))
            {
                retValue = method.Invoke(BindObject, param);
            }
            else
            {
                var outputMsg = "DataControl node can not to process.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", outputMsg);
            }
            if (retValue != null)
            {
                data.ObjectProperty = retValue;
            }
            
        }

        public override void Destroy()
        {
            base.Destroy();
            // Clearing the method makes any later Process take the warning branch.
            method = null;
        }

        /// <summary>
        /// Null slots become null arguments instead of throwing.
        /// </summary>
        object[] ProcessParameters()
        {
            object[] param = new object[InputParameters.Count];
            for (int i = 0; i < InputParameters.Count; i++)
            {
                param[i] = InputParameters[i]?.ObjectProperty;
            }

            return param;
        }

        /// <summary>
        /// The argument count must equal the method's parameter count exactly, and each value must
        /// pass IsProperParameter for its parameter type. The first failure broadcasts a warning
        /// and returns false.
        /// </summary>
        bool CheckParameters(MethodInfo method, object[] parameters)
        {
            string outputMsg = "";
            if (method.GetParameters().Length == parameters.Length)
            {
                var infos = method.GetParameters();
                for (int i = 0; i < parameters.Length; i++)
                {
                    var item = parameters[i];
                    if (!IsProperParameter(infos[i].ParameterType, item))
                    {
                        outputMsg = "Improper parameter(action node).";
                        MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", outputMsg);
                        return false;
                    }

                }
            }
            else
            {
                outputMsg = "Improper parameter(action node).";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", outputMsg);
                return false;
            }

            return true;
        }
    }
}
