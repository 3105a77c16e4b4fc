/*
 * Converts between the editor's blueprint nodes and BPNodeData lists, and stores them as client
 * and server JSON in the default scene's info. When saving, Node2Data asks a serializer for each
 * node type to produce a BPNodeData, copies every node that is not client-only into the server
 * list, lets the optional modifyBPNodeDatas hook adjust the data, and then serializes both lists.
 * When loading, LoadFrom3DP finds a server platform part, reads the client key, and
 * DeserializeNodeListJson parses it as JSON or, failing that, as one of two XML layouts. Data2Node
 * then rebuilds the nodes in three passes: create, link, then copy referenced data.
 * BPAttributeCache.Instance must be given this serializer's node list and template dictionary
 * before either direction runs, because node lookups go through it.
 */
using ResBluePrint;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SceneMgr;
using UnityEngine;
using Newtonsoft.Json;

namespace ResBluePrint
{

    public class BPSerializer
    {
        public static string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+ "//BluePrintSerialization.xml";

        /// <summary>
        /// Maps blueprint attributes to node types; it is handed both to BPAttributeCache and to
        /// the BPFactory that creates nodes in Data2Node.
        /// </summary>
        Dictionary<BluePrintAttribute, Type> templateDic = new Dictionary<BluePrintAttribute, Type>();
        public Dictionary<BluePrintAttribute, Type> TemplateDic
        {
            get { return templateDic; }
            set { templateDic = value; }
        }

        /// <summary>
        /// Live nodes and their data form; the data lists are cleared and refilled on every
        /// conversion rather than replaced.
        /// </summary>
        public List<CBaseBluePrintNode> BPnodes = new List<CBaseBluePrintNode>();
        public List<BPNodeData> BPnodeDatas = new List<BPNodeData>();
        public List<BPNodeData> BPnodeDatas_Server = new List<BPNodeData>();

        /// <summary>
        /// Extra types that XmlSerializer has to know about so it can read the elements of a
        /// List&lt;object&gt; in the XML formats.
        /// </summary>
        private readonly Type[] baseTypes = new Type[]
           {
                typeof(double), typeof(int), typeof(float), typeof(Vector3),
                typeof(Vector2),typeof(Quaternion),typeof(Color),
                typeof(BPNodeData),typeof(System.Collections.ArrayList),
                typeof(object[])
           };

        private BPManager manager;
        public string BPMngName;//为了修改结点数据，方便筛选蓝图序列化管理器
        public ModifyBPNodeDatasDelegate modifyBPNodeDatas;//修改结点数据

        //服务端库
        private IPlatformPart _serverPart;
        #region Serialization

        /// <summary>
        /// 构造方法初始化
        /// </summary>
        /// <param name="bPManager"></param>
        public BPSerializer(BPManager bPManager = null)
        {
            // The manager may be null here, but GetNodeListJson with an empty BPnodes and
            // Data2Node both read from it, so it must be set before those run.
            manager = bPManager;
            BPMngName = bPManager != null ? bPManager.Name : null;
        }
        
        public void SaveTo3DP(string clientKey = "BluePrint", string serverKey = "BluePrint_Server")
        {
            // GetNodeListJson returns the client JSON first and the server JSON second.
            var list = GetNodeListJson();
            var clientJson = list[0];
            var serverJson = list[1];
            SceneManager.Instance.DefaultScene.SetInfo(clientKey,clientJson);
            SceneManager.Instance.DefaultScene.SetInfo(serverKey, serverJson);
        }

        /// <summary>
        /// 获取节点列表"客户端/服务端JSON"
        /// </summary>
        /// <returns></returns>
        public List<string> GetNodeListJson()
        {
            var jsonlist = new List<string>();
            // When no nodes have been assigned, the serializer takes the manager's list itself, so
            // BPnodes and the cache share that same list object afterwards.
            if (BPnodes.Count != 0)
            {
                BPAttributeCache.Instance.BPNodes = this.BPnodes;
            }
            else
            {
                BPAttributeCache.Instance.BPNodes = manager.BPNodes;
                BPnodes = manager.BPNodes;
            }
            BPAttributeCache.Instance.TemplateDic = TemplateDic;
            // The client pass must come first: its Node2Data call fills BPnodeDatas_Server, which
            // the server pass only reads.
            var clientJson = GetJsonFromBPNode();
            var serverJson = GetJsonFromBPNode_Server();
            jsonlist.Add(clientJson);
            jsonlist.Add(serverJson);
            return jsonlist;
        }

        #endregion

