/*
 * Holds a trait's named, typed properties in two dictionaries keyed by property name: one holds
 * the value with its declared type, the other holds the type alone for type checks. AddProperty
 * records the type once, SetProperty accepts only values of that type, and TryGetProperty succeeds
 * when the requested type equals the stored type or is a base of it. AddProperty and
 * DeleteProperty change both dictionaries together so their names stay the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using SRAIPlanner;

namespace SRAIPlanner
{
    internal class TraitData : ITraitData
    {
        /// <summary>
        /// 特征名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        public bool AddProperty<T>(string propertyName, T defaultValue)
        {
            if (_dicProperty.ContainsKey(propertyName))
            {
                DebugUtil.LogWarning("属性已存在");
                return false;
            }

            // The declared type comes from T, not from the value. AddProperty<object>(name, 5)
            // stores type object, so any later non-null value fits.
            var type = typeof(T);

            _dicProperty[propertyName] = new Property()
        {
                PropertyType = type,
                Value = defaultValue
            };

            _dicPropertyTypes.Add(propertyName, type);

            return true;
        }

        public bool AddProperty(string propertyName, object defaultValue)
        {
            if (_dicProperty.ContainsKey(propertyName))
            {
                DebugUtil.LogWarning("属性已存在");
                return false;
            }

            _dicProperty[propertyName] = new Property()
            {
                PropertyType = defaultValue == null ?typeof(object):defaultValue.GetType(),
                Value = defaultValue
            };

            _dicPropertyTypes.Add(propertyName, _dicProperty[propertyName].PropertyType);

            return true;
        }

        public void DeleteProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                DebugUtil.LogWarning("要删除属性的名字不能为null或者空字符串");
                return;
            }

            if (_dicProperty.ContainsKey(propertyName))
            {
                _dicProperty.Remove(propertyName);
                _dicPropertyTypes.Remove(propertyName);
            }
        }

        /// <summary>
        /// Returns null for an unknown name rather than throwing.
        /// </summary>
        public object GetProperty(string propertyName)
        {

            object obj = null;

            Type proType;

            if (_dicPropertyTypes.TryGetValue(propertyName, out proType))
            {

                if (proType == null)
                {
                    return null;
                }

                Property pro;
                if (_dicProperty.TryGetValue(propertyName, out pro))
                {
                    obj = pro.Value;
                }

            }

            return obj;
        }

        public T GetProperty<T>(string propertyName)
        {
            // The cast unboxes value types exactly. Reading an int property as float throws
            // InvalidCastException, and reading a null value as a value type throws
            // NullReferenceException.
            return (T) GetProperty(propertyName);
        }

        public bool TryGetProperty<T>(string propertyName, out T value)
        {
            Type propertyType;
            if(_dicPropertyTypes.TryGetValue(propertyName,out propertyType))
            {
                // Example: a property stored as int succeeds for T = int or T = object but fails
                // for T = float, with no numeric conversion.
                if ((typeof(T) == propertyType)
                   || typeof(T).IsAssignableFrom(propertyType))
                {
                    value = GetProperty<T>(propertyName);
                    return true;
                }
            }
            // On failure, value is default(T): 0, null or Vector3.zero depending on T.
            value = default(T);
            return false;
        }

        public void SetProperty(string propertyName, object value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                DebugUtil.LogWarning("要设置的属性的名字不能为null或者空字符串");
                return;
            }

            if (!_dicProperty.ContainsKey(propertyName))
            {
                DebugUtil.Log(string.Format("要设置的属性{0}不存在", propertyName));
                return;
            }

            var proType = _dicPropertyTypes[propertyName];

            // Null values are ignored without a log, so a property can't be cleared to null
            // through this method.
            if (value == null)
            {
                return;
            }

            // A value of another type is dropped silently. A boxed int written to a float property
            // leaves the old value in place.
            if (!proType.IsInstanceOfType(value))
            {
                return;
            }

            _dicProperty[propertyName].Value = value;
        }

        public List<string> GetAllPropertyName()
        {
            // Returns a new list, so changing it doesn't affect the trait.
            return _dicProperty.Keys.ToList();
        }

        public Type GetPropertyType(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                DebugUtil.LogWarning("要获取类型的属性的名字不能为null或者空字符串");
                return null;
            }

            if (!_dicProperty.ContainsKey(propertyName))
            {
                DebugUtil.LogWarning(string.Format("要获取类型的属性{0}不存在", propertyName));
                return null;
            }

            return _dicProperty[propertyName].PropertyType;
        }

        public bool IsPropertyExist(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                DebugUtil.LogWarning("要设置的属性的名字不能为null或者空字符串");
                return false;
            }

            // A missing name logs a warning as well as returning false.
            if (!_dicProperty.ContainsKey(propertyName))
            {
                DebugUtil.LogWarning(string.Format("要设置的属性{0}不存在", propertyName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 属性Dic
        /// </summary>
        private Dictionary<string, Property> _dicProperty =new Dictionary<string, Property>();

        /// <summary>
        /// 属性类型Dic
        /// </summary>
        private Dictionary<string,Type> _dicPropertyTypes = new Dictionary<string, Type>(); 
    }
}
