using SRAIPlanner;

namespace PelmeLix
{
    /// <summary>
    /// A trait value is addressed by the triple of domain, trait and property. Values travel as
    /// object, so the result of GetTraitProperty must be cast back to the type that was set.
    /// </summary>
    public interface ISRAIPlannerDomainComponent : ISRServiceResComponent
	{
        /// <summary>
        /// 设置性状属性
        /// </summary>
        /// <param name="domainName">域名称</param>
        /// <param name="traitName">性状名称</param>
        /// <param name="propertyName">属性名称</param>
        /// <param name="value">要设置的属性值</param>
        void SetTraitProperty(string domainName, string traitName, string propertyName, object value);

        /// <summary>
        /// 获取性状属性
        /// </summary>
        /// <param name="domainName">域名称</param>
        /// <param name="traitName">性状名称</param>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        object GetTraitProperty(string domainName, string traitName, string propertyName);

        /// <summary>
        /// 获取当前操作
        /// </summary>
        /// <returns></returns>
        ISROperationalAction GetCurOperationalAction();
    }
}
