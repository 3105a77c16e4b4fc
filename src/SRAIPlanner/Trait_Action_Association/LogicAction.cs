/*
 * Builds a planner action for one agent from an ActionDefinition and tracks whether its
 * preconditions currently hold. Init copies the parameter map from alias to trait-name list, turns
 * each precondition into a typed IActionCondition, and turns each effect into a typed
 * IActionEffect. The concrete class is resolved from the container by the property's type. Update
 * evaluates the stored conditions and sets IsReady, and EffectEffective applies the effects to the
 * trait objects captured at Init.
 */
using Autofac;
using System.Collections.Generic;

namespace SRAIPlanner
{
    /// <summary>
    /// 逻辑行为
    /// </summary>
    internal class LogicAction : ILogicAction
    {
        public string ActionName { get; set; }

        /// <summary>
        /// False until Update runs; after that, true only when every stored condition holds.
        /// </summary>
        public bool IsReady { get; private set; } = false;


        /// <summary>
        /// 优先级
        /// </summary>
        public int Priority { get; private set; } = 0;

        /// <summary>
        /// 实际的行为
        /// </summary>
        public ISROperationalAction OperationalAction;

        /// <summary>
        /// 使用的参数
        /// </summary>
        public Dictionary<string, List<string>> DicParameter = new Dictionary<string, List<string>>();

        /// <summary>
        /// 使用的前置命题
        /// </summary>
        public Dictionary<string, IActionCondition> DicCondition = new Dictionary<string, IActionCondition>();

        /// <summary>
        /// agent的影响
        /// </summary>
        public List<IActionEffect> ListAgentEffect = new List<IActionEffect>();

        /// <summary>
        /// 所属的智能体对象
        /// </summary>
        private ISRBaseAgent _agent;

