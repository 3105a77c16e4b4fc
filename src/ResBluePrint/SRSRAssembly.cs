/*
 * Registered with Autofac as a keyed singleton IBPActionAssembly that returns the assembly holding
 * this code.
 */
using System.Reflection;

namespace ResBluePrint
{
    [Autofac.Register(As = typeof(IBPActionAssembly), Key = "PelmeLix", Singleton = true)]
    public class SRSRAssembly : IBPActionAssembly
    {
        public Assembly GetAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }
    }
}
