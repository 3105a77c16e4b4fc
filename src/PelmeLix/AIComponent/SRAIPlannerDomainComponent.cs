/*
 * Builds and runs a planning agent for the owning entity from two sources: the domain list in this
 * component's property and the action lists read from the sibling action component. LoadingData
 * seeds a default domain when none is configured, OnAllLoadFinish caches the slot component, and
 * Active turns domains, traits, actions and termination actions into planner objects before
 * initializing the agent. The created agent is the state shared by Update, SetTraitProperty,
 * GetTraitProperty and GetCurOperationalAction, which all do nothing or return null while no agent
 * exists.
 */
using System;
using System.Collections.Generic;
using Autofac;
using SRAIPlanner;
using PelmeLix.SlotComponent;
using UnityEngine;

namespace PelmeLix {
    /// <summary>
    /// SRAIPlanner的Domain组件
    /// </summary>
    [RegisterAttribute]
    class SRAIPlannerDomainComponent : SRComponentBase,ISRAIPlannerDomainComponent {
	    private ISRBaseAgent _aiAgent;
	    private SRAIDomainProvider _provider;
	    private ISlotComponent _slot;

	    private SRAIPlannerDomainComponentProperty _property => Propertys as SRAIPlannerDomainComponentProperty;

	    public override void Init() {
		    base.Init();
	    }

		public override void LoadingData() {
		    base.LoadingData();
		    // The default is added only when the property exists and its domain list is empty, so
		    // a configured list is kept as it is. The default is one domain named Agent with an
		    // empty Agent trait and a Location trait holding Position = Vector3.zero.
		    if (_property!=null&&_property.ListDomain.Count==0)
		    {
				SRAIDomainData domain=new SRAIDomainData();
		        domain.Name = "Agent";
		        domain.TraitData = new List<SRAITraitData>();
		        domain.TraitData.Add(new SRAITraitData()
		        {
			        Name = "Agent",

		        });
		        domain.TraitData.Add(new SRAITraitData()
		        {
			        Name = "Location",
			        ListTraitProperty = new List<SRTraitProperty>()
			        {
				        new SRTraitProperty()
				        {
					        Name = "Position",
					        Type = PropertyType.Vector3,
					        Value = Vector3.zero
				        }
			        }
		        });
			    _property.ListDomain.Add(domain);
		    }
	    }

	    public override void OnAllLoadFinish() {
		    // Cached once all components have loaded; Active reads it to resolve Location slots
		    // and skips that lookup when it is null.
		    _slot = Agent.GetComponent<ISlotComponent>();
		    base.OnAllLoadFinish();
	    }

