/*
 * Manages the blueprint managers attached to one object. Saved entries in
 * data.bpInfo.bpManagerRefenceId pair an id with JSON Content, BpManagerPools maps each id to a
 * live BPManager, and bpManager points at the one most recently created or played. Init links the
 * property back to this component, ensures a shared BPCoroutineManager and builds a manager for
 * every saved entry. Play loads an entry's Content into its pooled manager and starts it, and
 * SerializerBPManager copies live node data back into Content before saving. Removal, renaming and
 * Destroy keep the list and the pool in step.
 */
using System.Collections.Generic;
using LitJson;
namespace PelmeLix {
    using ResBluePrint;
    using UnityEngine;
    [Autofac.Register]
    class ResBluePrintComponent : SRComponentBase, IResBluePrintComponent,ISRServiceResComponent
    {

        /// <summary>
        /// The current manager: GetBPManager returns it and DeserializerBPManager loads into it. It
        /// is overwritten by each create and by Play.
        /// </summary>
        private BPManager bpManager;
        /// <summary>
        /// Live managers keyed by entry id. An id can be in the saved list without a pooled
        /// manager, and then Play and Stop do nothing for it.
        /// </summary>
        private Dictionary<string, BPManager> BpManagerPools = new Dictionary<string, BPManager>();
        private BPCoroutineManager _bpCoroutineManager;

        public ResBluePrintComponentProperty data => Propertys as ResBluePrintComponentProperty;
        #region 生命周期
        public override void Init()
        {


            // Must run before the property is serialized, because
            // ResBluePrintComponentProperty.Serialize calls back through com.
            data.com = this;

            if (_bpCoroutineManager == null)
            {
                // One BPCoroutineManager is shared on the BluePrintManagerPool singleton's
                // GameObject. It is found there, or added once.
                _bpCoroutineManager = BluePrintManagerPool.Instance.gameObject.GetComponent<BPCoroutineManager>();
                if (_bpCoroutineManager == null)
                {
                    _bpCoroutineManager = BluePrintManagerPool.Instance.gameObject.AddComponent<BPCoroutineManager>();
                }
            }

            if (data.bpInfo.bpManagerRefenceId.Count > 0)
            {
                LoadBpManager();
            }

        }

        public void LoadBpManager() {
            // Each saved entry is recreated with its stored Content, so after the loop bpManager
            // is the last entry's manager.
            foreach (BluePrintData bpData in data.bpInfo.bpManagerRefenceId)
            {
                bpManager = CreateBpManager(bpData.id, bpData.Content);
            }
        }

        public BPManager CreateBpManager(string guid) {
            if (string.IsNullOrEmpty(guid))
            {
                return null;
            }

            // Registers the id only once. An existing entry keeps its Content.
            if (data.bpInfo.bpManagerRefenceId.Find((x) => { return x.id == guid; }) == null)
            {
                BluePrintData bpData = new BluePrintData(guid);

                data.bpInfo.bpManagerRefenceId.Add(bpData);
            }

            bpManager = Create(guid);

            return bpManager;
        }

        /// <summary>
        /// 创建蓝图管理
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="jsonContent"></param>
        /// <returns></returns>
        public BPManager CreateBpManager(string guid,string jsonContent)
        {

            if (string.IsNullOrEmpty(guid))
            {
                return null;
            }

            if (data.bpInfo.bpManagerRefenceId.Find((x) => { return x.id == guid; }) == null)
            {
                BluePrintData bpData = new BluePrintData(guid);

                data.bpInfo.bpManagerRefenceId.Add(bpData);
            }
            
            bpManager = Create(guid);

            // Loads jsonContent into the manager that Create just returned and assigned to
            // bpManager.
            this.DeserializerBPManager(jsonContent);

            return bpManager;
        }

       


        /// <summary>
        /// 用户需要加载自带蓝图时
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private BPManager Create(string name)
        {

            // Get-or-create: a second request for the same name returns the pooled instance rather
            // than a new one.
            if (BpManagerPools.ContainsKey(name))
            {
                return BpManagerPools[name];
            }

            bpManager = new BPManager(name, false);

            BpManagerPools.Add(name, bpManager);

            return bpManager;
        }

      

        /// <summary>
        /// 删除对应蓝图管理
        /// </summary>
        /// <param name="guid"></param>
        public void RemoveBpManager(string guid)
        {
            BluePrintData curBPData = data.bpInfo.bpManagerRefenceId.Find((x) => { return x.id == guid; });
            if (curBPData != null)
            {
                // Stops and destroys the pooled manager, then drops both the list entry and the
                // pool slot. An id missing from the saved list does nothing, even if it is pooled.
                Stop(guid);
                if (BpManagerPools.ContainsKey(guid))
                {
                    BpManagerPools[guid].Destroy();
                }
                data.bpInfo.bpManagerRefenceId.Remove(curBPData);

                BpManagerPools.Remove(guid);
            }
           

        }

