using UnityEngine;
namespace SRAIPlanner
{
    /// <summary>
    /// 比较类型
    /// </summary>
    public enum CompareType
    {
        /// <summary>
        /// The members have explicit numbers, so reordering them does not change their values.
        /// </summary>
        NOEQUAL = 0,
        EQUAL = 1,
        GREATE = 2,
        LESS = 3,
    }

    /// <summary>
    /// 运算类型
    /// </summary>
    public enum ComputeType
    {
        /// <summary>
        /// These are operations applied by IActionEffect, not comparisons. EQUAL assigns the value,
        /// while ADD and MINUS change the property by it.
        /// </summary>
        ADD = 0,
        MINUS = 1,
        EQUAL = 2,
    }

    /// <summary>
    /// 行动条件比较
    /// </summary>
    public interface IActionCondition
    {
        /// <summary>
        /// AI条件GUID
        /// </summary>
        string GUID { get; }

        /// <summary>
        /// 初始化（TraitA 属性和 TraitB属性 比较，参数判断成立是否符合是否）
        /// </summary>
        /// <param name="traitA">被判断的A特征</param>
        /// <param name="traitAPropertyName">判断的A特征数据属性名称</param>
        /// <param name="traitB">被判断的B特征</param>
        /// <param name="traitBPropertyName">被判断的B特征属性名称</param>
        /// <param name="cmpType">比较类型</param>
        void Init(ITraitData traitA, string traitAPropertyName, ITraitData traitB, string traitBPropertyName, CompareType cmpType);
        /// <summary>
        /// 初始化（TraitA 属性和 设定的值 比较，话参数判断成立是否符合是否）
        /// </summary>
        /// <param name="traitA">被判断的A特征</param>
        /// <param name="traitAPropertyName">判断的A特征数据属性名称</param>
        /// <param name="value">被判断的B特征</param>
        /// <param name="cmpType">比较类型</param>
        void Init(ITraitData traitA, string traitAPropertyName, SRConditionValue value, CompareType cmpType);
        /// <summary>
        /// 初始化（TraitA 域内全部属性的查询  和 trait B 属性 比较，话参数判断成立是否符合是否）
        /// </summary>
        /// <param name="traitA">被判断的A特征</param>
        /// <param name="traitAPropertyName">判断的A特征数据属性名称</param>
        /// <param name="listBTraitName">TraitB 特征名称关联</param>
        /// <param name="traitBLayerString">TraitB 特征搜索域</param>
        /// <param name="cmpType">比较类型</param>
        void Init(ITraitData traitA, string traitAPropertyName, System.Collections.Generic.List<string> listBTraitName, LayerString traitBLayerString, CompareType cmpType, ISRBaseAgent agent = null);
        /// <summary>
        /// 初始化（TraitA 属性和 设定的值 比较，话参数判断成立是否符合是否）
        /// </summary>
        /// <param name="listATraitName">TraitA 特征名称</param>
        /// <param name="traitALayerString">TraitA 特征搜索域</param>
        /// <param name="value">被判断的B特征</param>
        /// <param name="cmpType">比较类型</param>
        void Init(System.Collections.Generic.List<string> listATraitName, LayerString traitALayerString, SRConditionValue value, CompareType cmpType, ISRBaseAgent agent = null);

        /// <summary>
        ///  比较是否成功
        /// </summary>
        /// <returns>结果</returns>
        bool GetComparingResults();

        /// <summary>
        ///  比较是否成功
        /// </summary>
        /// <returns>结果</returns>
        bool GetMemoryTraitData(ref ITraitData data, System.Collections.Generic.List<string> listTraitName, string traitName);
    }

    /// <summary>
    /// 行动影响 通过特征数据的能够对特征数据产生修改
    /// </summary>
    public interface IActionEffect
    {

        /// <summary>
        /// 初始化,traitA中的属性 运算对应的符号 值/traitB中的值
        /// </summary>
        /// <param name="traitA">用于运算的特征A</param>
        /// <param name="traitAPropertyName">用于运算的特征A的属性名称</param>
        /// <param name="cmpType">运算符 等于，相加， 相减</param>
        /// <param name="value">运算值</param>
        void Init(ITraitData traitA, string traitAPropertyName, ComputeType cmpType, object value);

        /// <summary>
        /// 执行运算
        /// </summary>
        void Effective();
    }

    /// <summary>
    /// SRBaseAgent.Update calls the controller's Update last, after the scan actions and the
    /// planner have run for the frame.
    /// </summary>
    public interface IController
    {
        ISRBaseAgent Agent { get; }

        ILogicAction CurrentLogicAction { get; }
        ISROperationalAction OperationalAction { get; }

        void Update();
        void Destroy();
    }

    /// <summary>
    /// 逻辑行为
    /// </summary>
    public interface ILogicAction
    {
        /// <summary>
        /// LogicAction copies this from the definition name. The planner also uses that name as its
        /// dictionary key, so the first definition with a given name is the one kept.
        /// </summary>
        string ActionName { get; set; }

