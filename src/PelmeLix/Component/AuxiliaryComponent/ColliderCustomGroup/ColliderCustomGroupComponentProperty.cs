/*
 * Holds the saved data for the collider group component: a version string, an integer flag and the
 * list of named collider groups, all written to and read from JSON. The constructor sets defaults.
 * DeSerialize ignores a null input and otherwise replaces all three values. Reset clears the
 * existing list in place instead of replacing it.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace PelmeLix
{
    public class ColliderCustomGroupComponentProperty : SRComponentProperty<IColliderCustomGroupComponent>
    {
        #region 属性列表
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version
        {
            get;
            set;
        }
        /// <summary>
        /// 初始化通信根度树
        /// </summary>
        public int BlInitTreeStruct
        {
            get;
            set;
        }
        /// <summary>
        /// 自定义碰撞体类型
        /// </summary>
        public List<ColliderCustomType> ColliderCustomTypeList
        {
            get;
            set;
        }
        #endregion

        public ColliderCustomGroupComponentProperty()
        {
            Version = "v0.2";					// 版本号
            BlInitTreeStruct = 0;				// 初始化通信根度树:默认不初始化
            // Starts as an empty list rather than null, so the component can loop over it right
            // after construction.
            ColliderCustomTypeList = new List<ColliderCustomType>();
        }
        public override void Serialize(JsonData json)
        {
            WriteValue(json, nameof(Version), this.Version);
            WriteValue(json, nameof(BlInitTreeStruct), this.BlInitTreeStruct);
            // Each group is written as an element of a JSON array through its own serialization.
            WriteClassArray<ColliderCustomType>(json, nameof(ColliderCustomTypeList), ColliderCustomTypeList);
        }

        public override void DeSerialize(JsonData json)
        {
            if (json == null)
            {
                return;
            }
            this.Version = ReadString(json, nameof(Version), "");
            this.BlInitTreeStruct = ReadInteger(json, nameof(BlInitTreeStruct), 0);
            // The list object is replaced, so a reference taken earlier through GetCustomTypeList
            // no longer reflects the loaded data.
            ColliderCustomTypeList = ReadClassArray<ColliderCustomType>(json, nameof(ColliderCustomTypeList));
        }

        public void Reset()
        {
            this.Version = "";
            this.BlInitTreeStruct = 0;
            // Clear keeps the same list instance, so references held elsewhere also see it empty.
            this.ColliderCustomTypeList.Clear();
        }
    }
}
