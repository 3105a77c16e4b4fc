/*
 * Compares string properties for equality or inequality, either two trait properties or one
 * property against a fixed string. It is registered under the string key. The memory modes first
 * resolve a remembered trait and then delegate to these comparisons.
 */
using System;
using UnityEngine;

namespace SRAIPlanner
{
    [Autofac.RegisterAttribute(As = typeof(IActionCondition), Key = typeof(string))]
    internal class StringCondition: ActionCondition
    {
        /// <summary>
        /// A ConditionType of 3 or any unknown code goes to memory against value.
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
            string proA = "";
            string proB = "";

            // A stored null string is read as null and still counts as found, so two null
            // properties compare equal.
            bool resultA = DataA.TryGetProperty<string>(DataAProperty,out proA);
            bool resultB = false;

            resultB = DataB.TryGetProperty<string>(DataBProperty, out proB);

            if (resultA && resultB)
            {
                // Only EQUAL and NOEQUAL are handled; ordering comparisons give false.
                switch (CmpType)
                {
                    case CompareType.EQUAL:
                        {
                            // The == operator on strings compares content ordinally and
                            // case-sensitively, so "Idle" and "idle" differ.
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
                }
            }

            return false;
        }

        private bool CompareTraitWithValue()
        {
            string proA = "";
            string proB = "";

            bool resultA = DataA.TryGetProperty<string>(DataAProperty,out proA);
            bool resultB = false;
            // The fixed value's declared type must be string, otherwise the condition is false.
            if (ConditionValue.ValueType == typeof(string))
            {
                resultB = true;
                proB = (string)ConditionValue.Value;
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
                }
            }

            return false;
        }
        private bool CompareTraitWithMemory()
        {
            // Loads the remembered trait into DataB on every call, replacing whatever was stored
            // before.
            if (!GetMemoryTraitData(ref DataB, ListTraitName, TraitLayerString.TraitName))
            {
                return false;
            }

            // The trait can be missing from a found domain, which leaves DataB null.
            if (DataB == null)
            {
                return false;
            }

            DataBProperty = TraitLayerString.PropertyName;
            return CompareTraits();
        }

        private bool CompareMemoryWithValue()
        {
            // The remembered trait becomes DataA, and its property is compared with the fixed
            // string.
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
