using System;

namespace ResBluePrint
{
    /// <summary>
    /// Each member has an explicit number, so renumbering one changes what any stored number maps
    /// to. New types should take the next free value after 19.
    /// </summary>
    public enum BluePrintType
    {
        /// <summary> 未知 </summary>
        Unknown = 0,

        /// <summary> 入口 </summary>
        Entry = 1,
        /// <summary> 动作 </summary>
        Action = 2,
        /// <summary> 异步动作 </summary>
        AsynAction = 3,
        /// <summary> 流程控制 </summary>
        Control_IF = 4,
        /// <summary> 循环 -while </summary>
        Control_WhileLoop = 5,
        /// <summary> 循环 -for </summary>
        Control_ForLoop = 6,
        /// <summary> 数据 </summary>
        DATA = 7,
        /// <summary> switch控制 </summary>
        Control_Switch = 8,

        /// <summary> 数据修改 </summary>
        Data_Setter = 9,
        /// <summary> 数据获取 </summary>
        Data_Gainer = 10,

        /// <summary> nodeID获取 </summary>
        NodeID_Gainer = 11,

        /// <summary> 脚本数据获取-数组 </summary>
        Util_ArrayListGainer = 12,
        /// <summary> 脚本数据获取-字典 </summary>
        Util_HashTableGainer = 13,

        /// <summary> 数据库数据管理 </summary>
        Data_Control = 14,

        /// <summary> 资源蓝图入口</summary>
        ResEntry=15,
        /// <summary> 资源蓝图自定义入口 </summary>
        ResExtendEntry = 16,
        /// <summary>
        /// Sequence control node.
        /// </summary>
        Control_Sequence = 17,

        //数学
        Math = 18,
        //类型转换节点
        Convert=19,
    }

    /// <summary> 数据类型 </summary>
    public enum DataVariableType
    {
        /// <summary> 整形 </summary>
        Variable_int = 0 ,
        /// <summary> 字符串 </summary>
        Variable_string = 1 ,
        /// <summary> 浮点型 </summary>
        Variable_float = 2 ,
        /// <summary> 布尔值 </summary>
        Variable_bool = 3 ,
        /// <summary>
        /// Three-component vector value.
        /// </summary>
        Variable_Vector3 = 4 ,
        /// <summary> 自定义类型 </summary>
        Variable_Struct = 5 ,
        /// <summary> 自定义接口 </summary>
        Variable_InterFace = 6 ,
    }

    /// <summary> 数据容器类型 </summary>
    public enum DataContainerType
    {
        /// <summary> 非容器 </summary>
        Container_Single = 0 ,
        /// <summary> 数组类型 </summary>
        Container_Arry = 1 ,
        /// <summary> hash类型 </summary>
        Container_Hash = 2 ,
        /// <summary> 容器-set类型 </summary>
        Container_Set = 3 ,
        /// <summary> 容器-字典类型 </summary>
        Container_Dic = 4 ,
    }
    /// <summary>
    /// 资源蓝图上下文环境
    /// </summary>
    public enum PlantformType
    {
        /// <summary>
        /// 客户端
        /// </summary>
        Client,
        /// <summary>
        /// 服务端
        /// </summary>
        Server,
        /// <summary>
        /// 资源端,获取对象是否只要进行特定的编辑脚本时候使用
        /// -用于决定QSP实体类中，某个参数是否显示在编辑器中
        /// </summary>
        ResClient
    }

    /// <summary>
    /// 资源蓝图-数据节点的上下文
    /// </summary>
    public enum BPContextType
    {
        /// <summary>
        /// 客户端
        /// </summary>
        Client,
        /// <summary>
        /// 服务端
        /// </summary>
        Server,
        /// <summary>
        /// 两端都有
        /// </summary>
        BothSides,
    }
}
