/*
 * Contract for a type that supplies a reflection Assembly through one method.
 */
using System.Reflection;

namespace ResBluePrint
{
    public interface IBPActionAssembly
    {
        Assembly GetAssembly();

    }
}
