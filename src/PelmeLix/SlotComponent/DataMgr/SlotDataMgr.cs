/*
 * Keeps a registry of attachment slots for one agent GameObject, holding each slot twice under the
 * same ID: a SlotInfo record of stored values (parent ID, name, sibling index, own-slot flag,
 * local pose) and a SlotObject that binds it to a Transform and to parent and child SlotObjects.
 * InitAllSlotData walks the agent's hierarchy and registers the kept nodes as own (primary) slots,
 * while SetSlotData rebuilds slots from saved records and creates a GameObject for each non-own
 * slot. Both paths end in AddSlot(string, SlotInfo), which resolves the parent through the
 * SlotObject dictionary, so parents have to be registered before their children. AddSlot(string,
 * SlotInfo), DeleteSlot and DeleteAllPrimarySlot also register or unregister IDs with
 * IDConfigMgr.Inst, and SetAgentObj has to run before any method that reads the agent root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PelmeLix.SlotComponent {

    /// <summary>
    /// (服务资源模块)插槽数据管理
    /// 管理Agent上所有的插槽数据
    /// </summary>
    class SlotDataMgr : ISlotDataMgr{
        /// <summary>
        /// Root of the agent whose hierarchy holds the slots; the root slot's SlotObject uses its
        /// transform, and InitAllSlotData, both AddSlot overloads and the hierarchy scan
        /// dereference it, so it must be set through SetAgentObj first.
        /// </summary>
        private  GameObject _agentObj;

        //节点信息字典
        private readonly  Dictionary<string, SlotInfo> _slotInfoDic = new Dictionary<string, SlotInfo>();
        //GameObject节点字典
        private readonly  Dictionary<string, SlotObject> _slotObjectDic = new Dictionary<string, SlotObject>();
        
        //缓存搜集信息列表
        private readonly  List<Transform> _list = new List<Transform>();

        public  SlotDataMgr()
        {}

        public void init() {}

        /// <summary>
        /// GameObjects of non-own slots are destroyed with Object.Destroy, which Unity defers to
        /// the end of the frame; own slots' nodes are left because they belong to the model. The
        /// scratch list, both dictionaries and the agent reference are then dropped, so SetAgentObj
        /// is needed again before reuse.
        /// </summary>
        public void Destroy()
        {
            if (null != _slotObjectDic)
            {
                foreach (var temp in _slotObjectDic)
                {
                    var slotObj = temp.Value;
                    if ((null != slotObj)&&(!slotObj.IsOwnSlot))
                    {
                        var tf = slotObj.SlotTransform;
                        if ((null != tf) && (null != tf.gameObject))
                        {
                            UnityEngine.Object.Destroy(tf.gameObject);
                        }
                    }
                }
            }
            
            _list.Clear();
            _slotInfoDic.Clear();
            _slotObjectDic.Clear();
            _agentObj = null;
        }
        public void SetAgentObj(GameObject agentObj)
        {
            _agentObj = agentObj;
        }
        
        /// <summary>
        /// 第一次初始化所有插槽数据
        /// </summary>
        public void InitAllSlotData()
        {
            // The scan returns the root first and then descendants in depth-first order, which
            // gives AddSlots parents before children; transforms that already have a slot are
            // skipped there, so calling this again only adds new nodes.
            List<Transform> transList=GetAllTransDataExceptSkinMesh(_agentObj.transform);
            AddSlots(transList);
        }

        /// <summary>
        /// 第一次设置插槽信息
        /// 导入数据处理
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public bool SetSlotData(List<SlotInfo> infos)
        {
            // The dictionaries are cleared without destroying GameObjects that earlier non-own
            // slots created. Entries are added in list order and each resolves its parent by
            // ParentSlotID, so a parent must come first: with [A(root), B(parent A)] B links to A,
            // but with [B, A] a non-own B is rejected and an own B is stored with no Transform.
            // Null entries are skipped, only the first record of a repeated SlotID is kept, and
            // any non-null list returns true even if some AddSlot calls fail.
            if (null == infos) return false;
            
            _slotInfoDic.Clear();   //字典清理
            _slotObjectDic.Clear();   //字典清理
            for (int i = 0, count = infos.Count; i < count; i++)
            {
                var temp = infos[i];
                if (null == temp) continue;
                var slotId = temp.SlotID;
                if (!_slotInfoDic.ContainsKey(slotId))
                {
                    AddSlot(slotId, temp);
                }
            }

            return true;
        }
        
        
        /// <summary>
        /// 添加插槽
        /// </summary>
        /// <param name="slotID">插槽id</param>
        /// <param name="slotInfo">插槽data</param>
        public bool AddSlot(string slotID,SlotInfo slotInfo)
        {
            // A record whose ParentSlotID is "root" becomes the agent-root slot bound to
            // _agentObj.transform with no parent link. For other records the parent is looked up
            // by ID; a non-own slot (IsOwnSlot != 1) needs that parent's Transform and gets a
            // fresh GameObject under it at the stored local pose, while an own slot reuses an
            // existing model node. Returns false for a null ID, an ID already stored, a non-own
            // slot with no parent Transform, or when CreateSlotObject finds no node.
            if (null == slotID) return false;

            //创建指定插槽对象
            var isPrimarySlot = (slotInfo.IsOwnSlot == 1);
            Vector3 localPos = new Vector3((float)slotInfo.LocalPositionX, (float)slotInfo.LocalPositionY, (float)slotInfo.LocalPositionZ);
            Quaternion localRot = new Quaternion((float)slotInfo.LocalRotationX, (float)slotInfo.LocalRotationY, (float)slotInfo.LocalRotationZ, (float)slotInfo.LocalRotationW);
            SlotObject slotObject = null;
            
            //存储数据（如果父节点是root节点）
            if ("root" == slotInfo.ParentSlotID)
            {
                slotObject = new SlotObject(slotID, slotInfo.Name,_agentObj.transform, isPrimarySlot, localPos, localRot);
                _slotInfoDic.Add(slotID, slotInfo);
                _slotObjectDic.Add(slotID, slotObject);
                IDConfigMgr.Inst.Add(slotID);
                return true;
            }
            
            //创建指定插槽对象
            Transform parentSlotTrans=null;
            var parentSlotObject = GetSlotObject(slotInfo.ParentSlotID);
            if (parentSlotObject != null)
            {
                parentSlotTrans = parentSlotObject.SlotTransform;
            }

            // Checked before anything is created in the scene, so a rejected duplicate leaves no
            // GameObject behind.
            if (_slotInfoDic.ContainsKey(slotID)) return false;
            GameObject slotObj = null;
            if (!isPrimarySlot)
            {
                if (null == parentSlotTrans) return false;
                // SetParent appends this node as the parent's last child, and CreateSlotObject
                // below finds it by the record's SiblingIndex, so that index must equal the
                // parent's child count before this line; e.g. with two existing children the
                // stored index must be 2.
                slotObj = new GameObject();
                slotObj.name = slotInfo.Name;
                Transform trans = slotObj.transform;
                trans.SetParent(parentSlotTrans);
                trans.localPosition = localPos;
                trans.localRotation = localRot;
            }

            // For own slots parentSlotTrans may still be null here, in which case CreateSlotObject
            // binds no Transform.
            slotObject = CreateSlotObject(slotInfo, parentSlotTrans);
            if (slotObject != null)
            {
                
                //更新节点关系
                var parentObj=GetSlotObjectByTransform(parentSlotTrans);
                slotObject.SetParent(parentObj);
                if (parentObj != null)
                {
                    parentObj.AddChild(slotObject);
                }
            }
            else
            {
                //找不到对应节点：不存储空插槽，删掉刚创建的节点
                if (null != slotObj) GameObject.DestroyImmediate(slotObj);
                return false;
            }
            
            //存储数据（添加插槽）
            _slotInfoDic.Add(slotID, slotInfo);
            _slotObjectDic.Add(slotID, slotObject);
            IDConfigMgr.Inst.Add(slotID);

            return true;
        }
        
        /// <summary>
        /// 新建插槽（数据管理模块业务需要）
        /// </summary>
        /// <param name="name">插槽名</param>
        /// <param name="parent">父插槽级</param>
        /// <param name="localPosition">相对父插槽的位置</param>
        /// <param name="localRotation">相对父插槽的旋转</param>
        /// <returns></returns>
        public string AddSlot(string name, Transform parent, Vector3 localPosition, Quaternion localRotation)
        {
            // Creates a non-own slot and returns its new ID, or null for a null name or a name
            // already used by a registered slot (exact, case-sensitive string match against
            // SlotInfo names).
            if (null == name) return null;

            var list = GetAllSlotName();
            if (null != list)
            {
                if (list.Contains(name))
                {
                    DebugUtil.LogWarning("Repetition of slot name, adding slots is invalid!", "red");
                    return null;
                }

            }

            //根上面ID、父节点路径、根据指定的路径获取指定节点的索引位置、获取该节点信息、（获取该节点position）
            GameObject newSlotGameObj = new GameObject();
            newSlotGameObj.name = name;
            newSlotGameObj.transform.SetParent(parent);
            newSlotGameObj.transform.localPosition = localPosition;
            newSlotGameObj.transform.localRotation = localRotation;
            
            // Registers, as own slots, the transforms SlotUtility.GetParents returns for the new
            // node and the agent root that have no slot yet; the parent slot is looked up by
            // Transform below and dereferenced when the SlotInfo is built.
            UpdateParentSlotData(newSlotGameObj.transform);

            //其他的值先填默认值
            var index = newSlotGameObj.transform.GetSiblingIndex(); //设置为当前节点的序号索引
            //生成插槽ID
            string id = IDConfigMgr.Inst.GetNewGuid();
            var parentSlotObject = GetSlotObjectByTransform(parent);
            int isOwnSlot =0; //0:false 1:true
            //创建插槽信息
            SlotInfo slotInfo = new SlotInfo(id,parentSlotObject.SlotID, name, index, isOwnSlot, localPosition, localRotation);
            _slotInfoDic.Add(id, slotInfo);
            var slotObject = CreateSlotObject(slotInfo,parent);
            _slotObjectDic.Add(id, slotObject);
            
            //更新节点关系
            RefreshRelationship(slotObject, parentSlotObject);
            return id;
        }

        /// <summary>
        /// 创建SlotObject对象
        /// </summary>
        /// <param name="slotInfo">插槽信息</param>
        /// <param name="slotParentTrans">插槽父节点变换</param>
        /// <returns></returns>
        private SlotObject CreateSlotObject(SlotInfo slotInfo, Transform slotParentTrans)
        {
            // The node is found as the child of slotParentTrans at SiblingIndex, not by name. An
            // out-of-range index makes Transform.GetChild throw; that is caught and logged and
            // null is returned, e.g. SiblingIndex 3 under a parent with three children. A null
            // slotParentTrans gives a SlotObject with no Transform, and a null record or empty
            // ParentSlotID gives null.
            if (slotInfo == null || string.IsNullOrEmpty(slotInfo.ParentSlotID))
            {
                DebugUtil.Log("获取到的SlotInfo数据不正确.", "red");
                return null;
            }

            string slotID = slotInfo.SlotID;
            string name = slotInfo.Name;
            bool isPrimarySlot = slotInfo.IsOwnSlot != 0;
            Vector3 localPos = new Vector3((float)slotInfo.LocalPositionX, (float)slotInfo.LocalPositionY, (float)slotInfo.LocalPositionZ);
            Quaternion localRot = new Quaternion((float)slotInfo.LocalRotationX, (float)slotInfo.LocalRotationY, (float)slotInfo.LocalRotationZ, (float)slotInfo.LocalRotationW);

            //根据数据，获取对应的变换空间
            Transform trans = null;
            if (null != slotParentTrans)
            {
                //根据索引获取当前数据对应模型树的节点
                try
                {
                    trans = slotParentTrans.GetChild(slotInfo.SiblingIndex);
                }
                catch (Exception)
                {
                    DebugUtil.Log(string.Format("Can not find the child node at index of {0}.", slotInfo.SiblingIndex),
                        "red");
                }

                if (null == trans) return null;
                
                //自己和自己儿子一样的名字匹配
                if (trans.name == slotInfo.Name)
                {
                    trans = trans.transform;
                }
            }
            
            
            SlotObject result = new SlotObject(slotID, name, trans, isPrimarySlot, localPos, localRot);
            return result;
        }
        
        
        /// <summary>
        /// 删除插槽
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        public bool DeleteSlot(string slotID)
        {
            // Removes a non-own slot together with its descendant slots; returns false for a null
            // or unknown ID and for own slots, which belong to the model.
            if (null == slotID) return false;
            
            //根据插槽id删除数据
            if (!_slotInfoDic.ContainsKey(slotID))
                return false;


            SlotObject delSlotObj = _slotObjectDic[slotID];

            //原生插槽数据不允许删除
            if (delSlotObj.IsOwnSlot) return false;
            if (!delSlotObj.IsOwnSlot)
            {
                // DestroyImmediate detaches the node at once, so the sibling indices read next
                // already exclude it; with Object.Destroy removal would wait until frame end and
                // the indices would still count it. Child GameObjects are destroyed along with it.
                GameObject.DestroyImmediate(delSlotObj.SlotTransform.gameObject);
                
                //插槽删除后，兄弟关系影响 ，同级节点的关系需要重新刷新
                UpdateSlotTransIndexAfterDelete(delSlotObj, _agentObj);
                
                
                _slotInfoDic.Remove(slotID);
                _slotObjectDic.Remove(slotID);
                IDConfigMgr.Inst.Remove(slotID);

                //删除插槽 更新关系
                delSlotObj.GetParent().RemoveChild(delSlotObj);
                // The descendants' GameObjects were destroyed with the deleted node, so for each
                // slot GetAllChildren returns only the record, the SlotObject entry and the ID are
                // dropped.
                List<SlotObject> listSlot = delSlotObj.GetAllChildren();   //需要把底下所有的节点也要删掉
                for (int i = 0, count = listSlot.Count; i < count; i++)
                {
                    SlotObject temp = listSlot[i];
                    string tempId = temp.SlotID;
                    _slotInfoDic.Remove(tempId);
                    _slotObjectDic.Remove(tempId);
                    IDConfigMgr.Inst.Remove(tempId);
                }
            }

            return true;
        }
        
        /// <summary>
        /// 更新被删除插槽的兄弟节点索引
        /// </summary>
        /// <param name="delSlotObj">被删除的插槽对象</param>
        /// <param name="agentRoot"></param>
        private void UpdateSlotTransIndexAfterDelete(SlotObject delSlotObj, GameObject agentRoot)
        {
            // Rewrites the stored SiblingIndex of each remaining sibling from its live Transform,
            // so later index-based lookups in CreateSlotObject still find the right node. Example:
            // children A, B, C at 0, 1, 2; deleting B moves C to index 1 and its SlotInfo is set
            // to 1. Each sibling needs a SlotInfo entry or the indexer throws.
            List<SlotObject> listSiblingSlotObj = delSlotObj.GetParent().GetChildren();
            for (int i = 0; i < listSiblingSlotObj.Count; i++)
            {
                SlotObject sibSlotObj = listSiblingSlotObj[i];
                if (delSlotObj == sibSlotObj)
                {
                    continue;
                }

                string slotId = sibSlotObj.SlotID;
                SlotInfo slotInfo = _slotInfoDic[slotId];

                Transform sibTrans = sibSlotObj.SlotTransform;
                slotInfo.SetTransIndex((sibTrans.GetSiblingIndex()));

            }
        }

        /// <summary>
        /// Drops the records, SlotObject entries and IDs of own slots and unlinks each from its
        /// parent; the null-conditional covers slots that have no parent, such as the agent-root
        /// slot. No GameObject is touched.
        /// </summary>
        public void DeleteAllPrimarySlot()
        {
            List<SlotInfo> primarySlotList = GetAllPrimarySlot();
            for (int i = 0, count = primarySlotList.Count; i < count; i++)
            {
                string slotId = primarySlotList[i].SlotID;
                //DeleteSlot不删原生插槽：这里只删数据，模型节点保留
                SlotObject slotObj = _slotObjectDic[slotId];
                slotObj.GetParent()?.RemoveChild(slotObj);
                _slotInfoDic.Remove(slotId);
                _slotObjectDic.Remove(slotId);
                IDConfigMgr.Inst.Remove(slotId);
            }
        }

        /// <summary>
        /// Iterates a snapshot list because DeleteSlot edits the dictionaries. A slot already
        /// removed as a descendant of an earlier entry makes DeleteSlot return false at its
        /// ContainsKey check, and that result is ignored.
        /// </summary>
        public void DeleteAllNonNativeSlot()
        {
            List<SlotInfo> nonNativeSlotList = GetAllNonNativeSlot();
            for (int i = 0, count = nonNativeSlotList.Count; i < count; i++)
            {
                string slotId = nonNativeSlotList[i].SlotID;
                DeleteSlot(slotId);
            }
        }

        /// <summary>
        /// Like Destroy it removes non-own GameObjects with the deferred Object.Destroy and empties
        /// both dictionaries, but it keeps _agentObj, so InitAllSlotData can rebuild from the same
        /// agent without another SetAgentObj.
        /// </summary>
        public void Clear()
        {
            //skin mesh 仅仅是本身改变或者大小变化，不要销毁，因为承载体还是在，不影响
            foreach (var temp in _slotObjectDic)
            {
                var slotObj = temp.Value;
                if ((null != slotObj)&&(!slotObj.IsOwnSlot))
                {
                    var tf = slotObj.SlotTransform;
                    if (null != tf)
                    {
                        UnityEngine.Object.Destroy(tf.gameObject);
                    }
                }
            }
            
            _slotInfoDic.Clear();
            _slotObjectDic.Clear();
        }
        
        /// <summary>
        /// 更新插槽（只操作数据，不操作GameObject，Transform）
        /// 设置插槽的位置 
        /// </summary>
        /// <param name="slotID">指定插槽ID</param>
        /// <param name="localPosition">插槽位置</param>
        /// <param name="localRotation">插槽旋转</param>
        public void UpdateSlot(string slotID, Vector3 localPosition, Quaternion localRotation)
        {
            // Writes the pose to both the record and the SlotObject; presence is checked only in
            // the SlotInfo dictionary, so both dictionaries are expected to hold the same IDs.
            if (null == slotID) return;
            
            if (!_slotInfoDic.ContainsKey(slotID))
                return;

            SlotInfo slotInfo = _slotInfoDic[slotID];
            SlotObject slotObject = _slotObjectDic[slotID];
            slotInfo.UpdateData(localPosition, localRotation);
            slotObject.UpdateData(localPosition, localRotation);
            
        }
        
        /// <summary>
        /// Same pattern as UpdateSlot, for the position alone.
        /// </summary>
        public void UpdateSlotLocalPos(string slotID, Vector3 localPosition)
        {
            if (null == slotID) return;
            
            if (!_slotInfoDic.ContainsKey(slotID))
                return;

            SlotInfo slotInfo = _slotInfoDic[slotID];
            SlotObject slotObject = _slotObjectDic[slotID];
            slotInfo.UpdateLocalPosition(localPosition);
            slotObject.UpdateLocalPosition(localPosition);
        }

        /// <summary>
        /// Same pattern as UpdateSlot, for the rotation alone.
        /// </summary>
        public void UpdateSlotLocalRot(string slotID, Quaternion localRotation)
        {
            if (null == slotID) return;
            
            if (!_slotInfoDic.ContainsKey(slotID))
                return;

            SlotInfo slotInfo = _slotInfoDic[slotID];
            SlotObject slotObject = _slotObjectDic[slotID];
            slotInfo.UpdateLocalRotation(localRotation);
            slotObject.UpdateLocalRotation(localRotation);
        }
        
        /// <summary>
        /// 更新这段的信息
        /// </summary>
        /// <param name="slotID"></param>
        public void UpdateSlotTrans(string slotID)
        {
            // Delegates to SlotObject.UpdateTrans; this checks only the SlotObject dictionary and
            // leaves the SlotInfo record unchanged.
            if (null == slotID) return;
            
            if (!_slotObjectDic.ContainsKey(slotID))
                return;

            _slotObjectDic[slotID].UpdateTrans();
        }
        
        /// <summary>
        /// 更新插槽节点名字
        /// </summary>
        /// <param name="slotID"></param>
        public void UpdateSlotName(string slotID, string name)
        {
            // slotID must not be null, since Dictionary.ContainsKey throws ArgumentNullException
            // for a null key. The new name is not compared with other slots' names, unlike in
            // AddSlot by name.
            if ((!_slotInfoDic.ContainsKey(slotID)) || (!_slotObjectDic.ContainsKey(slotID)))
                return;

            SlotInfo slotInfo = _slotInfoDic[slotID];
            SlotObject slotObj = _slotObjectDic[slotID];

            if (null == slotInfo || null == slotObj)
                return;
            
            slotInfo.SetName(name);
            slotObj.SetName(name);
        }
        
        /// <summary>
        /// 根据ID查询指定插槽数据
        /// 查询插槽是否存在(是否有这个插槽id的数据)
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        public bool ContainsKey(string slotID)
        {
            // Answers from the SlotInfo dictionary only.
            return _slotInfoDic.Keys.Contains(slotID);
        }

        /// <summary>
        /// 获取所有插槽数据的ID
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllSlotID()
        {
            return _slotInfoDic.Keys.ToList();
        }
        
        /// <summary>
        /// 获取所有插槽数据的名字
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllSlotName()
        {
            // Names come from SlotInfo records in dictionary order and can repeat when imported
            // records share a name; AddSlot by name uses this list to reject a name that is
            // already taken.
            List<string> listNames = new List<string>();
            var list = _slotInfoDic.Keys.ToList();
            for (int i = 0, count = list.Count; i < count; i++)
            {
                string temp = list[i];
                var slotInfo = _slotInfoDic[temp];
                if (null != slotInfo)
                    listNames.Add(slotInfo.Name);
            }
            return listNames;
        }

        /// <summary>
        /// 获取所有插槽集合
        /// </summary>
        /// <returns></returns>
        public SlotInfo[] GetAllSlotArray()
        {
            return _slotInfoDic.Values.ToArray();
        }

        public SlotObject[] GetAllSlotObjectArray()
        {
            return _slotObjectDic.Values.ToArray();
        }
      
        /// <summary>
        /// 获取指定插槽 (数据插槽模块获取数据)
        /// 根据插槽ID返回对应的数据
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        public SlotInfo GetSlot(string slotID)
        {
            if (null == slotID) return null;
            if (!_slotInfoDic.ContainsKey(slotID))
                return null;

            return _slotInfoDic[slotID];
        }

        /// <summary>
        /// 通过插槽名字获取指定插槽数据
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public SlotInfo GetSlotByName(string name)
        {
            // Linear scan returning the first record with that exact name; with repeated names the
            // match depends on dictionary enumeration order.
            foreach (var temp in _slotInfoDic)
            {
                var slotInfo = temp.Value;
                if (slotInfo.Name == name)
                {
                    return slotInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// 这个接口不会携带数据往外传递
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        public SlotObject GetSlotObject(string slotID)
        {
            if (null == slotID) return null;
            
            if (!_slotObjectDic.ContainsKey(slotID))
                return null;

            return _slotObjectDic[slotID];
        }

        /// <summary>
        /// 返回SlotObject对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public SlotObject GetSlotObjectByName(string name)
        {
            foreach (var temp in _slotObjectDic)
            {
                var slotObject = temp.Value;
                if (slotObject.Name == name)
                {
                    return slotObject;
                }
            }

            return null;
        }
        
        /// <summary>
        /// 数据管理模块 ，ui插槽信息模块使用
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        public SlotObject GetSlotObjectByTransform(Transform tf)
        {
            // Linear scan over all slots returning the first whose Transform equals tf; a null tf
            // matches the first slot that has no Transform.
            foreach (var temp in _slotObjectDic)
            {
                var slotObject = temp.Value;
                if (null == slotObject) 
                    continue;
                if (slotObject.SlotTransform == tf)
                {
                    return slotObject;
                }
            }

            return null;
        }

        /// <summary>
        /// 数据管理模块，ui插槽信息模块使用
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        public SlotInfo GetSlotByTransform(Transform tf)
        {
            // tf must not be null, because the failure branch logs tf.name.
            var slotObj = this.GetSlotObjectByTransform(tf);
            if (null == slotObj)
            {
                Debug.LogError($"无法通过Tranform获取对应插槽对象！ {tf.name}");
                return null;
            }
            return this.GetSlot(slotObj.SlotID);
        }

        /// <summary>
        /// 获取所有的插槽数据（首插槽）
        /// </summary>
        /// <returns></returns>
        public List<SlotInfo> GetAllPrimarySlot()
        {
            // Selects records whose flag is exactly 1; a record with any other value lands in
            // neither this list nor GetAllNonNativeSlot's unless that value is 0.
            var list = new List<SlotInfo>();
            foreach (var temp in _slotInfoDic)
            {
                var slotInfo = temp.Value;
                if (slotInfo.IsOwnSlot == 1) //true
                {
                    list.Add(slotInfo);
                }
            }

            return list;
        }
        
        /// <summary>
        /// 获取所有的插槽数据（非首插槽）
        /// </summary>
        /// <returns></returns>
        public List<SlotInfo> GetAllNonNativeSlot()
        {
            // Selects records whose flag is exactly 0.
            var list = new List<SlotInfo>();
            foreach (var temp in _slotInfoDic)
            {
                var slotInfo = temp.Value;
                if (slotInfo.IsOwnSlot == 0) //false
                {
                    list.Add(slotInfo);
                }
            }

            return list;
        }

        /// <summary>
        /// (数据管理模块)获取所有的插槽数据（首插槽）
        /// </summary>
        /// <returns></returns>
        public List<SlotObject> GetAllPrimarySlotObj()
        {
            // Same split as GetAllPrimarySlot, but over the SlotObject dictionary using its bool
            // flag.
            var list = new List<SlotObject>();
            foreach (var temp in _slotObjectDic)
            {
                var slotObject = temp.Value;
                if (slotObject.IsOwnSlot)
                {
                    list.Add(slotObject);
                }
            }

            return list;
        }
        
        /// <summary>
        /// (数据管理模块)获取所有的插槽数据（非首插槽）
        /// </summary>
        /// <returns></returns>
        public List<SlotObject> GetAllNonNativeSlotObj()
        {
            var list = new List<SlotObject>();
            foreach (var temp in _slotObjectDic)
            {
                var slotObject = temp.Value;
                if (!slotObject.IsOwnSlot)
                {
                    list.Add(slotObject);
                }
            }

            return list;
        }

        /// <summary>
        /// 更新当前节点父节点插槽信息管理
        /// </summary>
        /// <param name="trans">当前节点的变换</param>
        private void UpdateParentSlotData(Transform trans)
        {
            // The transforms returned by SlotUtility.GetParents go to AddSlots, which registers
            // those without a slot as own slots.
            List<Transform> transList=SlotUtility.GetParents(trans, _agentObj.transform);
            AddSlots(transList);
        }
        
        /// <summary>
        /// 添加新的插槽
        /// </summary>
        /// <param name="transList"></param>
        private void AddSlots(List<Transform> transList)
        {
            // Registers each transform in transList that has no slot yet as an own slot, keeping
            // the list's order: the backward filter fills _list reversed and Reverse restores it.
            // Each non-root node finds its parent slot by Transform and dereferences it, so the
            // parent must come earlier in the list or already be registered; e.g. [Root, Body,
            // Hand] with Root registered adds Body, then Hand under Body.
            if (null == transList || transList.Count == 0)
            {
                return;
            }

            _list.Clear();
            for (int i = transList.Count - 1; i >= 0; i--)
            {
                Transform trans = transList[i];
                //如果该transform节点已经被记录过，则退出
                if (IsExistSlotInfo(trans))
                {
                    continue;
                }
                _list.Add(trans);
            }

            if (_list.Count == 0)
            {
                return;
            }

            _list.Reverse();
            for (int i = 0, count = _list.Count; i < count; i++)
            {
                var tf = _list[i].transform;
                string slotId = IDConfigMgr.Inst.GetNewGuid();
                string parentSlotID = "";
                string slotName = tf.name;
                // The agent root becomes the "[Root]" slot with parent ID "root", which sends it
                // down AddSlot's root branch; other nodes keep their own names.
                if (_agentObj.transform != tf)
                {
                    var parentTrans = tf.parent;
                    parentSlotID = GetSlotObjectByTransform(parentTrans).SlotID;
                }
                else
                {
                    slotName = "[Root]";
                    parentSlotID = "root";   //该变换没有父节点
                }

                //插槽的名字有可能与节点的名字不一样！
                int siblingIndex = tf.GetSiblingIndex();
                // With the flag set to 1, AddSlot binds a non-root node to the existing child
                // found at siblingIndex under its parent's Transform instead of creating a
                // GameObject.
                SlotInfo slotInfo = new SlotInfo(slotId, parentSlotID, slotName, siblingIndex, 1, tf.localPosition, tf.localRotation);
                AddSlot(slotId, slotInfo);
            }
        }
        
        /// <summary>
        /// 此SlotInfo数据是否已经存在
        /// </summary>
        /// <param name="trans"></param>
        /// <returns></returns>
        private bool IsExistSlotInfo(Transform trans)
        {
            // Same linear scan as GetSlotObjectByTransform, reporting only whether some slot is
            // bound to trans.
            foreach (var temp in _slotObjectDic)
            {
                SlotObject slotObj = temp.Value;
                if (null == slotObj) continue;
                if (slotObj.SlotTransform == trans)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// parentSlotObj must not be null; the link is set on both sides.
        /// </summary>
        private void RefreshRelationship(SlotObject slotObj, SlotObject parentSlotObj)
        {
            if (null == slotObj) return;
            slotObj.SetParent(parentSlotObj);
            parentSlotObj.AddChild(slotObj);
        }
        
        /// <summary>
        /// 收集所有除蒙皮网格（SkinMesh）、agent以外的数据
        /// </summary>
        private List<Transform> GetAllTransDataExceptSkinMesh(Transform root)
        {
            // Starts the list with root itself so the agent root becomes the first slot;
            // descendants follow in depth-first pre-order, each parent before its children.
            List<Transform> transList = new List<Transform>();
            transList.Add(root);
            GetAllChildTrans(root, transList);
            return transList;
        }

        /// <summary>
        /// Walks direct children recursively. A child that is itself an agent, carries a
        /// SkinnedMeshRenderer, or is the agent's gizmos object is skipped before recursion, so its
        /// whole subtree is left out. The agent for _agentObj must be registered with
        /// SRServiceResAgentMgr, since its gizmos object is read for each child.
        /// </summary>
        private void GetAllChildTrans(Transform root, List<Transform> listTransform)
        {
            if (root.childCount == 0)
            {
                return;
            }

            foreach (Transform trans in root)
            {
                if (null != SRServiceResAgentMgr.Ins.GetAgent(trans.gameObject))
                    continue;
                if (null != trans.GetComponent<SkinnedMeshRenderer>())
                    continue; //必须剔除蒙皮网格节点
                //支持二级节点agent 【假设这个agent节点下面又有子节点的情况，一同被剔除】
                ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(_agentObj);
                var gizmosObj = agent.GetGizmosObj();
                if (trans.gameObject == gizmosObj)
                {
                    continue;
                }
                listTransform.Add(trans);
                GetAllChildTrans(trans, listTransform);
            }
        }
    }
}
