/*
 * Base for effects that change one property of a trait. Init stores the target trait, the property
 * name, the operation and the operand, and each type-specific subclass applies them in Effective
 * by reading and writing through the trait.
 */
using UnityEngine;

namespace SRAIPlanner
{
    /// <summary>
    /// agent对数据的影响
    /// </summary>
    internal abstract class ActionEffect : IActionEffect
    {
        public ITraitData DataA;

        public string DataAProperty;

        public ComputeType CmpType;

        public object Value;

        public void Init(ITraitData traitA, string traitAPropertyName, ComputeType cmpType, object value)
        {
            this.DataA = traitA;
            this.DataAProperty = traitAPropertyName;
            this.CmpType = cmpType;
            this.Value = value;
        }

        public abstract void Effective();
    }
}
