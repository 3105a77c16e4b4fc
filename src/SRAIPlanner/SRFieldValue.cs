/*
 * Unity-serializable holder for one named value with one slot for each supported kind; GetValue
 * picks the slot from the requested type.
 */
using UnityEngine;

namespace SRAIPlanner
{
    [System.Serializable]
    public class SRFieldValue
    {
        /// <summary>
        /// SerializeField lets Unity save these private fields while the properties expose them.
        /// </summary>
        [SerializeField]
        private string
            m_Name;

        [SerializeField]
        private bool
            m_BoolValue;

        [SerializeField]
        private float
            m_FloatValue;

        [SerializeField]
        private long
            m_IntValue;

        [SerializeField]
        private string
            m_StringValue;

        [SerializeField]
        private UnityEngine.Object
            m_ObjectValue;

        public string Name { get => m_Name; set => m_Name = value; }

        public bool BoolValue { get => m_BoolValue; set => m_BoolValue = value; }

        public float FloatValue { get => m_FloatValue; set => m_FloatValue = value; }

        public long IntValue { get => m_IntValue; set => m_IntValue = value; }

        public string StringValue { get => m_StringValue; set => m_StringValue = value; }

        public UnityEngine.Object ObjectValue { get => m_ObjectValue; set => m_ObjectValue = value; }

        /// <summary>
        /// Matches the exact types bool, float, long and string; enums return IntValue as a boxed
        /// long, not as the enum, and any other type, int or double included, falls through to
        /// ObjectValue. A null fieldType gets past the equality checks and throws at IsEnum.
        /// </summary>
        public object GetValue(System.Type fieldType)
        {
            if (fieldType == typeof(bool))
            {
                return BoolValue;
            }

            if (fieldType == typeof(float))
            {
                return FloatValue;
            }

            if (fieldType == typeof(long))
            {
                return IntValue;
            }

            if (fieldType == typeof(string))
            {
                return StringValue;
            }

            if (fieldType.IsEnum)
            {
                return IntValue;
            }

            return ObjectValue;
        }
    }
}