		public override void Active() {
		    base.Active();

		    // Each activation builds a new agent from the entity's real object; its provider is
		    // where the domains and traits below are registered.
		    _aiAgent = new SRBaseAgent(Agent.AgentRealObj);
		    _provider = _aiAgent.Provider;

		    foreach (var domain in _property.ListDomain)
		    {
			    var domainData = _provider.AddDomainData(domain.Name);
			    foreach (var trait in domain.TraitData)
			    {
				    var traitData = domainData.AddTraitData(trait.Name,null);
				    // Only a trait named exactly Location is checked for a slot. Its Slot property
				    // must hold a string slot name, because the cast throws for any other non-null
				    // type. When the slot is found, its transform's game object becomes the
				    // agent's location.
				    if (_slot!=null && trait.Name == "Location")
				    {
					    var slotProp =trait.ListTraitProperty.Find(p => p.Name == "Slot");
					    if (slotProp != null)
					    {
						    var slotObj = _slot.GetSlotObjectByName((string)slotProp.Value);
						    if (slotObj != null)
						    {
							    _aiAgent.ObjectLocation = slotObj.SlotTransform.gameObject;
						    }
					    }
				    }
				    foreach (var tp in trait.ListTraitProperty)
				    {
					    traitData.AddProperty(tp.Name,tp.Value);
				    }
			    }
			   
		    }

		    // Actions come from the sibling action component; when it or its property is missing,
		    // the agent gets only its domains.
		    var actionData = Agent.GetComponent<ISRAIPlannerActionComponent>();
		    if (actionData != null)
		    {
			    var property=actionData.GetActionData();
			    if (property != null)
			    {
				    _aiAgent.ListScanActionName = property.ListScanActionPer;
				    foreach (var sData in property.ListSRActionData)
				    {
					    ActionDefinition actionDefinition=new ActionDefinition();
					    actionDefinition.Name = sData.ActionName;
					    actionDefinition.Priority = sData.Priority;
					    foreach (var aPara in sData.ListActionParameters)
					    {
						    // A parameter name is registered only on its first occurrence and
						    // later entries with the same name are ignored, so for A:[Self]
						    // followed by A:[Target] the definition keeps A -> [Self].
						    if (!actionDefinition.DicParameter.ContainsKey(aPara.Name))
						    {
							    actionDefinition.DicParameter.Add(aPara.Name,new List<string>());
							    List<string> targetList=actionDefinition.DicParameter[aPara.Name];
							    foreach (var str in aPara.TraitName)
							    {
								    targetList.Add(str);
							    }
						    }
					    }

					    foreach (var condition in sData.ListPreConditions)
					    {
						    PreCondition preCondition=new PreCondition();
						    preCondition.ValueA = new LayerString();
						    preCondition.ValueA.ParameterName=condition.ValueA.TraitAlias;
						    preCondition.ValueA.TraitName=condition.ValueA.TraitName;
						    preCondition.ValueA.PropertyName=condition.ValueA.PropertyName;
						    // A PropertyList condition compares two trait properties, so ValueB is
						    // filled and ConditionValue stays unset; any other type compares
						    // ValueA with a constant.
						    if (condition.ConditionValue.ValueType == PropertyType.PropertyList)
						    {
							    preCondition.ValueB = new LayerString();
							    preCondition.ValueB.ParameterName=condition.ValueB.TraitAlias;
							    preCondition.ValueB.TraitName=condition.ValueB.TraitName;
							    preCondition.ValueB.PropertyName=condition.ValueB.PropertyName;
						    }
						    else
						    {
							    preCondition.ConditionValue = new SRConditionValue();
							    // Only Int32, Float, String and Vector3 map to a System.Type; any
							    // other kind leaves ValueType at its default while Value is still
							    // copied.
							    switch (condition.ConditionValue.ValueType)
							    {
								    case PropertyType.Int32:
									    preCondition.ConditionValue.ValueType= typeof(Int32);
									    break;
											
								    case PropertyType.Float:
									    preCondition.ConditionValue.ValueType= typeof(float);
									    break;
								    case PropertyType.String:
									    preCondition.ConditionValue.ValueType= typeof(string);
									    break;
								    case PropertyType.Vector3:
									    preCondition.ConditionValue.ValueType= typeof(Vector3);
									    break;
							    }

							    preCondition.ConditionValue.Value = condition.ConditionValue.Value;
						    }
						    // Enum casts keep the numeric value, so each configured comparison and
						    // compute kind must share its number with the matching planner enum
						    // member.
						    preCondition.CmpType = (CompareType)condition.CmpType;

						    actionDefinition.ListComparison.Add(preCondition);
					    }

					    foreach (var effect in sData.ListEffects)
					    {
						    SREffect sEffect=new SREffect();
						    sEffect.TraitAlias = effect.TraitAliasName;
						    sEffect.TraitName = effect.TraitName;
						    sEffect.PropertyName = effect.PropertyName;
						    sEffect.CMPType = (ComputeType)effect.CPTType;
						    sEffect.Value = effect.Value;
						    actionDefinition.ListActionEffect.Add(sEffect);
					    }

					    _aiAgent.ActionDef.ActionDefinitions.Add(actionDefinition);
				    }
				    
				    // Termination actions are built like ordinary actions but without Priority or
				    // effects, and they go into TerminationActionDefinitions.
				    foreach (var sData in property.ListSRTerminalActionData)
				    {
					    ActionDefinition actionDefinition=new ActionDefinition();
					    actionDefinition.Name = sData.ActionName;
					    foreach (var aPara in sData.ListActionParameters)
					    {
						    if (!actionDefinition.DicParameter.ContainsKey(aPara.Name))
						    {
							    actionDefinition.DicParameter.Add(aPara.Name,new List<string>());
							    List<string> targetList=actionDefinition.DicParameter[aPara.Name];
							    foreach (var str in aPara.TraitName)
							    {
								    targetList.Add(str);
							    }
						    }
					    }

					    foreach (var condition in sData.ListPreConditions)
					    {
						    PreCondition preCondition=new PreCondition();
						    preCondition.ValueA = new LayerString();
						    preCondition.ValueA.ParameterName=condition.ValueA.TraitAlias;
						    preCondition.ValueA.TraitName=condition.ValueA.TraitName;
						    preCondition.ValueA.PropertyName=condition.ValueA.PropertyName;
						    if (condition.ConditionValue.ValueType == PropertyType.PropertyList)
						    {
							    preCondition.ValueB = new LayerString();
							    preCondition.ValueB.ParameterName=condition.ValueB.TraitAlias;
							    preCondition.ValueB.TraitName=condition.ValueB.TraitName;
							    preCondition.ValueB.PropertyName=condition.ValueB.PropertyName;
						    }
						    else
						    {
							    preCondition.ConditionValue = new SRConditionValue();
							    switch (condition.ConditionValue.ValueType)
							    {
								    case PropertyType.Int32:
									    preCondition.ConditionValue.ValueType= typeof(Int32);
									    break;
											
								    case PropertyType.Float:
									    preCondition.ConditionValue.ValueType= typeof(float);
									    break;
								    case PropertyType.String:
									    preCondition.ConditionValue.ValueType= typeof(string);
									    break;
								    case PropertyType.Vector3:
									    preCondition.ConditionValue.ValueType= typeof(Vector3);
									    break;
							    }

							    preCondition.ConditionValue.Value = condition.ConditionValue.Value;
						    }
						    preCondition.CmpType = (CompareType)condition.CmpType;

						    actionDefinition.ListComparison.Add(preCondition);
					    }

					    _aiAgent.ActionDef.TerminationActionDefinitions.Add(actionDefinition);
				    }
			    }
			    
		    }

		    // Init is called only after every domain, trait and definition has been added to the
		    // agent, and StartUpdate follows it.
		    _aiAgent.Init();
		    StartUpdate();
	    }

