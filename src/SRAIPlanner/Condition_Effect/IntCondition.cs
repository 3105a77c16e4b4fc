/*
 * Compares int properties, either two trait properties or one property against a fixed int,
 * exactly for equality or strictly for order. It is registered under the int key. The two memory
 * modes look up a remembered trait into DataA or DataB before delegating to the plain comparisons.
 */
using System;
using UnityEngine;

namespace SRAIPlanner
{
    [Autofac.RegisterAttribute(As = typeof(IActionCondition), Key = typeof(int))]
    internal class IntCondition: ActionCondition
    {
        /// <summary>
        /// A ConditionType outside 0 to 2 is handled as memory against value.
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
            int proA = 0;
            int proB = 0;

            // Only properties stored exactly as int (or a type int derives from) are read. A float
            // or long property fails here and makes the result false.
            bool resultA = DataA.TryGetProperty<int>(DataAProperty,out proA);
            bool resultB = false;

            resultB = DataB.TryGetProperty<int>(DataBProperty, out proB);

            if (resultA && resultB)
            {
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            // Comparisons are exact with no tolerance: 3 EQUAL 3 holds, and 3
                            // GREATE 3 does not.
                            if (proA == proB)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            if (proA != proB)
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
                }
            }

            return false;
        }

        private bool CompareTraitWithValue()
        {
            int proA = 0;
            int proB = 0;

            bool resultA = DataA.TryGetProperty<int>(DataAProperty,out proA);
            bool resultB = false;
            // The fixed value's declared type must be exactly int. A long or float value, even 3L
            // or 3f, makes the condition false.
            if (ConditionValue.ValueType == typeof(int))
            {
                resultB = true;
                // Unboxing requires Value to hold a boxed int.
                proB = (int)ConditionValue.Value;
            }
            if (resultA && resultB)
            {
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            if (proA == proB)
                            {
                                return true;
                            }
                        }
                        break;
                    case CompareType.NOEQUAL:
                        {
                            if (proA != proB)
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
                }
            }

            return false;
        }

        private bool CompareTraitWithMemory()
        {
            // DataB is replaced by the remembered trait on every evaluation, so an earlier result
            // never carries over.
            if (!GetMemoryTraitData(ref DataB, ListTraitName, TraitLayerString.TraitName))
            {
                return false;
            }

            // The lookup succeeds for an existing domain even when the trait is missing, so null
            // is checked here.
            if (DataB == null)
            {
                return false;
            }

            // The remembered trait's property name replaces DataBProperty before comparing.
            DataBProperty = TraitLayerString.PropertyName;
            return CompareTraits();
        }

        private bool CompareMemoryWithValue()
        {
            // The remembered trait is written into DataA and then compared against the fixed int.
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
