// Stand-in for the host's assembly scanner (AssemblyManager.AssemblyMgr): lists the classes of the loaded assemblies
// that implement a type registered as a filter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyManager
{
    public class AssemblyMgr
    {
        public static AssemblyMgr Instance { get; } = new AssemblyMgr();

        private readonly HashSet<Type> _filters = new HashSet<Type>();

        public void AddFilterType(Type type)
        {
            _filters.Add(type);
        }

        public IEnumerable<Type> GetClassTypeList<T>()
        {
            if (!_filters.Contains(typeof(T))) return Enumerable.Empty<Type>();
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => typeof(T).IsAssignableFrom(t) && t != typeof(T))
                .ToList();
        }
    }
}
