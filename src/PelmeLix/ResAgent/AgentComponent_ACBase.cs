/*
 * Base for inspector components that a host editor attaches to scene objects. It holds the owning
 * object and a property object, exposes the property's state as a JSON string, and raises a change
 * event for the host.
 */
using System;
using LitJson;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 检视组件的宿主对象
    /// </summary>
    public class AgentComponentOwner
    {
        public GameObject agentObj;
    }

    /// <summary>
    /// 检视组件基类：宿主编辑器把它挂在场景对象上，属性以组件属性自身的Json形式读写
    /// </summary>
    public class AgentComponent_ACBase
    {
        public AgentComponentOwner Owner { get; set; } = new AgentComponentOwner();

        public SRPropertyBase Propertys { get; set; }

        /// <summary>
        /// 属性变化通知（宿主刷新检视窗口）
        /// </summary>
        public event Action<string> PropertyChanged;

        public virtual void Awake() { }

        public virtual void OnStart() { }

        public virtual void Init() { }

        public virtual void OnDestroy() { }

        public string GetProperty(string name)
        {
            // Builds the result by letting the property object write itself into a fresh JsonData.
            JsonData json = new JsonData();
            Propertys?.Serialize(json);
            return json.ToJson();
        }

        public void SetProperty(string name, string json)
        {
            // Parses the string with LitJson and lets the property object overwrite its own
            // fields; with no property object set, nothing happens.
            Propertys?.DeSerialize(JsonMapper.ToObject(json));
        }

        public void NotifyPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(name);
        }
    }
}