        /// <summary>
        /// 创建条件
        /// </summary>
        /// <param name="cType"></param>
        /// <returns></returns>
        private IActionCondition CreateActionCondition(System.Type cType)
        {
            // EnumCondition is registered under System.Enum, so every enum type is mapped to that
            // key. Every other type, such as int or Vector3, is resolved by its exact type and
            // yields null when nothing is registered for it.
            IActionCondition value = null;
            if (cType != null && cType.IsEnum)
            {
                value = Autofac.DependencyInjection.Container.ResolveKeyed<IActionCondition>(typeof(System.Enum));
            }
            else
            {
                object obj;
                if (Autofac.DependencyInjection.Container.TryResolveKeyed(cType, typeof(IActionCondition), out obj))
                {
                    value = (IActionCondition)obj;
                }
            }

            return value;
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="actionDefinition"></param>
        private void InitParameter(ActionDefinition actionDefinition)
        {
            foreach (var item in actionDefinition.DicParameter)
            {
                // Stores the definition's lists by reference, not as copies. Add throws
                // ArgumentException on a key that is already present, so a second Init on the same
                // instance fails here.
                DicParameter.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// 初始化条件
        /// </summary>
        /// <param name="listCondition"></param>
        private void InitPreCondition(List<PreCondition> listCondition)
        {
            // A precondition that fails any check below is dropped without a log, so it never
            // takes part in Update.
            foreach (PreCondition item in listCondition)
            {
                //条件比较类型为两个数据
                if (item.ConditionValue == null)
                {
                    //查看参数的列表是否存在
                    if (DicParameter.ContainsKey(item.ValueA.ParameterName) && DicParameter.ContainsKey(item.ValueB.ParameterName))
                    {
                        // Each alias's trait-name list is resolved against the agent's own
                        // Provider. A null result means that domain isn't one of the agent's own.
                        SRAIDomainData domainDataA = _agent.Provider.GetDomainDataByTraitNameList(DicParameter[item.ValueA.ParameterName]);
                        SRAIDomainData domainDataB = _agent.Provider.GetDomainDataByTraitNameList(DicParameter[item.ValueB.ParameterName]);
                        //该特征域存在
                        if (domainDataA != null)
                        {
                            ITraitData traitDataA = domainDataA[item.ValueA.TraitName];
                            // pType stays null when the trait is missing. When the property is
                            // missing, TraitData.GetPropertyType logs a warning and returns null.
                            var pType = traitDataA == null ? null : traitDataA.GetPropertyType(item.ValueA.PropertyName);
                            //两个参数为不同域且该域存在
                            if (domainDataB != null)
                            {
                                if (domainDataA.HasTrait(item.ValueA.TraitName) && domainDataB.HasTrait(item.ValueB.TraitName))
                                {
                                    ITraitData traitDataB = domainDataB[item.ValueB.TraitName];
                                    var cType = traitDataB == null ? null : traitDataB.GetPropertyType(item.ValueB.PropertyName);
                                    //是同类型属性
                                    if (pType == cType)
                                    {
                                        // Reached only when both property types are identical, so
                                        // an int property against a float property creates no
                                        // condition. The condition class is then chosen by A's
                                        // type.
                                        var con = CreateActionCondition(pType);
                                        if (con != null)
                                        {
                                            con.Init(traitDataA, item.ValueA.PropertyName, traitDataB, item.ValueB.PropertyName, item.CmpType);
                                            DicCondition.Add(con.GUID, con);
                                        }
                                    }
                                }
                            }
                            //值在本域
                            else
                            {
                                // Domain B isn't in the agent's Provider, so B is treated as
                                // remembered data. The condition keeps B's trait-name list and the
                                // ValueB layer string, and finds the trait through the agent's
                                // view range each time it is evaluated.
                                if (domainDataA.HasTrait(item.ValueA.TraitName))
                                {
                                    var con = CreateActionCondition(pType);
                                    if (con != null)
                                    {
                                        con.Init(traitDataA, item.ValueA.PropertyName, DicParameter[item.ValueB.ParameterName], item.ValueB, item.CmpType, _agent);
                                        DicCondition.Add(con.GUID, con);
                                    }
                                }
                            }
                        }
                    }
                }
                //条件比较类型为数据和值
                else
                {
                    //存在该参数
                    if (DicParameter.ContainsKey(item.ValueA.ParameterName))
                    {
                        // With a fixed value, only A's alias has to be a known parameter.
                        SRAIDomainData domainData = _agent.Provider.GetDomainDataByTraitNameList(DicParameter[item.ValueA.ParameterName]);
                        //当前域存在
                        if (domainData != null)
                        {
                            ITraitData traitData = domainData[item.ValueA.TraitName];
                            //属性类型
                            var pType = traitData == null ? null : traitData.GetPropertyType(item.ValueA.PropertyName);
                            // The value's declared type must equal the property's type exactly. An
                            // int value against a float property skips the precondition.
                            if (pType == item.ConditionValue.ValueType)
                            {
                                var con = CreateActionCondition(pType);
                                if (con != null)
                                {
                                    con.Init(traitData, item.ValueA.PropertyName, item.ConditionValue, item.CmpType);
                                    DicCondition.Add(con.GUID, con);
                                }
                            }
                        }
                        //当前域不存在则认为是记忆值
                        else
                        {
                            // With no local domain, the precondition is treated as memory. The
                            // condition class is picked from the fixed value's type because no
                            // property is at hand yet.
                            var proType = item.ConditionValue.ValueType;
                            var con = CreateActionCondition(proType);
                            if (con != null)
                            {
                                con.Init(DicParameter[item.ValueA.ParameterName], item.ValueA, item.ConditionValue, item.CmpType, _agent);
                                DicCondition.Add(con.GUID, con);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 初始化效果
        /// </summary>
        /// <param name="actionDefinition"></param>
        private void InitEffect(ActionDefinition actionDefinition)
        {
            // Each effect goes through the same chain as a precondition: alias to trait-name list,
            // list to domain, trait to property type, then that type to a registered effect class
            // (float, int and Vector3 are registered here). An unknown alias, a missing domain or
            // trait, or an unregistered type drops the effect.
            foreach (SREffect item in actionDefinition.ListActionEffect)
            {
                List<string> listDomain;
                if (DicParameter.TryGetValue(item.TraitAlias, out listDomain))
                {
                    SRAIDomainData domainData = _agent.Provider.GetDomainDataByTraitNameList(DicParameter[item.TraitAlias]);
                    if (domainData != null)
                    {
                        ITraitData traitData = domainData[item.TraitName];
                        var cType = traitData == null ? null : traitData.GetPropertyType(item.PropertyName);

                        if (cType != null)
                        {
                            object obj = null;
                            IActionEffect effect = null;
                            if (Autofac.DependencyInjection.Container.TryResolveKeyed(cType, typeof(IActionEffect), out obj))
                            {
                                effect = obj as IActionEffect;
                                if (effect != null)
                                {
                                    // The effect keeps this trait object itself, so Effective
                                    // later writes straight into it.
                                    effect.Init(traitData, item.PropertyName, item.CMPType, item.Value);
                                }

                                ListAgentEffect.Add(effect);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据行为初始化行为
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="actionDef"></param>
        public void Init(ISRBaseAgent agent, ActionDefinition actionDef)
        {
            ActionName = actionDef.Name;
            Priority = actionDef.Priority;
            _agent = agent;

            // OperationalAction stays null when the agent has no mapping under the action's name.
            if (agent.OperationalActionMapping.TryGetValue(actionDef.Name, out ISROperationalAction operationalAction))
            {
                OperationalAction = operationalAction;
            }

            // Parameters must be copied first, because conditions and effects resolve their
            // aliases through DicParameter and the agent's Provider set just above.
            InitParameter(actionDef);

            InitPreCondition(actionDef.ListComparison);

            InitEffect(actionDef);
        }

        /// <summary>
        /// Effect生效
        /// </summary>
        public void EffectEffective()
        {
            // Effects run in definition order, so effects on one property compose. For example,
            // ADD 2 followed by EQUAL 5 leaves 5.
            foreach (var item in ListAgentEffect)
            {
                item.Effective();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Starts true, so an action with no stored conditions is always ready.
            bool isReady = true;
            foreach (var item in DicCondition)
            {
                // The &= operator evaluates every condition even after one fails, so each memory
                // condition refreshes its looked-up trait on every Update.
                isReady &= item.Value.GetComparingResults();
            }

            IsReady = isReady;
        }
    }
}