        #region DeSerialization
        /// <summary>
        /// 反序列化客户端/服务端的JSON/xml
        /// </summary>
        /// <param name="stream"></param>
        public void DeserializeNodeListJson(string stream)
        {
            // The cache is given this serializer's own BPnodes list, the same object Data2Node
            // clears and refills, so lookups by node ID during rebuilding see the new nodes.
            BPAttributeCache.Instance.BPNodes = this.BPnodes;
            BPAttributeCache.Instance.TemplateDic = TemplateDic;
            if (string.IsNullOrEmpty(stream))
            {
                Debug.LogError("get Root data is none");
                return;
            }
            // Bracketed text goes to the JSON reader, and anything else is treated as XML.
            if (JsonValidate.IsJsonStart(stream))
            {
                GetBPNodeFromJson(stream);
            }
            else
            {//兼容市场上存储的xml版本的蓝图
                Debug.Log("旧版本XML数据不兼容");
                try
                {
                    // If the first XML layout fails for any reason, the second layout is tried; an
                    // exception from that second attempt reaches the caller.
                    ReadXMLStream(stream);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Message);
                    ReadXMLStream2(stream);
                }

            }
        }

        public void LoadFrom3DP(string clientKey = "BluePrint", string serverKey = "BluePrint_Server")
        {
            // Must run before deserializing, because GetBPNodeFromJson keeps server-context nodes
            // only once a server part has been found.
            GetPlatformPart();
            // Nothing is loaded when there is no default scene or the client key is absent, and
            // the existing nodes stay as they are.
            if(SceneManager.Instance.DefaultScene == null || SceneManager.Instance.DefaultScene.Root.GetInfo(clientKey)==null)
            {
                return;
            }
            string stream = SceneManager.Instance.DefaultScene.Root.GetInfo(clientKey);
            DeserializeNodeListJson(stream);
        }
        #endregion

