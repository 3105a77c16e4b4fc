// Stand-in for the host's module system (Tomato.Modularity): the host's loader finds [Module] classes and calls Initialize.
using System;

namespace Tomato.Modularity
{
    public interface IModule
    {
        void Initialize(object parameter);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleAttribute : Attribute
    {
        public string ModuleName;
        public bool OnDemand;
    }
}
