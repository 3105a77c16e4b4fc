/*
 * AI agent bound to a GameObject that owns a planner, a controller, a view range, action
 * definitions and scan actions. Init resolves scan actions by name and one operational action per
 * action definition from the Autofac container, then initializes the planner. Update refreshes the
 * Location trait, then ticks scan actions, the planner and the controller in that order. SetAction
 * and SetTermination add actions later, registering operational actions before passing the
 * definitions to the planner.
 */
using System.Collections.Generic;
using SRAIPlanner.Scripts.Base.Planner;
using Autofac;
using UnityEngine;

namespace SRAIPlanner
{
    public class SRBaseAgent : SRAIPlannerObject, ISRBaseAgent
    {
        public IController Controller { get; set; }

        public ISRAgentActionPlanner Planner { get; set; } = new SRAgentActionPlanner();

        public ISRAgentViewRange ViewRangeAgent { get; set; } = new SRAgentViewRange();

        public AgentActionDefinition ActionDef { get; set; } = new AgentActionDefinition();

        /// <summary>
        /// Maps action names to operational actions; Controller looks up the planner's chosen
        /// ActionName here, so every action that can be planned needs an entry.
        /// </summary>
        public Dictionary<string, ISROperationalAction> OperationalActionMapping { get; set; } = new Dictionary<string, ISROperationalAction>();

        /// <summary>
        /// Grows with each SetScanAction or Init call, and neither clears it.
        /// </summary>
        public List<IScanAction> ListScanActions = new List<IScanAction>();

        public List<string> ListScanActionName { get; set; } = new List<string>();

        public GameObject ObjectLocation { get; set; }

        public SRBaseAgent(GameObject obj) : base(obj)
        {
            // Property initializers run before this body, so the Controller constructor copies the
            // default SRAgentActionPlanner, and assigning Planner later does not change the
            // planner the controller asks.
            Controller = new Controller(this);
        }

        public void SetScanAction(List<string> listScanActionName)
        {
            if (listScanActionName != null)
            {
                // Replaces the name list but appends the resolved actions to ListScanActions;
                // names the container cannot resolve, or that resolve to something other than
                // IScanAction, are skipped.
                ListScanActionName = listScanActionName;
                foreach (var scanActionName in ListScanActionName)
                {
                    if(Autofac.DependencyInjection.Container.TryResolveKeyed(scanActionName, typeof(IScanAction), out var value))
                    {
                        var act = value as IScanAction;
                        if (act != null)
                        {
                            act.RealObject = RealObj;
                            act.AIAgent = this;
                            act.Init();
                            ListScanActions.Add(act);
                        }
                    }
                }
            }
        }


        private void SetOperationalAction(List<ActionDefinition> listAction)
        {
            if (listAction != null)
            {
                foreach (var actDef in listAction)
                {
                    // Every definition resolves the operational action registered under the key
                    // "default", and its Name is set to the definition's name before Init(this).
                    if (Autofac.DependencyInjection.Container.TryResolveKeyed("default", typeof(ISROperationalAction), out var value))
                    {
                        var act = value as ISROperationalAction;
                        act.Name = actDef.Name;
                        act.Init(this);
                        if (act != null)
                        {
                            // A later definition with the same name replaces the earlier mapping.
                            OperationalActionMapping[actDef.Name] = act;
                        }
                    }
                }
            }
        }

        public void SetAction(List<ActionDefinition> listAction)
        {
            this.SetOperationalAction(listAction);
            // Operational actions are mapped before the planner receives the definitions.
            Planner.AddActions(listAction);
        }

        public void SetTermination(List<ActionDefinition> listAction)
        {
            this.SetOperationalAction(listAction);
            Planner.AddTerminationActions(listAction);
        }

        public override void Init()
        {
            // Resolves ListScanActionName the same way as SetScanAction, adding to whatever
            // ListScanActions already holds.
            if (ListScanActionName != null)
            {
                foreach (var scanActionName in ListScanActionName)
                {
                    if (Autofac.DependencyInjection.Container.TryResolveKeyed(scanActionName, typeof(IScanAction), out var value))
                    {
                        var act = value as IScanAction;
                        if (act != null)
                        {
                            act.RealObject = RealObj;
                            act.AIAgent = this;
                            act.Init();
                            ListScanActions.Add(act);
                        }
                    }
                }
            }
            // Regular and termination definitions both go into OperationalActionMapping, so their
            // names share one key space.
            if (ActionDef != null)
            {
                //初始化
                if (ActionDef.ActionDefinitions != null)
                {
                    foreach (var actDef in ActionDef.ActionDefinitions)
                    {
                        if (Autofac.DependencyInjection.Container.TryResolveKeyed("default", typeof(ISROperationalAction), out var value))
                        {
                            var act = value as ISROperationalAction;
                            act.Name = actDef.Name;
                            act.Init(this);
                            if (act != null)
                            {
                                OperationalActionMapping[actDef.Name] = act;
                            }
                        }
                    }
                }
                if (ActionDef.TerminationActionDefinitions != null)
                {
                    //初始化
                    foreach (var actDef in ActionDef.TerminationActionDefinitions)
                    {
                        if (Autofac.DependencyInjection.Container.TryResolveKeyed("default", typeof(ISROperationalAction), out var value))
                        {
                            var act = value as ISROperationalAction;
                            act.Name = actDef.Name;
                            act.Init(this);
                            if (act != null)
                            {
                                OperationalActionMapping[actDef.Name] = act;
                            }
                        }
                    }
                }
            }
            // Runs last, after the scan actions and operational actions exist.
            Planner.Init(this);
        }


        public void Update()
        {
            // Reads the provider's first domain in enumeration order; with no domains the location
            // step is skipped.
            var domain = Provider.GetDomainDataByIndex(1);
            if (domain != null)
            {
                var traitLocation = domain.GetTraitData("Location");
                // Position and EulerAngles come from ObjectLocation when it is set, otherwise from
                // RealObj; nothing is written when the domain has no Location trait.
                traitLocation?.SetProperty("Position", ObjectLocation != null ? ObjectLocation.transform.position : RealObj.transform.position);
                if (traitLocation != null)
                {
                    traitLocation.SetProperty("EulerAngles", ObjectLocation != null ? ObjectLocation.transform.eulerAngles : RealObj.transform.eulerAngles);
                }
            }
            foreach (var item in ListScanActions)
            {
                item.Update();
            }
            // The controller updates after the planner in the same call, so it asks a planner that
            // has just been refreshed.
            Planner?.Update();
            Controller?.Update();
        }

        public override void Destroy()
        {
            // Controller.Destroy ends any current operational action before the planner is
            // destroyed.
            base.Destroy();

            Controller?.Destroy();

            Planner?.Destroy();
        }
    }
}
