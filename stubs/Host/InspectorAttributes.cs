// Stand-in for the host editor's inspector attributes and Lua export enums (the host application is not here).
// They only carry their values; the host's editor reads them to build its inspector windows.
using System;

namespace InspectorAttribute
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomInspectorWindowItem : Attribute
    {
        public string CustomWindowItemClassName;
        public string name;
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CustomInspectorProperty : Attribute
    {
        public string CustomPropertyUIClassName;
        public string name;
    }
}

namespace AgentAttributeInCSharp
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class AgentAttriInFunction : Attribute
    {
        public LuaInterface.LUAACCESSTYPE LuaAccess;
        public LuaInterface.FUNCNETPRO FuncNetPro;
    }
}

namespace AgentAttribute
{
    /// <summary>The same host attributes under the namespace the Core inspector wrappers import.</summary>
    public class CustomInspectorWindowItem : InspectorAttribute.CustomInspectorWindowItem { }

    public class CustomInspectorProperty : InspectorAttribute.CustomInspectorProperty { }
}

namespace LuaInterface
{
    public enum LUAACCESSTYPE { READONLY, WRITEABLE }
    public enum FUNCNETPRO { CLIENT, SERVER, ALL }
}
