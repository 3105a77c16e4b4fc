/*
 * Adds to, subtracts from or assigns a float property. It is registered under the float key, so
 * LogicAction picks it for float-typed properties.
 */
using Autofac;
using UnityEngine;

namespace SRAIPlanner
{
    [RegisterAttribute(As = typeof(IActionEffect), Key = typeof(float))]
    internal class ActionEffectFloat: ActionEffect
    {
        /// <summary>
        /// If the property is missing or isn't stored as float, TryGetProperty fails and nothing
        /// changes. Value must be a boxed float, because unboxing a boxed int or double throws
        /// InvalidCastException. Example: property 2.5 with ADD and Value 1.5 writes 4.0.
        /// </summary>
        public override void Effective()
        {
            float pro = 0;
            
            switch (CmpType)
            {
                case ComputeType.ADD:
                    {
                        if (DataA.TryGetProperty<float>(DataAProperty, out pro))
                        {
                            pro += (float)Value;
                            DataA.SetProperty(DataAProperty, pro);
                        }
                    }
                    break;
                case ComputeType.MINUS:
                    {
                        if (DataA.TryGetProperty<float>(DataAProperty, out pro))
                        {
                            pro -= (float)Value;
                            DataA.SetProperty(DataAProperty, pro);
                        }
                    }
                    break;
                case ComputeType.EQUAL:
                    {
                        if (DataA.TryGetProperty<float>(DataAProperty, out pro))
                        {
                            pro = (float)Value;
                            DataA.SetProperty(DataAProperty, pro);
                        }
                    }
                    break;
            }
        }
    }
}