        private void ReadXMLStream(string xmlStream)
        {
            // Both lists are emptied before parsing, so if the XML cannot be read the serializer
            // is left with no nodes.
            this.BPnodeDatas.Clear();
            this.BPnodes.Clear();
            var xmlOverride = new XmlAttributeOverrides();
            // The root element is expected to be named ArrayOfAnyType1, with elements of any of
            // the baseTypes.
            var xmlSer = new XmlSerializer(typeof(List<object>), xmlOverride, baseTypes, new XmlRootAttribute("ArrayOfAnyType1"), "");
            var memoryStream = new MemoryStream(new UTF8Encoding().GetBytes(xmlStream));
            // DTDs are refused and no external resources are resolved while reading; an element
            // that is not a BPNodeData makes the cast below throw, which leads to the fallback
            // reader.
            var nodeDatas = xmlSer.Deserialize(XmlReader.Create(memoryStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) as List<object>;
            for (int i = 0; i < nodeDatas.Count; i++)
            {
                this.BPnodeDatas.Add((BPNodeData)nodeDatas[i]);
            }

            // Unlike the JSON path, XML data is neither filtered by context nor passed through
            // BPTypeConverter before the nodes are rebuilt.
            Data2Node();
        }

        private void ReadXMLStream2(string xmlStream)
        {
            this.BPnodeDatas.Clear();
            this.BPnodes.Clear();
            var xmlOverride = new XmlAttributeOverrides();
            // Identical to ReadXMLStream except that it expects the root element ArrayOfAnyType2.
            var xmlSer = new XmlSerializer(typeof(List<object>), xmlOverride, baseTypes, new XmlRootAttribute("ArrayOfAnyType2"), "");
            var memoryStream = new MemoryStream(new UTF8Encoding().GetBytes(xmlStream));
            var nodeDatas = xmlSer.Deserialize(XmlReader.Create(memoryStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) as List<object>;
            for (int i = 0; i < nodeDatas.Count; i++)
            {
                this.BPnodeDatas.Add((BPNodeData)nodeDatas[i]);
            }

            Data2Node();
        }

        /// <summary>
        /// 采用JSON
        /// 返回BPManager节点的JSON
        /// </summary>
        /// <returns>BPManager节点的JSON</returns>
        private string GetJsonFromBPNode()
        {
            var data = new List<object>();
            Node2Data();
            // The hook gets the manager name and may change BPnodeDatas in place before it is
            // serialized.
            if(modifyBPNodeDatas!=null) modifyBPNodeDatas(BPMngName, BPnodeDatas);//修改蓝图节点数据
            for (int i = 0; i < BPnodeDatas.Count; i++)
            {
                data.Add(BPnodeDatas[i]);
            }
            // A serialization failure yields an empty string, which is what gets stored.
            var result = BPJsonTool.ToJson(data);
            Debug.Log(result);
            return result;
        }

        /// <summary>
        /// 采用JSON
        /// 返回Server节点的JSON
        /// </summary>
        /// <returns>Server节点的JSON</returns>
        private string GetJsonFromBPNode_Server()
        {
            var data = new List<object>();
            // Uses the server list left by the most recent Node2Data; Data2Node clears that list
            // and does not fill it, so after a load it stays empty until the next save.
            for (int i = 0; i < BPnodeDatas_Server.Count; i++)
            {
                data.Add(BPnodeDatas_Server[i]);
            }
            var result = BPJsonTool.ToJson(data);
            return result;
        }

        /// <summary>
        /// 采用JSON
        /// 从JSON中获取BPManager中节点并且执行构建Data2Node()
        /// </summary>
        /// <param name="jsonData">JSON数据</param>
        private void GetBPNodeFromJson(string jsonData)
        {
            // Cleared first, so a parse failure leaves the serializer with no nodes.
            BPnodeDatas.Clear();
            this.BPnodes.Clear();
            List<BPNodeData> data = null;
            try
            {
                // Non-JSON-shaped text returns null, and malformed JSON throws; both cases end in
                // the null check below.
                data = BPJsonTool.FromJson<List<BPNodeData>>(jsonData);      
            }
            catch (System.Exception e)
            {
                Debug.LogError("Json Reader " + e.Message + ", Json Content:[[[" + jsonData + "]]]");
            }

            if (data == null)
            {
                Debug.Log("加载的缓存节点为空！！！");
                return;

            }
            for (int i = 0; i < data.Count; i++)
            {
                // Server-context nodes are dropped unless a server platform part exists. For
                // example, with _serverPart null a Server node is skipped, while a Client node is
                // kept.
                if (_serverPart !=null || data[i].context != BPContextType.Server)
                {

                    // Converts the deserialized value payloads to their runtime types before the
                    // data is used to rebuild nodes.
                    BPTypeConverter.ConvertDataValue(data[i]);//对不同类型作数值转换
                    this.BPnodeDatas.Add(data[i]);
                }            
            }
            Data2Node();
        }
        #region 主要步骤
        /// <summary>
        /// 把蓝图节点转换为BPManager缓存节点的数据
        /// </summary>
        private void Node2Data()
        {
            this.BPnodeDatas.Clear();
            this.BPnodeDatas_Server.Clear();
            for (int i = 0; i < BPnodes.Count; ++i)
            {
                CBaseBluePrintNode node = BPnodes[i];
                // Node types not listed in the switch keep this empty BPNodeData, so only their
                // context is saved.
                var _bpNodeData = new BPNodeData();
                switch (node.type)
                {
                    case BluePrintType.ResExtendEntry:
                        _bpNodeData = new ResExtendEntryNodeSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.Entry:
                        _bpNodeData = new EntryNodeSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.ResEntry:
                        _bpNodeData = new ResEntryNodeSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.Action:
                        _bpNodeData = new ActionNodeSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.AsynAction:
                        _bpNodeData = new AsynActionNodeSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.DATA:
                        _bpNodeData = new DATANodeSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.Data_Gainer:
                        _bpNodeData = new DataNodeGainerSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.Data_Setter:
                        _bpNodeData = new DataNodeSetterSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.NodeID_Gainer:
                        _bpNodeData = new NodeIDGainerSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.Data_Control:
                    case BluePrintType.Math:
                    case BluePrintType.Convert:
                        _bpNodeData = new DataControlSerializer(manager).GetData(node);
                        break;
                    case BluePrintType.Control_IF:
                    case BluePrintType.Control_WhileLoop:
                    case BluePrintType.Control_ForLoop:
                    case BluePrintType.Control_Switch:
                    case BluePrintType.Control_Sequence:
                        _bpNodeData = new ControlNodeSerializer(manager).GetData(node);
                        break;
                }
                _bpNodeData.context = node.context;
                BPnodeDatas.Add(_bpNodeData);
                // Any node that is not client-only goes into both lists as the same instance, so
                // later changes to it show up in both.
                if (node.context != BPContextType.Client)
                {
                    BPnodeDatas_Server.Add(_bpNodeData);
                }
            }
        }

        /// <summary>
        /// BPManager缓存节点的数据转换为蓝图节点  就是Node2Data()的逆过程
        /// </summary>
        private void Data2Node()
        {
            this.BPnodes.Clear();
            // The server list is cleared here and is refilled only by the next Node2Data.
            this.BPnodeDatas_Server.Clear();
            //构建节点
            BPFactory factory = new BPFactory();
            factory.TemplateDic = templateDic;
            for (int i = 0; i < BPnodeDatas.Count; i++)
            {
                // The factory uses templateDic to build each node from its ID, method ID and type;
                // a null result is skipped, and links to that node cannot be restored.
                var node = factory.CreateBPNode(BPnodeDatas[i].nodeID, BPnodeDatas[i].mehtodID, BPnodeDatas[i].type,null,manager);
                if (node != null)
                {
                    BPnodes.Add(node);
                    // Each created node is told to remove itself through the manager, so the
                    // manager must not be null while loading.
                    node.DestroyDelegate = manager.DeleteBPNode;
                    node.context = BPnodeDatas[i].context;
                }

            }

            //构建节点连线关系
            for (int i = 0; i < BPnodeDatas.Count; ++i)
            {

                var node = BPnodeDatas[i];
                // Data and control node types are always linked, while other nodes are linked only
                // when the cache knows their method ID; a node whose method is unknown is created
                // but left unlinked.
                if (node != null && (node.type == BluePrintType.DATA
                    || node.type == BluePrintType.Data_Gainer
                    || node.type == BluePrintType.Data_Setter
                    || node.type == BluePrintType.NodeID_Gainer
                    || node.type == BluePrintType.Control_ForLoop
                    || node.type == BluePrintType.Control_IF
                    || node.type == BluePrintType.Control_Switch
                    || node.type == BluePrintType.Control_WhileLoop
                    || node.type == BluePrintType.Control_Sequence || BPAttributeCache.Instance.GetBPAttributeBymethodID(node.mehtodID) != null))
                {
                    switch (node.type)
                    {
                        case BluePrintType.ResExtendEntry:
                            new ResExtendEntryNodeSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.Entry:
                            new EntryNodeSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.ResEntry:
                            new ResEntryNodeSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.Action:
                            new ActionNodeSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.AsynAction:
                            new AsynActionNodeSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.DATA:
                            new DATANodeSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.Data_Gainer:
                            new DataNodeGainerSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.Data_Setter:
                            new DataNodeSetterSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.NodeID_Gainer:
                            new NodeIDGainerSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.Data_Control:
                        case BluePrintType.Math:
                        case BluePrintType.Convert:
                            new DataControlSerializer(manager).GetNode(node);
                            break;
                        case BluePrintType.Control_IF:
                        case BluePrintType.Control_WhileLoop:
                        case BluePrintType.Control_ForLoop:
                        case BluePrintType.Control_Switch:
                        case BluePrintType.Control_Sequence:
                            new ControlNodeSerializer(manager).GetNode(node);
                            break;
                    }

                }
            }

            // Runs after linking because it relies on the Reference set during that pass to copy
            // the referenced node's current data or ID.
            for (int k = 0; k < BPnodeDatas.Count; k++)
            {
                CBaseBluePrintNode bpnode = BPAttributeCache.Instance.GetNodeByNodeID(BPnodeDatas[k].nodeID);

                //节点或其引用的数据节点不在(如服务端的数据节点未加载)时，保留其自身的Data
                switch (BPnodeDatas[k].type)
                {

                    case BluePrintType.Data_Gainer:
                        if ((bpnode as DataNodeGainer)?.Reference != null)
                            (bpnode as DataNodeGainer).Data = (bpnode as DataNodeGainer).Reference.Data;
                        break;
                    case BluePrintType.Data_Setter:
                        if ((bpnode as DataNodeSetter)?.Reference != null)
                            (bpnode as DataNodeSetter).Data = (bpnode as DataNodeSetter).Reference.Data;
                        break;
                    case BluePrintType.NodeID_Gainer:
                        var gainer = bpnode as DataNodeIDGainer;
                        if (gainer?.Reference != null)
                            gainer.Data.ObjectProperty = gainer.Reference.NodeId;
                        break;
                }
            }
        }

        /// <summary>
        /// 重置子节点中信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <param name="output"></param>
        private void ReCoverProperties<T>(T input, T output) where T : CBaseProperty
        {
            if (input != null && output != null)
            {
                input = output;
            }
        }

        /// <summary>
        /// Instantiates every concrete IPlatformPart type found by the assembly manager through its
        /// parameterless constructor and reads its PlantformType property by reflection. If several
        /// report Server, the last one found is kept. _serverPart is never cleared here, so a part
        /// found earlier remains.
        /// </summary>
        private void GetPlatformPart()
        {
            AssemblyManager.AssemblyMgr.Instance.AddFilterType(typeof(IPlatformPart));
            var list = AssemblyManager.AssemblyMgr.Instance.GetClassTypeList<IPlatformPart>();
            foreach (var type in list)
            {
                if (type.IsInterface) continue;
                var instance = System.Activator.CreateInstance(type);
                PlantformType plantformType = (PlantformType)type.GetProperty("PlantformType").GetValue(instance, null);
                if (plantformType == PlantformType.Server)
                {
                    _serverPart = (IPlatformPart)instance;
                }
            }
            if (_serverPart == null) Debug.Log("<color=red>没有服务端相关方法</color>");
        }

        #endregion

    }
}
