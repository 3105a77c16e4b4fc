/*
 * Scans around an entity through its view range component. That component is looked up lazily from
 * the resource agent manager and cached until the scanned object changes. The getters turn agents
 * in range, or the nearest ones, into game objects or GUIDs. After Init has run, Update refreshes
 * the planner agent's view range list with the in-range objects that are registered as AI agents.
 */
using System.Collections.Generic;
using Autofac;
using SRAIPlanner;
using PelmeLix.ViewRangeComponent;
using UnityEngine;

namespace PelmeLix {
    /// <summary>
    /// 扫描行为
    /// </summary>
    [RegisterAttribute(As = typeof(IScanAction), Key = "default")]
    class ScanAction : IScanAction {

	    private GameObject _realObj;
	    private IViewRangeComponent _viewCom;

	    private bool _init;

	    private ISRAgentViewRange _viewRangeAgent;

	    /// <summary>
        /// 视野组件
        /// </summary>
	    private IViewRangeComponent viewCom {
            get
            {
	            // A failed lookup caches nothing, so the next access tries again; a found
	            // component is reused until RealObject or SetScanObject replaces the object.
	            if (_viewCom == null)
	            {
		            var target = SRServiceResAgentMgr.Ins.GetAgent(_realObj);
		            if (target == null)
		            {
			            return null;
		            }
		            _viewCom = target.GetComponent<IViewRangeComponent>();
	            }
	            return _viewCom;
            }
	    }

	    /// <summary>
	    /// Each getter clears and refills its own list, so a list returned earlier is the same
	    /// object and changes on the next call to that getter.
	    /// </summary>
	    private readonly List<string> _scanGameObjectIDs = new List<string>();

	    private readonly List<string> _nearestGameObjectIDs = new List<string>();
	    private readonly List<GameObject> _scanGameObjects = new List<GameObject>();
	    private readonly List<GameObject> _nearestGameObject = new List<GameObject>();

	    public GameObject RealObject {
		    get {
			    return _realObj;
		    }
		    set {
			    _realObj = value;
			    _viewCom = null;
		    }
	    }

	    public ISRBaseAgent AIAgent { get; set; }

	    /// <summary>
	    /// AIAgent must be set before Init because its view range agent is read here; until Init
	    /// runs, Update returns at once.
	    /// </summary>
	    public void Init() {
		    _viewRangeAgent = AIAgent.ViewRangeAgent;
		    _init = true;
	    }

	    /// <summary>
	    /// 设置视野物体
	    /// <param name="obj">要设置的物体,可以为空</param>
	    /// </summary>
	    public void SetScanObject(GameObject obj)
	    {
		    // Unlike the RealObject setter, this rejects null, and the previous object and cached
		    // component stay.
		    if (obj == null)
		    {
			    DebugUtil.Log("设置视野的物体为空。", "red");
				return;
		    }
		    _realObj = obj;
		    _viewCom = null;
	    }

	    /// <summary>
	    /// 获取范围内的物体，范围就是视野，使用这接口时应指定扫描物体(SetScanObject方法)，不然无法使用这个接口
	    /// </summary>
	    /// <returns>可能为null</returns>
	    public List<GameObject> GetScanGameObjects() {
		    if (viewCom == null) {
			    return null;
		    }

		    var listObject = viewCom.GetAllResAgentInRange();
		    _scanGameObjects.Clear();
		    // Null entries are skipped, so once a view component exists the result may be shorter
		    // than the agents in range, or empty, but it is not null.
		    for (int i = 0; i < listObject.Count; i++)
		    {
			    var agent = listObject[i];
			    if (agent != null)
			    {
				    _scanGameObjects.Add(agent.AgentRealObj);
			    }
		    }
		    return _scanGameObjects;
	    }

		/// <summary>
		/// 获取范围内的物体的唯一id，范围就是视野，使用这接口时应指定扫描物体(SetScanObject方法)，不然无法使用这个接口
		/// 这个接口是API给规则引擎用的，可能为null
		/// </summary>
		public List<string> GetScanObjGUID()
	    {
		    if (viewCom == null)
		    {
			    return null;
		    }

		    var listObject = viewCom.GetAllResAgentInRange();
		    _scanGameObjectIDs.Clear();
		    for (int i = 0; i < listObject.Count; i++)
		    {
			    var agent = listObject[i];
			    if (agent != null)
			    {
				    _scanGameObjectIDs.Add(agent.AgentGuid);
			    }
		    }
		    return _scanGameObjectIDs;
	    }

	    /// <summary>
	    /// 获取距离当前被扫描的物体距离最近的物体（范围就是视野范围），可能为null
	    /// </summary>
	    public GameObject GetNearestGameObject() {
		    if (viewCom == null) {
			    return null;
		    }

		    var listObject = viewCom.GetNearestResAgent();
		    _nearestGameObject.Clear();
		    for (int i = 0; i < listObject.Count; i++)
		    {
			    var agent = listObject[i];
			    if (agent != null)
			    {
				    _nearestGameObject.Add(agent.AgentRealObj);
			    }
		    }

		    // The first non-null nearest entry wins: for nearest agents [null, B, C] the result is
		    // B's game object.
		    if (_nearestGameObject.Count == 0) {
			    return null;
		    }

		    return _nearestGameObject[0];
	    }

	    /// <summary>
        /// 扫描到的最近物体的guid
        /// 这个接口是API给规则引擎用的，可能为null
	    /// </summary>
	    /// <returns></returns>
	    public string GetNearestObjGUID()
	    {
		    if (viewCom == null)
		    {
			    return null;
		    }

		    var listObject = viewCom.GetNearestResAgent();
		    _nearestGameObjectIDs.Clear();
		    for (int i = 0; i < listObject.Count; i++)
		    {
			    var agent = listObject[i];
			    if (agent != null)
			    {
				    _nearestGameObjectIDs.Add(agent.AgentGuid);
			    }
		    }

		    if (_nearestGameObjectIDs.Count == 0)
		    {
			    return null;
		    }

		    return _nearestGameObjectIDs[0];
	    }

	    public void Update() {
		    if (!_init) {
			    return;
		    }

		    if (_viewRangeAgent != null && viewCom != null)
		    {
			    var resList =viewCom.GetAllResAgentInRange();
				// The list is rebuilt on every update: everything is removed, then only in-range
				// objects that have a planner agent are added back, so agents that leave view drop
				// out on the next update.
				_viewRangeAgent.RemoveAllViewRangeAgent();
			    foreach (var queryRes in resList)
			    {
				    var aiAgent= SRAIPlannerObjMgr.Instance.GetAIAgentObject(queryRes.AgentRealObj);
				    if (aiAgent != null)
				    {
					    _viewRangeAgent.AddViewRangeAgent(aiAgent);
				    }
			    }
		    }
		    
	    }
    }
}
