/*
 * Owns one blueprint at runtime: its node list, a GameObject kept across scene loads, a
 * serializer, a per-manager cache of shared IPermanentCom components, and the assembly info
 * gathered while nodes are built. Nodes are created through a BPFactory fed with the pool's
 * template dictionary and are given DeleteBPNode as their destroy callback. A small state machine
 * gates Play, Pause and Stop. Play orders entry nodes by the configured event order before
 * starting them, and Stop tears every node down through Clear. When a scene finishes loading,
 * Deserialization runs, and it reloads the nodes only for the default manager.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System;
using SceneMgr;

namespace ResBluePrint
{
    public class BPManager
    {
        /// <summary>
        /// BPManager实例化对象
        /// 自身代理
        /// </summary>
        public GameObject InstanceGO;

        public IBlueAgent BlueAgent
        {
            get; set;
        }

        /// <summary>
        /// 获取蓝图节点编辑界面挂载的节点管理
        /// </summary>
        public INodeManager NodeMng
        {
            get; set;
        }

        public BPSerializer Serializer;
        /// <summary>
        /// 资源名字
        /// </summary>
        private string name;
        private bool isDefault;
        /// <summary>
        /// Setting Name also renames the serializer target and InstanceGO, so both must already
        /// exist; the parameterless constructor leaves them null.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                Serializer.BPMngName = Name;
                InstanceGO.name = name;
            }
        }
        /// <summary>
        /// 目前蓝图所含有的所有的节点
        /// </summary>
        public List<CBaseBluePrintNode> BPNodes = new List<CBaseBluePrintNode>();

        /// <summary>
        /// 垃圾回收
        /// </summary>
        public List<GameObject> GarbageCollection = new List<GameObject>();

        /// <summary>
        /// 蓝图引擎状态
        /// </summary>
        private enum BPState
        {
            BP_Play,
            BP_Pause,
            BP_Stop,
        }
        private BPState state = BPState.BP_Stop;

        /// <summary>
        /// 构造已存在的ResBlueManager,从文件加载创建
        /// </summary>
        /// <param name="guid"></param>
        public BPManager(string guid,bool isDefault = false)
        {
            // Order matters: InstanceGO and Serializer are created before Name is set, and Init
            // also needs the serializer.
            this.isDefault = isDefault;
            InstanceGO = new GameObject(guid);
            Serializer = new BPSerializer(this);

            Name = guid;

            // The manager's GameObject survives scene changes and is removed only by Destroy.
            GameObject.DontDestroyOnLoad(InstanceGO);
            Init();
        }

        public BPManager() { }

        /// <summary>
        /// 存储单例类的列表
        /// </summary>
        public Dictionary<Type, IPermanentCom> SingleInstanceList = new Dictionary<Type, IPermanentCom>();
        

        public CBaseBluePrintNode CreateBPNode(BluePrintType type, string methodID = null, DataNode dataNode = null)
        {
            // The factory receives a null node id and this manager, so the manager-dependent
            // builders see this node list and this singleton cache.
            CBaseBluePrintNode node = new BPFactory() { TemplateDic = BluePrintManagerPool.Instance.TemplateDic }.CreateBPNode(null, methodID, type, dataNode,this);
            if(node == null)
            {
                return null;
            }
            // The node joins BPNodes before its destroy callback is attached; a node that later
            // invokes that callback is removed from BPNodes through DeleteBPNode.
            BPNodes.Add(node);
            /*Add Delegate To Node*/
            try
            {
                node.DestroyDelegate = DeleteBPNode;
            }
            catch (Exception)
            {
                Debug.LogError("无法创建节点，节点信息有误");
            }
 
            return node;
        }
        /// <summary>
        /// 程序集的信息，记录了本资源内引用了文件中的所有代码
        /// </summary>
        public Dictionary<string, string> AssembleInfo = new Dictionary<string, string>();

        public void AddMethodAssembleInfo(string key,string value)
        {
            // The first value recorded for a method id is kept, and later ones are ignored.
            if (!AssembleInfo.ContainsKey(key))
                AssembleInfo.Add(key, value); 
        }

        public void DeleteBPNode(string nodeID)
        {
            CBaseBluePrintNode delNode = null;
            foreach (CBaseBluePrintNode node in BPNodes)
            {
                if (nodeID == node.NodeId)
                {
                    delNode = node;
                    break;
                }
            }
            // Removes only the first node with that id; when none matches, Remove(null) changes
            // nothing.
            BPNodes.Remove(delNode);
        }

        public CBaseBluePrintNode GetBPNode(string nodeID)
        {
            foreach (CBaseBluePrintNode node in BPNodes)
            {
                if(nodeID == node.NodeId)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 清空资源(包含旧的节点资源和场景上绑定的组件资源)
        /// </summary>
        public void Clear()
        {
            // Destroy can call back into DeleteBPNode and remove entries from BPNodes, so the
            // nodes are walked on a copy to avoid modifying the list being enumerated.
            List<CBaseBluePrintNode> nodeslist = new List<CBaseBluePrintNode>();
            foreach (CBaseBluePrintNode node in this.BPNodes) {
                nodeslist.Add(node);
            }
            foreach (CBaseBluePrintNode node in nodeslist) {
                node.Destroy();
            }
            this.BPNodes.Clear();
            SingleInstanceList.Clear();

            foreach (GameObject gameobject in GarbageCollection)
            {
                // Unity's null comparison also skips objects that were already destroyed
                // elsewhere.
                if (gameobject != null)
                    UnityEngine.Object.Destroy(gameobject);
            }
            GarbageCollection.Clear();
        }

        public void Init()
        {
            Serializer.TemplateDic = BluePrintManagerPool.Instance.TemplateDic;
            state = BPState.BP_Stop;
            Register3DPEvent();

        }

        /// <summary>
        /// 序列化蓝图来存储数据
        /// </summary>
        /// <param name="filename"></param>
        public void Serialization(string filename = null)
        {
            // Only the default manager persists its nodes; the filename argument is not used and
            // the storage keys are fixed.
            if (!isDefault)
            {
                return;
            }
            Serializer.BPnodes = this.BPNodes;
            Serializer.SaveTo3DP("BluePrint","BluePrint_Server");
        }
        public void Deserialization(string filename = null)
        {
            if (!isDefault)
            {
                return;
            }
            Clear();
            this.Serializer.LoadFrom3DP("BluePrint","BluePrint_Server");
            // BPNodes becomes the serializer's own list object, so later changes through either
            // reference are seen by both.
            this.BPNodes = this.Serializer.BPnodes;
        }
        public void DeserializationByJson(string json)
        {
            Clear();
            this.Serializer.DeserializeNodeListJson(json);

            this.BPNodes = this.Serializer.BPnodes;
        }

        public void Play()
        {
            //将单例列表清空，重新Play的时候将会使判断是否进行类的实例化的过程重新执行一遍
            SingleInstanceList.Clear();
            /*将节点重新排序*/
            NodeListSort();

            // Clearing the cache and sorting happen before this check, so calling Play while
            // already playing still empties the cache and reorders the nodes but does not replay
            // them.
            if (state == BPState.BP_Play)
                return;
            this.state = BPState.BP_Play;
            foreach (CBaseBluePrintNode node in BPNodes)
            {
                node.Play();
            }
        }
        public bool GetState()
        {
            // Returns true only while playing; paused and stopped both return false.
            if (state == BPState.BP_Play)
                return true;
            return false;
        }

        public void Stop()
        {
            if (state == BPState.BP_Stop)
                return;
            // The null-conditional count makes the comparison false when BPNodes is null, so the
            // loop is skipped.
            for (int index = 0; index < this.BPNodes?.Count; index++)
            {
                BPNodes[index].Stop();                
            }
            this.state = BPState.BP_Stop;
            // Stopping destroys every node and empties BPNodes, so a later Play has nothing to run
            // until nodes are created or loaded again.
            Clear();
        }

        public void Pause()
        {
            // Pause is accepted only from Play, whereas Stop accepts both Play and Pause.
            if (this.state != BPState.BP_Play)
                return;
            foreach (CBaseBluePrintNode node in BPNodes)
            {
                node.Pause();
            }
             this.state = BPState.BP_Pause;
        }

        public void Resume() { }

        public void Destroy()
        {
            Clear();
            UnityEngine.Object.Destroy(InstanceGO);
            SceneManager.Instance.SceneCreatedEvent -= OnSceneCreatedEvent;
            if (SceneManager.Instance.DefaultScene != null)
            {
                SceneManager.Instance.DefaultScene.LoadSceneFinishedEvent -= OnLoadSceneFinishedEvent;
            }
        }

        public IPermanentCom GetIPermanentComNode(Type type)
        {
            if (SingleInstanceList.ContainsKey(type))
            {
                return SingleInstanceList[type];
            }
            return null;
        }

        /// <summary>
        /// 将BPNodes中的存储的节点进行排序,将需要排序的几个事
        /// </summary>
        private void NodeListSort()
        {
            // Entry nodes whose method name matches a configured event name move to the front,
            // grouped by ascending SortedList key; all other nodes follow in their previous
            // relative order. Example: config {1: OnStart, 2: OnUpdate} with nodes [A action, B
            // entry OnUpdate, C entry OnStart] gives [C, B, A].
            List<CBaseBluePrintNode> orderList = new List<CBaseBluePrintNode>();
            List<CBaseBluePrintNode> disorderList = new List<CBaseBluePrintNode>(); 
            SortedList sendOrder = OrderConfigManager.Instance.OrderConfig;//获取设置的事件发出的顺序;
            int listCount = BPNodes.Count;
            foreach (int index in sendOrder.Keys) { 
                for (int i = 0; i < listCount; i++)
                { 
                    if (BPNodes[i] is CEntryNode && !(BPNodes[i] is CResExtendEntryNode))
                    { 
                        CEntryNode node = BPNodes[i] as CEntryNode;
                        if ((string)sendOrder[index] == node.Method.Name)
                        {
                            orderList.Add(BPNodes[i]);
                        } 
                    }
                    if (BPNodes[i] is CResExtendEntryNode) { 
                        CResExtendEntryNode node = BPNodes[i] as CResExtendEntryNode; 
                        if ((string)sendOrder[index] == node.Method.Name) { 
                            orderList.Add(BPNodes[i]);
                        }
                    }
                } 
            }

            for (int i = 0; i < listCount; i++)
            {
                if (!orderList.Contains(BPNodes[i]))
                {
                    disorderList.Add(BPNodes[i]);
                }
            }

            this.BPNodes = disorderList;
            this.BPNodes.InsertRange(0, orderList);
        }

        private void Register3DPEvent()
        {
            // While there is no default scene yet, the manager waits for scene creation and
            // subscribes there. Removing the handler before adding it keeps repeated Init calls
            // from stacking handlers.
            if (SceneManager.Instance.DefaultScene == null)
            {
                SceneManager.Instance.SceneCreatedEvent -= OnSceneCreatedEvent;
                SceneManager.Instance.SceneCreatedEvent += OnSceneCreatedEvent;
            }
            else
            {
                SceneManager.Instance.DefaultScene.LoadSceneFinishedEvent -= OnLoadSceneFinishedEvent;
                SceneManager.Instance.DefaultScene.LoadSceneFinishedEvent += OnLoadSceneFinishedEvent;
            }
        }

        private void OnSceneCreatedEvent(string guid) {
            Scene scene = SceneManager.Instance.GetScene(guid);
            if (scene == null) {
                return;
            }
            // Subscribes to whichever scene was created, without removing a handler first.
            scene.LoadSceneFinishedEvent += OnLoadSceneFinishedEvent;
        }

        private void OnLoadSceneFinishedEvent(Scene scene,bool isSuccess)
        {
            // The success flag is ignored, and Deserialization does nothing unless this is the
            // default manager.
            this.Deserialization();
        }
    }
}
