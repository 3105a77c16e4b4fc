/*
 * Drives one agent's actions: while idle it asks the planner for an optimal logic action, maps it
 * by name to an operational action and starts it, then polls that action's status on each Update
 * until it completes or stops being valid, and returns to idle. Idle is marked by the placeholder
 * _defaultLogic.
 */
namespace SRAIPlanner
{
    public class Controller : IController
    {
        public ISRBaseAgent Agent { get; }

        public ILogicAction CurrentLogicAction { get; private set; }

        public ISROperationalAction OperationalAction { get; private set; }

        private ISRAgentActionPlanner _planner;

        private ILogicAction _defaultLogic = new LogicAction();

        private ISROperationalAction _defaultOperationalAction = new SROperationalAction();

        /// <summary>
        /// Starts true so that Update does nothing until the constructor has run; Destroy sets it
        /// again.
        /// </summary>
        private bool _isDestroyed = true;

        public Controller(ISRBaseAgent agent)
        {
            Agent = agent;

            _planner = agent.Planner;

            CurrentLogicAction = _defaultLogic;

            _isDestroyed = false;
        }

        public void Update()
        {
            if (_isDestroyed)
            {
                return;
            }
            if (CurrentLogicAction.Equals(_defaultLogic))
            {
                if (ReadyToAct())
                {
                    AdvancePlan();
                }
            }
            else
            {
                switch (OperationalAction.Status())
                {
                    case OperationalActionStatus.InProgress:
                        OperationalAction.Continue(Agent);
                        break;
                    case OperationalActionStatus.NoLongerValid:
                        // An action that is no longer valid is dropped without End; only a
                        // completed one gets End.
                        UpdatePlanToCurrentState();
                        break;
                    case OperationalActionStatus.Completed:
                        OperationalAction.End(Agent);
                        UpdatePlanToCurrentState();
                        break;
                }
            }
        }

        public void Destroy()
        {
            _isDestroyed = true;
            // After a reset this ends the placeholder operational action; before the first plan
            // OperationalAction is null and nothing is ended.
            OperationalAction?.End(Agent);
        }

        private bool ReadyToAct()
        {
            return _planner.GetOptimalAction(out _);
        }

        private void AdvancePlan()
        {
            // The planner is asked again after ReadyToAct; ActionName must be a key in the agent's
            // OperationalActionMapping, or the dictionary lookup throws.
            _planner.GetOptimalAction(out var logicAction);
            CurrentLogicAction = logicAction;
            OperationalAction = Agent.OperationalActionMapping[logicAction.ActionName];
            OperationalAction.Begin(Agent);
            CurrentLogicAction.EffectEffective();
        }

        private void UpdatePlanToCurrentState()
        {
            CurrentLogicAction = _defaultLogic;
            OperationalAction = _defaultOperationalAction;
        }
    }
}