	    public override void Destroy() {
		    base.Destroy();
		    if (_aiAgent != null)
		    {
			    _aiAgent.Destroy();
		    }

		    // Clearing the reference turns Update, the trait accessors and GetCurOperationalAction
		    // into no-ops until Active runs again.
		    _aiAgent = null;
	    }

	    public override void Update(float deltaTime) {
		    base.Update(deltaTime);
		    _aiAgent?.Update();
	    }

	    /// <summary>
	    /// 修改AIPlanner特性的属性
	    /// </summary>
	    /// <param name="domainName">领域名</param>
	    /// <param name="traitName">特性名</param>
	    /// <param name="propertyName">属性名</param>
	    /// <param name="value">要修改的值</param>
	    public void SetTraitProperty(string domainName, string traitName, string propertyName, object value) {
		    if (_aiAgent!=null)
		    {
			    // The null-conditional chain gives null when there is no domain result, and any
			    // miss makes this call a silent no-op.
			    var trait = _aiAgent.Provider[domainName]?[traitName];

			    if (trait!=null)
			    {
				    if (trait.IsPropertyExist(propertyName))
				    {
					    // The value must already be an instance of the declared property type and
					    // is never converted, so a boxed int 5 for a float property, or a null
					    // value, is dropped without notice.
					    if (trait.GetPropertyType(propertyName).IsInstanceOfType(value))
					    {
						    trait.SetProperty(propertyName,value);
					    }
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// 获取SRAIPlanner 的Trait特性
	    /// </summary>
	    /// <param name="domainName">领域名</param>
	    /// <param name="traitName">特性名</param>
	    /// <param name="propertyName">属性名</param>
	    /// <returns></returns>
	    public object GetTraitProperty(string domainName, string traitName, string propertyName)
	    {
		    object retValue=null;
		    // retValue stays null when there is no agent or a lookup gives null; otherwise it
		    // holds what TryGetProperty writes, and the bool that call returns is not checked.
		    ITraitData target=_aiAgent?.Provider[domainName]?[traitName];
		    if (target != null)
		    {
			    target.TryGetProperty(propertyName, out retValue);
			    return retValue;
		    }

		    return retValue;
	    }

	    public ISROperationalAction GetCurOperationalAction()
	    {
		    return _aiAgent?.Controller.OperationalAction;
	    }

	    public override string GetDependNugetInfo()
	    {
		    return string.Empty;
	    }
    }
}
