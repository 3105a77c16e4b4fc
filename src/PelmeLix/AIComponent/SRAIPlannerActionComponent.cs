/*
 * Planner action component that exposes its configured action data and forwards current-action
 * queries to the entity's domain component, returning null when no domain component is attached.
 */
using Autofac;
using SRAIPlanner;
using UnityEngine;

namespace PelmeLix {
    /// <summary>
    /// SRAIPlanner的Action组件
    /// </summary>
    [RegisterAttribute]
    class SRAIPlannerActionComponent:SRComponentBase,ISRAIPlannerActionComponent {
	    /// <summary>
	    /// The as cast gives null when Propertys is not an action property, and GetActionData then
	    /// returns that null.
	    /// </summary>
	    private SRAIPlannerActionComponentProperty _property => Propertys as SRAIPlannerActionComponentProperty;
	    public ISROperationalAction GetCurOperationalAction()
	    {
		    return Agent.GetComponent<ISRAIPlannerDomainComponent>()?.GetCurOperationalAction();
	    }

	    public SRAIPlannerActionComponentProperty GetActionData() {
		    return _property;
	    }

	    public override string GetDependNugetInfo()
	    {
		    return string.Empty;
	    }
    }
}
