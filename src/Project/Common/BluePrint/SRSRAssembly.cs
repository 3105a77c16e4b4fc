using System.Reflection;
using AssemblyMgr;

using BluePrintAttribute = Autofac.RegisterAttribute;

namespace ResBluePrint
{
    [BluePrintAttribute(As = typeof(IBPActionAssembly), Key = "PelmeLix", Singleton = true)]
    public class SRSRAssembly : IBPActionAssembly
    {
        public Assembly GatAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }
    }
}
