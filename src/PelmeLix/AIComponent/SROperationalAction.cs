/*
 * Default operational action, registered under the key default. Begin marks it InProgress and asks
 * the entity's blueprint component to play the entry named Name, and End marks it NoLongerValid
 * and asks that component to stop it. The status starts as NoLongerValid and can also be set
 * through SetStatus.
 */
using Autofac;
using SRAIPlanner;
using UnityEngine;

namespace PelmeLix {
    [RegisterAttribute(As = typeof(ISROperationalAction), Key = "default")]
    class SROperationalAction : ISROperationalAction {
	    private string _name;
	    private OperationalActionStatus _actionStatus=OperationalActionStatus.NoLongerValid;
	    public string Name {
		    get {
			    return _name;
		    }
		    set {
			    _name = value;
		    }
	    }

	    public void Init(ISRBaseAgent agent) {
	    }

	    public void Begin(ISRBaseAgent agent) {
		    DebugUtil.Log(Name+"状态开始","#72ddddff");
		    // A null agent is only logged: the status keeps its value and nothing is played.
		    if (agent == null)
		    {
			    DebugUtil.Log("出错","#72ddddff");
			    return;
		    }

		    _actionStatus = OperationalActionStatus.InProgress;

		    var comp = GetBluePrintCom(agent.RealObj);
		    comp?.Play(Name);
	    }

	    public void Continue(ISRBaseAgent agent) {
	    }

	    public void End(ISRBaseAgent agent) {
		    DebugUtil.Log(Name+"状态结束", "#72ddddff");
		    if (agent == null)
		    {
			    DebugUtil.Log("出错", "#72ddddff");
			    return;
		    }

		    _actionStatus = OperationalActionStatus.NoLongerValid;

		    var comp = GetBluePrintCom(agent.RealObj);
		    comp?.Stop(Name);
	    }

	    public void SetStatus(OperationalActionStatus status) {
		    _actionStatus = status;
	    }

	    /// <summary>
	    /// Returns null when the object has no resource agent, and Begin and End then skip the play
	    /// or stop call.
	    /// </summary>
	    private IResBluePrintComponent GetBluePrintCom(GameObject obj) {
		    var target = SRServiceResAgentMgr.Ins.GetAgent(obj);
		    if (target != null)
		    {
			    return target.GetComponent<IResBluePrintComponent>();
		    }

		    return null;
	    }

	    public OperationalActionStatus Status() {
		    return _actionStatus;
	    }

		public void Destroy()
	    {
		    
	    }
    }
}
