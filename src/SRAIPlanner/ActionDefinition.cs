/*
 * Plain data types that describe planner actions: each ActionDefinition holds a priority, a name,
 * named parameter lists, a list of preconditions and a list of effects, and AgentActionDefinition
 * groups an agent's regular and termination actions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SRAIPlanner
{
    public class LayerString
    {
        public string ParameterName;
        public string TraitName;
        public string PropertyName;
    }

    /// <summary>
    /// Keeps the runtime type alongside a boxed value, so a reader can check what Value holds.
    /// </summary>
    public class SRConditionValue
    {
        public System.Type ValueType;
        public object Value;
    }

    public class PreCondition
    {
        public LayerString ValueA;
        public LayerString ValueB;
        public SRConditionValue ConditionValue;
        public CompareType CmpType;
    }

    public class SREffect
    {
        public string TraitAlias;
        public string TraitName;
        public string PropertyName;
        public ComputeType  CMPType;
        public object Value;
    }

    public class ActionDefinition
    {
        public int Priority;
        public string Name = "";
        public Dictionary<string, List<string>> DicParameter = new Dictionary<string, List<string>>();
        public List<PreCondition> ListComparison = new List<PreCondition>();
        public List<SREffect> ListActionEffect = new List<SREffect>();
    }

    /// <summary>
    /// SRBaseAgent.Init creates one operational action for each entry in both lists; the setters
    /// can replace a list with null, which Init skips.
    /// </summary>
    public class AgentActionDefinition
    {
        public List<ActionDefinition> ActionDefinitions
        {
            get { return m_ActionDefinitions; }
            set { m_ActionDefinitions = value; }
        }
        public List<ActionDefinition> TerminationActionDefinitions
        {
            get { return m_TerminationActionDefinitions; }
            set { m_TerminationActionDefinitions = value; }
        }

        private List<ActionDefinition> m_ActionDefinitions = new List<ActionDefinition>();
        private List<ActionDefinition> m_TerminationActionDefinitions = new List<ActionDefinition>();

    }
}
