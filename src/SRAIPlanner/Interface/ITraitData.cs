using System;
using System.Collections.Generic;

namespace SRAIPlanner
{
    /// <summary>
    /// 性状数据接口
    /// </summary>
    public interface ITraitData
    {
        /// <summary>
        /// 性状名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns></returns>
        bool AddProperty(string propertyName, object defaultValue);

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns></returns>
        bool AddProperty<T>(string propertyName, T defaultValue);

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        void DeleteProperty(string propertyName);

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        object GetProperty(string propertyName);

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        T GetProperty<T>(string propertyName);

        /// <summary>
        /// 尝试获取属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <param name="value">属性值</param>
        /// <returns></returns>
        bool TryGetProperty<T>(string propertyName, out T value);

        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <param name="value">属性值</param>
        void SetProperty(string propertyName, object value);

        /// <summary>
        /// 获取所有属性名称
        /// </summary>
        /// <returns></returns>
        List<string> GetAllPropertyName();

        /// <summary>
        /// 获取属性类型
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        Type GetPropertyType(string propertyName);

        /// <summary>
        /// 属性是否存在
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        bool IsPropertyExist(string propertyName);
    }
}
