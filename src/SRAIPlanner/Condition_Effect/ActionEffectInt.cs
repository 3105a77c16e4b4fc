/*
 * Adds to, subtracts from or assigns an int property. It is registered under the int key, so
 * LogicAction picks it for int-typed properties.
 */
using Autofac;
using UnityEngine;

namespace SRAIPlanner
{
    [RegisterAttribute(As = typeof(IActionEffect), Key = typeof(int))]
    internal class ActionEffectInt: ActionEffect
    {
        /// <summary>
        /// If the property is missing or isn't stored as int, nothing changes, and a CmpType
        /// outside the three cases is also a no-op. Value must be a boxed int for the unboxing
        /// casts. Example: property 10 with MINUS and Value 3 writes 7.
        /// </summary>
        public override void Effective()
        {
            int pro = 0;
            
            switch (CmpType)
            {
                case ComputeType.ADD:
                    {
                        if (DataA.TryGetProperty<int>(DataAProperty, out pro))
                        {
                            pro += (int)Value;
                            DataA.SetProperty(DataAProperty, pro);
                        }
                    }
                    break;
                case ComputeType.MINUS:
                    {
                        if (DataA.TryGetProperty<int>(DataAProperty, out pro))
                        {
                            pro -= (int)Value;
                            DataA.SetProperty(DataAProperty, pro);
                        }
                    }
                    break;
                case ComputeType.EQUAL:
                    {
                        if (DataA.TryGetProperty<int>(DataAProperty, out pro))
                        {
                            pro = (int)Value;
                            DataA.SetProperty(DataAProperty, pro);
                        }
                    }
                    break;
            }
        }
    }
}