        /// <summary>
        /// 蓝图管理器反序列化
        /// </summary>
        /// <param name="jsonContent"></param>
        public void DeserializerBPManager(string jsonContent) {
            if (bpManager != null)
            {
                bpManager.DeserializationByJson(jsonContent);
            }
            else
            {
                DebugUtil.Log("BpManager is null ", "red");
            }
        }

        /// <summary>
        /// 获取蓝图管理
        /// 当前使用
        /// </summary>
        /// <returns></returns>
        public BPManager GetBPManager()
        {
            return bpManager;
        }
        /// <summary>
        /// 蓝图管理器序列化
        /// </summary>
        public void SerializerBPManager() {
            // Refreshes only entries that have a pooled manager with NodeMng set, and the rest
            // keep the Content they already had. The first element of GetNodeListJson becomes the
            // entry's Content.
            for (int i = 0;i < data.bpInfo.bpManagerRefenceId.Count;i++)
            {
                if (BpManagerPools.ContainsKey(data.bpInfo.bpManagerRefenceId[i].id))
                {
                    var item = BpManagerPools[data.bpInfo.bpManagerRefenceId[i].id];

                    if (item.NodeMng != null)
                    {
                        item.Serializer.BPnodes = item.BPNodes;

                        data.bpInfo.bpManagerRefenceId[i].Content = item.Serializer.GetNodeListJson()[0];
                    }
                }
            }
        }

        public void RemoveBpManager() {
            // Clears only the current reference. The pooled managers and saved entries stay.
            bpManager = null;
        }


        public void Play(string id) {

            // Needs both a saved entry and a pooled manager. A saved id without a manager returns
            // silently, and an unsaved id logs an error.
            BluePrintData curBPData = data.bpInfo.bpManagerRefenceId.Find((x) => { return x.id == id; });

            if (curBPData != null)
            {
                if (BpManagerPools.ContainsKey(id))
                {
                    bpManager = BpManagerPools[id];
                }
                else
                {
                    return;
                }
                

                // Returns without reloading or restarting when GetState reports true.
                if (bpManager.GetState())
                {
                    return;
                }
                // The stored Content is loaded on every Play, and then the owning agent is
                // attached. The cast requires this.Agent to implement IBlueAgent, or it throws
                // InvalidCastException.
                bpManager.DeserializationByJson(curBPData.Content);

                bpManager.BlueAgent = (IBlueAgent)this.Agent;

                bpManager.Play();

            }
            else
            {
                DebugUtil.LogError("获取不到对应的蓝图");
            }
        }

        public void Stop(string id) {
            // A saved id with no pooled manager is ignored without a message.
            if (data.bpInfo.bpManagerRefenceId.Exists((x) => { return x.id == id; }))
            {
                if (BpManagerPools.ContainsKey(id))
                {
                    BpManagerPools[id]?.Stop();
                }
               
            }
            else
            {
                DebugUtil.LogError("获取不到对应的蓝图");
            }
        }

        public void ChangeBPManagerName(string oldName,string newName)
        {

            BluePrintData curBPData = data.bpInfo.bpManagerRefenceId.Find((x) => { return x.id == oldName; });

            // Renaming is refused when the old id is unknown or the new id is already saved.
            // Otherwise the pool key, the manager's Name and the saved id all change together.
            if (curBPData == null || data.bpInfo.bpManagerRefenceId.Exists((x) => { return x.id == newName; }))
            {
                return;
            }

            if (BpManagerPools.ContainsKey(oldName))
            {
                var item = BpManagerPools[oldName];
                this.BpManagerPools.Add(newName, item);
                this.BpManagerPools.Remove(oldName);

                item.Name = newName;

            }

            curBPData.id = newName;
        }

        public override void Destroy()
        {
            base.Destroy();

            // Runs after the base Destroy. Each saved id is stopped and its pooled manager
            // destroyed, but the list and the pool themselves are not emptied.
            StopAll();
        }

        private void StopAll()
        {
            foreach (BluePrintData bpData in data.bpInfo.bpManagerRefenceId)
            {
                Stop(bpData.id);

                if (BpManagerPools.ContainsKey(bpData.id))
                {
                    var item = BpManagerPools[bpData.id];

                    item?.Destroy();
                }

            }


    }
    #endregion
        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
