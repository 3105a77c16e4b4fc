/*
 * Tests enum-typed properties for equality or inequality. It is registered under the System.Enum
 * key, which LogicAction uses for every enum type. GetComparingResults dispatches on the mode
 * code, and the memory modes first look up a trait and then reuse the data or value comparison.
 */
using System;
using UnityEngine;

namespace SRAIPlanner
{
    [Autofac.RegisterAttribute(As = typeof(IActionCondition), Key = typeof(System.Enum))]
    internal class EnumCondition : ActionCondition
    {
        /// <summary>
        /// Any code other than 0, 1 or 2, including one never set by an Init overload, falls
        /// through to the memory-against-value branch.
        /// </summary>
        public override bool GetComparingResults()
        {
            if (ConditionType == 0)
            {
                return CompareTraits();
            }
            else if (ConditionType == 1)
            {
                return CompareTraitWithValue();
            }
            else if (ConditionType == 2)
            {
                return CompareTraitWithMemory();
            }
            else
            {
                return CompareMemoryWithValue();
            }
        }
        private bool CompareTraits()
        {
            object proA = null;
            object proB = null;

            // With TraitData, reading as object succeeds for a property of any stored type. Boxed
            // enums of different enum types never compare equal, so mixing types yields false for
            // EQUAL.
            bool resultA = DataA.TryGetProperty<object>(DataAProperty, out proA);
            if (resultA && DataB.TryGetProperty<object>(DataBProperty, out proB))
            {
                // Only EQUAL and NOEQUAL are handled; GREATE or LESS give false.
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            if (proA.Equals(proB))
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            if (!proA.Equals(proB))
                            {
                                return true;
                            }
                        }
                        break;
                }
            }

            return false;
        }

        private bool CompareTraitWithValue()
        {
            object proA = null;

            // The fixed value's declared type must be an enum, otherwise the condition is false.
            if (DataA.TryGetProperty<object>(DataAProperty, out proA) && ConditionValue.ValueType.IsEnum)
            {
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            if (proA.Equals(ConditionValue.Value))
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            if (!proA.Equals(ConditionValue.Value))
                            {
                                return true;
                            }
                        }
                        break;
                }
            }

            return false;
        }

        private bool CompareTraitWithMemory()
        {
            // Overwrites the DataB field with the remembered trait, so the lookup is redone on
            // every evaluation.
            if (!GetMemoryTraitData(ref DataB, ListTraitName, TraitLayerString.TraitName))
            {
                return false;
            }

            // The lookup reports success whenever the domain exists, even if the trait is absent,
            // hence this separate check.
            if (DataB == null)
            {
                return false;
            }

            DataBProperty = TraitLayerString.PropertyName;
            return CompareTraits();
        }

        private bool CompareMemoryWithValue()
        {
            // Mirror of the previous method: the remembered trait becomes DataA and its named
            // property is compared with the fixed value.
            if (!GetMemoryTraitData(ref DataA, ListTraitName, TraitLayerString.TraitName))
            {
                return false;
            }

            if (DataA == null)
            {
                return false;
            }

            DataAProperty = TraitLayerString.PropertyName;
            return CompareTraitWithValue();
        }

    }
}