        /// <summary>
        /// 检测并判定行为是否能够执行(先验条件)
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// 优先级
        /// </summary>

        int Priority { get; }

        /// <summary>
        /// 操作，控制对象执行行动
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="actionDef"></param>
        void Init(ISRBaseAgent agent, ActionDefinition actionDef);

        /// <summary>
        /// 行动生效
        /// </summary>
        void EffectEffective();

        /// <summary>
        /// This recomputes IsReady. SRAgentActionPlanner calls Update on each action right before
        /// it reads IsReady in the same frame.
        /// </summary>
        void Update();
    }

    /// <summary>
    /// SRAIObject
    /// </summary>
    public interface ISRAIPlannerObject
    {
        /// <summary>
        /// 实体对象(真实的游戏物体)
        /// </summary>
        GameObject RealObj { get; }

        /// <summary>
        /// This is the domain source that conditions, effects and view-range lookups use to resolve
        /// parameter trait lists into SRAIDomainData.
        /// </summary>
        SRAIDomainProvider Provider { get; set; }

        void Init();
        void Destroy();
    }

    /// <summary>
    /// AI计划器接口
    /// </summary>
    public interface ISRAgentActionPlanner
    {
        /// <summary>
        /// SRAgentActionPlanner reads agent.ActionDef here, and both definition lists must be
        /// non-null. The agent's OperationalActionMapping should be filled first, because each
        /// LogicAction looks up its operational action by name during Init.
        /// </summary>
        void Init(ISRBaseAgent agent);

        void Destroy();

        /// <summary>
        /// 添加行为到行动队列
        /// </summary>
        /// <param name="def"></param>
        void AddAction(ActionDefinition def);
        void AddActions(System.Collections.Generic.List<ActionDefinition> listdef);
        /// <summary>
        /// In SRAgentActionPlanner, once any termination action is ready, planning stops for good
        /// and that action is always the one returned.
        /// </summary>
        void AddTerminationAction(ActionDefinition def); //添加终止行为
        void AddTerminationActions(System.Collections.Generic.List<ActionDefinition> listdef); //添加终止行为

        /// <summary>
        /// 计划器做计划操作
        /// </summary>
        void Update();

        /// <summary>
        /// 获取最优的Action
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        bool GetOptimalAction(out ILogicAction action);
    }

    /// <summary>
    /// This is the set of other agents this agent can see. It holds no duplicates and keeps
    /// insertion order.
    /// </summary>
    public interface ISRAgentViewRange
    {
        /// <summary>
        /// 添加视域中的Agent
        /// </summary>
        /// <param name="agent"></param>
        void AddViewRangeAgent(ISRBaseAgent agent);
        /// <summary>
        ///  删除视域中制定的Agent
        /// </summary>
        /// <param name="agent"></param>
        void RemoveViewRangeAgent(ISRBaseAgent agent);
        /// <summary>
        ///  删除全部的Agent
        /// </summary>
        void RemoveAllViewRangeAgent();
        /// <summary>
        /// 遍历
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IEnumerator<ISRBaseAgent> GetEnumerator();

        /// <summary>
        /// Returns the first matching domain, in insertion order, across the visible agents.
        /// Returns null when none matches.
        /// </summary>
        SRAIDomainData GetViewRangeDomainDataByTraitNameList(System.Collections.Generic.List<string> listTraitName);
    }


    /// <summary>
    /// 基础智能体接口
    /// </summary>
    public interface ISRBaseAgent : ISRAIPlannerObject
    {
        /// <summary>
        /// 控制器
        /// </summary>
        IController Controller { get; set; }
        /// <summary>
        /// 规划器
        /// </summary>
        ISRAgentActionPlanner Planner { get; set; }

        /// <summary>
        /// 视野
        /// </summary>
        ISRAgentViewRange ViewRangeAgent { get; set; }

        /// <summary>
        /// 对象所在的世界坐标位置
        /// </summary>
        GameObject ObjectLocation { get; set; }

        /// <summary>
        /// 当前Agent所能执行的所有行为列表
        /// </summary>
        AgentActionDefinition ActionDef { get; set; }


        /// <summary>
        /// Each name is a keyed container registration for IScanAction. Names with no registration
        /// are skipped.
        /// </summary>
        System.Collections.Generic.List<string> ListScanActionName { get; set; }
        /// <summary>
        /// Action名称和控制器映射
        /// </summary>
        System.Collections.Generic.Dictionary<string, ISROperationalAction> OperationalActionMapping { get; set; }

        void Update();
        /// <summary>
        /// Operational actions are built before the logic actions, so that LogicAction.Init can
        /// find them by name.
        /// </summary>
        void SetAction(System.Collections.Generic.List<ActionDefinition> listAction);
        void SetTermination(System.Collections.Generic.List<ActionDefinition> listAction);
    }
}
