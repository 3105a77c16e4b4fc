/*
 * Chooses an agent's next action each tick from two pools built in Init: ordinary actions and
 * termination actions, one LogicAction per named definition. Update refreshes every action and
 * collects the ready ones, checking termination actions first. Once any termination action is
 * ready, the planner stops updating for good. GetOptimalAction then returns that termination
 * action, or otherwise the ready action with the highest priority, based on the latest Update.
 */
using System.Collections.Generic;
using PelmeLix;

namespace SRAIPlanner.Scripts.Base.Planner
{
    internal class SRAgentActionPlanner : ISRAgentActionPlanner
    {
        //动作
        private Dictionary<string, ILogicAction> _dicLogicAction = new Dictionary<string, ILogicAction>();
        private List<ILogicAction> _listReadyAction = new List<ILogicAction>();

        //终结动作
        private Dictionary<string, ILogicAction> _dicTerminationAction = new Dictionary<string, ILogicAction>();
        private List<ILogicAction> _listEndAction = new List<ILogicAction>();

        /// <summary>
        /// Set once a termination action becomes ready, and also by Destroy. Nothing here clears
        /// it, so the planner never updates again afterwards.
        /// </summary>
        private bool _isEnd;
        private ISRBaseAgent _agent;

        public void Init(ISRBaseAgent agent)
        {
            _agent = agent;
            // Both definition lists must be non-null, though a null entry inside them is skipped
            // by AddAction.
            AddActions(agent.ActionDef.ActionDefinitions);
            AddTerminationActions(agent.ActionDef.TerminationActionDefinitions);
        }

        public void AddAction(ActionDefinition def)
        {
            if (def == null)
                return;
            //已有动作做保留处理，不做后来赋值
            if (_dicLogicAction.ContainsKey(def.Name))
                return;
            ILogicAction action = new LogicAction();
            action.Init(_agent, def);
            _dicLogicAction.Add(def.Name, action);
        }

        public void AddActions(List<ActionDefinition> listdef)
        {
            foreach (var logicActionDefinition in listdef)
            {
                AddAction(logicActionDefinition);
            }
        }

        public void AddTerminationAction(ActionDefinition def)
        {
            if (def == null)
                return;
            //已有动作做保留处理，不做后来赋值
            if (_dicTerminationAction.ContainsKey(def.Name))
                return;
            ILogicAction action = new LogicAction();
            action.Init(_agent, def);
            _dicTerminationAction.Add(def.Name, action);
        }

        public void AddTerminationActions(List<ActionDefinition> listdef)
        {
            foreach (var logicActionDefinition in listdef)
            {
                AddTerminationAction(logicActionDefinition);
            }
        }

        public void Update()
        {
            if (_isEnd)
                return;

            // The ready list is rebuilt each tick with termination actions first, so index 0 is a
            // termination action whenever the planner has just ended.
            _listReadyAction.Clear();
            foreach (var pair in _dicTerminationAction)
            {
                pair.Value?.Update();
                if (pair.Value != null && pair.Value.IsReady)
                {
                    //加入终结动作之前暂时不需要终结动作的结算
                    _listReadyAction.Add(pair.Value);
                }
            }

            if (_listReadyAction.Count > 0)
            {
                _isEnd = true;
            }

            // Ordinary actions are still updated and collected in the tick that ends the planner,
            // but GetOptimalAction ignores them then because it takes index 0.
            foreach (var pair in _dicLogicAction)
            {
                pair.Value?.Update();
                if (pair.Value != null && pair.Value.IsReady)
                {
                    _listReadyAction.Add(pair.Value);
                }
            }
        }

        public bool GetOptimalAction(out ILogicAction action)
        {
            action = null;
            if (_listReadyAction.Count > 0)
            {
                if (_isEnd)
                {
                    action = _listReadyAction[0];
                    return true;
                }

                foreach (var logicAction in _listReadyAction)
                {
                    if (action == null)
                    {
                        action = logicAction;
                    }
                    else
                    {
                        // Strict greater-than keeps the earliest of equal priorities; for example,
                        // ready priorities 2, 5, 5 pick the first 5.
                        if (logicAction.Priority > action.Priority)
                        {
                            action = logicAction;
                        }
                    }
                }

                return true;
            }

            return false;
        }

        public void Destroy()
        {
            _agent = null;
            // Ending the planner turns later Update calls into no-ops, and the cleared list makes
            // GetOptimalAction return false.
            _isEnd = true;
            _listReadyAction.Clear();
        }
    }
}
