/*
 * Base for the typed conditions that LogicAction evaluates to decide readiness. One of four Init
 * overloads stores the operands and sets ConditionType to 0 (data against data), 1 (data against a
 * fixed value), 2 (data against memory) or 3 (memory against a value). Each subclass's
 * GetComparingResults branches on that code. The memory modes call GetMemoryTraitData on every
 * evaluation and write the trait they find into DataA or DataB, so those fields can change between
 * calls.
 */
using System;
using System.Collections.Generic;

namespace SRAIPlanner
{
    /// <summary>
    /// 命题
    /// </summary>
    internal abstract class ActionCondition: IActionCondition
    {
        /// <summary>
        /// 条件比较类型为两个数据时使用
        /// </summary>
        public ITraitData DataA;

        /// <summary>
        /// Name of the property read from DataA. In mode 3 it is overwritten with
        /// TraitLayerString.PropertyName before each comparison.
        /// </summary>
        public string DataAProperty;

        /// <summary>
        /// 条件比较类型为两个数据时使用
        /// </summary>
        public ITraitData DataB;

        /// <summary>
        /// Name of the property read from DataB. In mode 2 it is overwritten with
        /// TraitLayerString.PropertyName before each comparison.
        /// </summary>
        public string DataBProperty;

        /// <summary>
        /// 记忆数据使用的特征名称列表
        /// </summary>
        public List<string> ListTraitName = new List<string>();

        /// <summary>
        /// A new id for each instance. LogicAction keys its condition dictionary by it.
        /// </summary>
        public string GUID { get; } = System.Guid.NewGuid().ToString();

        /// <summary>
        /// 条件比较类型为值和数据时使用
        /// </summary>
        public SRConditionValue ConditionValue;

        /// <summary>
        /// 条件比较类型
        /// </summary>
        public byte ConditionType;

        /// <summary>
        /// 主要用于记忆倒数据
        /// </summary>
        public ISRBaseAgent Agent;
        /// <summary>
        /// In the memory modes, TraitName picks the trait inside the found domain and PropertyName
        /// picks the property to compare.
        /// </summary>
        public LayerString TraitLayerString;
        public CompareType CmpType;

        public abstract bool GetComparingResults();

        /// <summary>
        /// A和B都是数据
        /// </summary>
        public virtual void Init(ITraitData traitA,string traitAPropertyName, ITraitData traitB, string traitBPropertyName, CompareType cmpType)
        {
            this.DataA = traitA;
            this.DataAProperty = traitAPropertyName;
            this.DataB = traitB;
            this.DataBProperty = traitBPropertyName;
            this.CmpType = cmpType;
            ConditionType = 0;
        }

        /// <summary>
        /// A是数据，B是值
        /// </summary>
        public virtual void Init(ITraitData traitA, string traitAPropertyName, SRConditionValue value, CompareType cmpType)
        {
            this.DataA = traitA;
            this.DataAProperty = traitAPropertyName;
            this.ConditionValue = value;
            this.CmpType = cmpType;
            ConditionType = 1;
        }

        /// <summary>
        /// A是数据，B是记忆
        /// </summary>
        public virtual void Init(ITraitData traitA, string traitAPropertyName, List<string> listBTraitName, LayerString traitBLayerString, CompareType cmpType, ISRBaseAgent agent = null)
        {
            this.DataA = traitA;
            this.DataAProperty = traitAPropertyName;
            this.ListTraitName = listBTraitName;
            this.TraitLayerString = traitBLayerString;
            this.CmpType = cmpType;
            this.Agent = agent;
            ConditionType = 2;
        }

        /// <summary>
        /// A是记忆，B是值
        /// </summary>
        public virtual void Init(List<string> listATraitName, LayerString traitALayerString, SRConditionValue value, CompareType cmpType, ISRBaseAgent agent = null)
        {
            this.ListTraitName = listATraitName;
            this.TraitLayerString = traitALayerString;
            this.ConditionValue = value;
            this.CmpType = cmpType;
            this.Agent = agent;
            ConditionType = 3;
        }

        /// <summary>
        /// 获取记忆数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="listTraitName"></param>
        /// <param name="traitName"></param>
        /// <returns></returns>
        public bool GetMemoryTraitData(ref ITraitData data, List<string> listTraitName, string traitName)
        {
            // Agent is set only by the two memory overloads, and the subclasses call this method
            // only from those modes.
            if (listTraitName != null && !string.IsNullOrEmpty(traitName))
            {
                SRAIDomainData domain = Agent.ViewRangeAgent.GetViewRangeDomainDataByTraitNameList(listTraitName);
                if(domain!=null)
                {
                    data = domain.GetTraitData(traitName);
                    // Returns true once a domain is found, even if that domain holds no trait by
                    // this name. Callers therefore still check the written data for null, as the
                    // subclasses do.
                    return true;
                }
                
            }
            // On false, data is left untouched, so DataA or DataB keeps whatever it held before.
            return false;
        }


    }
}
