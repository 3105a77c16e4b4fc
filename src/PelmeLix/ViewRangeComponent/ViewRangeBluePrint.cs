/*
 * Blueprint nodes that query an object's view range component: one returns the agent GUIDs in
 * range, the other tests whether a given GameObject is in range. Both resolve the agent for the
 * target GameObject and then its IViewRangeComponent, and return null or false if any step is
 * missing.
 */
using System.Collections.Generic;
using ResBluePrint;
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    public class ViewRangeBluePrint:IBluePrintCom,INextNode
    {
        [BluePrint("GetAllObjGuidInRange","0DD61CA9-25BA-478F-A221-904899B61A55", "视野范围组件/GetAllObjGuidInRange", "获取视野范围内的所有物体")]
	    public string[] GetAllObjGuidInRange(GameObject targetObj)
		{
			if (targetObj==null)
			{
				return null;
			}
			
			ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(targetObj);
			if (agent==null)
			{
				return null;
			}
			
			IViewRangeComponent comp = agent.GetComponent<IViewRangeComponent>();
			if (comp==null)
			{
				return null;
			}
			
			// The shared buffer is cleared on each call and ToArray returns a separate array, so
			// later calls do not change earlier results.
			_guids.Clear();
			List<ISRServiceResAgent> list=comp.GetAllResAgentInRange();
			for(int i=0;i<list.Count;i++)
			{
				var item = list[i];
				if (item!=null)
				{
					_guids.Add(item.AgentGuid);
				}
			}
			
			return _guids.ToArray();
		}

		[BluePrint("TargetViewRangeGameObject", "17538753-888C-42A3-8F22-8E525C3BF34A", "视野范围组件/TargetViewRangeGameObject", "对应的物体是否在其视野范围内")]
		public bool TargetViewRangeGameObject(GameObject targetObj, UnityEngine.GameObject viewObj)
		{
			if (targetObj == null) return false;

			//该物体是否是服务组件物体
			ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(targetObj);
			if (agent == null) return false;

			//该物体是否含有视野范围组件
			IViewRangeComponent comp = agent.GetComponent<IViewRangeComponent>();
			if (comp == null)
				return false;


			//范围是否为空
			List<ISRServiceResAgent> list = comp.GetAllResAgentInRange();
			if (list == null || list.Count == 0)
				return false;


			for (int i = 0; i < list.Count; i++)
            {
				ISRServiceResAgent item = list[i];
				// Matches each in-range agent's real object by reference against viewObj; null
				// entries are skipped.
				if (item != null && item.AgentRealObj == viewObj)
				{
					return true;
				}
			}
			return false;
        }

		/// <summary>
		/// Reused between calls to GetAllObjGuidInRange.
		/// </summary>
		private readonly List<string> _guids = new List<string>();
		
		public CBaseBluePrintNode nextNode { get; set; }
    }
}
