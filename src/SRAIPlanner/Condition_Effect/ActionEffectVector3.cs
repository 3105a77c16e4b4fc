/*
 * Assigns a Vector3 property from the stored value. Only EQUAL is handled, so ADD or MINUS leave
 * the property unchanged.
 */
using Autofac;
using UnityEngine;

namespace SRAIPlanner
{
    [Autofac.RegisterAttribute(As = typeof(IActionEffect), Key = typeof(Vector3))]
    internal class ActionEffectVector3: ActionEffect
    {
        public override void Effective()
        {
            Vector3 pro = Vector3.zero;
            switch (CmpType)
            {
                case ComputeType.EQUAL:
                    {
                        // The value read here is discarded. The call only confirms that the
                        // property exists as a Vector3 before it is overwritten.
                        if (DataA.TryGetProperty<Vector3>(DataAProperty, out pro))
                        {
                            pro = (Vector3)Value;
                            DataA.SetProperty(DataAProperty, pro);
                        }
                    }
                    break;
            }
        }
    }
}
