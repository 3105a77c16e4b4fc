/*
 * Compares Vector3 properties by distance, either two trait properties or one property against a
 * fixed vector. It is registered under the Vector3 key. The memory modes resolve a remembered
 * trait into DataA or DataB first, then reuse the two public comparisons.
 */
using System;
using UnityEngine;

namespace SRAIPlanner
{
    [Autofac.RegisterAttribute(As = typeof(IActionCondition), Key = typeof(Vector3))]
    internal class Vector3Condition: ActionCondition
    {
        /// <summary>
        /// Any ConditionType other than 0, 1 or 2 is handled as memory against value.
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

        public bool CompareTraits()
        {
            Vector3 proA = Vector3.zero;
            Vector3 proB = Vector3.zero;

            bool resultA = DataA.TryGetProperty<Vector3>(DataAProperty, out proA);
            bool resultB = false;

            resultB = DataB.TryGetProperty<Vector3>(this.DataBProperty, out proB);

            if (resultA && resultB)
            {
                // Only EQUAL and NOEQUAL are handled; GREATE or LESS give false.
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            // Equality means the points lie less than 0.001 units apart. For
                            // example, (1,0,0) and (1,0.0005,0) match, but (1,0,0) and (1,0.002,0)
                            // do not.
                            if (Vector3.Distance(proA, proB) < 0.001f)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            if (Vector3.Distance(proA, proB) > 0.001f)
                            {
                                return true;
                            }
                        }
                        break;
                }
            }

            return false;
        }

        public bool CompareTraitWithValue()
        {
            Vector3 proA = Vector3.zero;
            Vector3 proB = Vector3.zero;

            bool resultA = this.DataA.TryGetProperty<Vector3>(DataAProperty, out proA);
            bool resultB = false;
            // The fixed value's declared type must be exactly Vector3, and Value must hold a boxed
            // Vector3 for the unboxing cast.
            if (ConditionValue.ValueType == typeof(Vector3))
            {
                resultB = true;
                proB = (Vector3)ConditionValue.Value;
            }
            if (resultA && resultB)
            {
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            if (Vector3.Distance(proA, proB) < 0.001f)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            if (Vector3.Distance(proA, proB) > 0.001f)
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
            // Replaces DataB with the remembered trait on every evaluation.
            if (!GetMemoryTraitData(ref DataB, ListTraitName, TraitLayerString.TraitName))
            {
                return false;
            }

            // A found domain may lack the named trait, which leaves DataB null.
            if (DataB == null)
            {
                return false;
            }

            DataBProperty = TraitLayerString.PropertyName;
            return CompareTraits();
        }

        private bool CompareMemoryWithValue()
        {
            // The remembered trait becomes DataA and is compared against the fixed vector.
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
