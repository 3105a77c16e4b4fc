/*
 * Nodes that find GameObjects by guid, by exact name, or by instance ID. Bad input (an empty
 * string or id 0) logs and returns null or an empty list, not an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ResBluePrint
{
    /// <summary>
    /// 获取物体类
    /// </summary>
    internal class BPGetGameObject : IBluePrintCom
    {
        public string bpMngGuid { get; set; }

        [BluePrintAttribute("GetGameObjectByGuid", "getgameobjectbyguid", CodeComments = "通过guid得到游戏物体")]
        public GameObject GetGameObjectByGuid(string guid)
        {
            GameObject obj = null;
            if (string.IsNullOrEmpty(guid))
            {
                Debug.Log("[GetGameObjectByGuid] guid is null");
                return obj;
            }

            obj = BPUtils.FindGoByGuid(guid);
            return obj;
        }

        [BluePrintAttribute("GetGameObjectByName", "getgameobjectbyname", CodeComments = "通过名字得到游戏物体数组")]
        public ArrayList GetGameObjectByName(string name)
        {
            List<GameObject> objs = new List<GameObject>();
            if (string.IsNullOrEmpty(name))
            {
                Debug.Log("[GetGameObjectByName] name is null");
                return new ArrayList();
            }

            // Resources.FindObjectsOfTypeAll also returns inactive objects and loaded assets such
            // as prefabs, not only scene objects. The match is exact and case-sensitive.
            GameObject[] tempObjs = (GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject));
            for (int i = 0; i < tempObjs.Length; i++)
            {
                if (tempObjs[i].name.Equals(name))
                {
                    objs.Add(tempObjs[i]);
                }
            }


            // Returns an empty ArrayList, not null, when nothing matches.
            ArrayList list = new ArrayList();
            list.AddRange(objs);
            return list;
        }

        [BluePrintAttribute("GetGameObjectByInstanceID", "getgameobjectbyinstanceid", CodeComments = "通过InstanceID得到游戏物体")]
        public GameObject GetGameObjectByInstanceID(int id = 0)
        {
            GameObject obj = null;
            // 0 is read as "no id"; GetGameObjectInstanceID returns 0 for a null target.
            if (id == 0)
            {
                Debug.Log("[GetGameObjectByInstanceID] id is 0");
                return obj;
            }

            // FindObjectsOfType<GameObject>() sees only active objects in loaded scenes, so an
            // inactive object is never found by ID. The loop runs over every object; if more than
            // one matched, the last would be kept.
            GameObject[] objs = GameObject.FindObjectsOfType<GameObject>();
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].GetInstanceID().Equals(id))
                {
                    obj = objs[i];
                }
            }

            return obj;
        }
    }
}
