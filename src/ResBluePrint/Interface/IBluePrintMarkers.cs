namespace ResBluePrint
{
    /// <summary> 蓝图节点类标记：其带BluePrint特性的方法为蓝图节点 </summary>
    public interface IBluePrintCom { }

    /// <summary> 数学节点 </summary>
    public interface IBluePrintMath { }

    /// <summary> 事件节点 </summary>
    public interface IBluePrintEvent { }

    /// <summary> 转换节点 </summary>
    public interface IBluePrintConvert { }

    /// <summary> 常驻属性 </summary>
    public interface IPermanentProperty { }

    /// <summary> 蓝图所属代理 </summary>
    public interface IBlueAgent { }
}
