/*
 * Contract giving implementers a settable IPermanentProperty named data.
 */
namespace ResBluePrint
{
    /// <summary>
    /// 是否是持久化类型
    /// </summary>
    public interface IPermanentCom
    {
        IPermanentProperty data { get; set; }
    }
}
