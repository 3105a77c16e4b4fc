/*
 * Compares float properties, either two trait properties or one property against a fixed float,
 * for equality within a tolerance or for strict ordering. It is registered under the float key.
 * The memory modes resolve a remembered trait into DataA or DataB first and then run the plain
 * comparison.
 */
using System;
using UnityEngine;

namespace SRAIPlanner
{
    [Autofac.RegisterAttribute(As = typeof(IActionCondition), Key = typeof(float))]
    internal class FloatCondition : ActionCondition
    {
        /// <summary>
        /// Codes 0 to 2 map to their own branch, and every other value is handled as memory against
        /// value.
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
            float proA = 0;
            float proB = 0;

            // TryGetProperty<float> fails for a property stored as int or double, so such a
            // property makes the whole condition false rather than being converted.
            bool resultA = DataA.TryGetProperty<float>(DataAProperty,out proA);
            bool resultB = false;

            resultB = DataB.TryGetProperty<float>(DataBProperty, out proB);

            if (resultA && resultB)
            {
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            // Equality allows a difference below 1e-4. For example, 1.00005 and
                            // 1.0 count as equal, but 1.001 and 1.0 do not.
                            if (Math.Abs(proA - proB) < (1e-4))
                            {
                                return true;
                            }
                        }
                        break;
                    // GREATE and LESS are strict and use no tolerance, so 1.00005 is greater than
                    // 1.0 even though EQUAL also holds.
                    case CompareType.GREATE:
                        {
                            if (proA > proB)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.LESS:
                        {
                            if (proA < proB)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            // Only a difference larger than 1e-4 counts as unequal.
                            if (Math.Abs(proA - proB) > (1e-4))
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
            float proA = 0;
            float proB = 0;

            bool resultA = DataA.TryGetProperty<float>(DataAProperty,out proA);
            bool resultB = false;
            // The fixed value's declared type must be exactly float. An int value, such as 5
            // rather than 5f, leaves the condition false.
            if (ConditionValue.ValueType == typeof(float))
            {
                resultB = true;
                proB = (float)ConditionValue.Value;
            }
            if (resultA && resultB)
            {
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            if (Math.Abs(proA - proB) < (1e-4))
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.GREATE:
                        {
                            if (proA > proB)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.LESS:
                        {
                            if (proA < proB)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            if (Math.Abs(proA - proB) > (1e-4))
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
            // Replaces DataB with the trait found in memory each time the condition is evaluated.
            if (!GetMemoryTraitData(ref DataB, ListTraitName, TraitLayerString.TraitName))
            {
                return false;
            }

            // A found domain without the named trait yields a null DataB, which is treated as
            // false.
            if (DataB == null)
            {
                return false;
            }

            DataBProperty = TraitLayerString.PropertyName;
            return CompareTraits();
        }

        private bool CompareMemoryWithValue()
        {
            // Same flow with the remembered trait placed in DataA and compared against the fixed
            // value.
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
