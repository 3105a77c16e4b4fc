namespace PelmeLix
{
    /// <summary>
    /// 业务场景组件接口
    /// </summary>
    public interface IResScenesComponent : ISRServiceResComponent
    {
    }
}
