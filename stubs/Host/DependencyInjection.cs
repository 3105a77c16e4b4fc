// Stand-in for the host's DI wrapper over Autofac: `Autofac.DependencyInjection.Container` and `[Autofac.Register]`.
// It builds a real Autofac container from every loaded type marked [Register].
using System;
using System.Linq;

namespace Autofac
{
    /// <summary>
    /// Marks a class for the container: without As, registered as itself and its interfaces; with As, as that type,
    /// under Key when one is given. A new instance per resolve unless Singleton.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RegisterAttribute : Attribute
    {
        public Type As { get; set; }
        public object Key { get; set; }
        public bool Singleton { get; set; }

        public RegisterAttribute() { }

        public RegisterAttribute(Type @as, object key)
        {
            As = @as;
            Key = key;
        }
    }

    public static class DependencyInjection
    {
        private static IContainer _container;

        public static IContainer Container => _container ??= Build();

        /// <summary>Builds the container anew from the types loaded now.</summary>
        public static IContainer Build()
        {
            var builder = new ContainerBuilder();
            var types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => t.IsClass && !t.IsAbstract);
            foreach (var type in types)
            {
                foreach (RegisterAttribute attr in type.GetCustomAttributes(typeof(RegisterAttribute), false))
                {
                    var reg = builder.RegisterType(type);
                    if (attr.As == null)
                    {
                        reg.AsSelf().AsImplementedInterfaces();
                    }
                    else if (attr.Key != null)
                    {
                        reg.Keyed(attr.Key, attr.As);
                    }
                    else
                    {
                        reg.As(attr.As);
                    }
                    if (attr.Singleton)
                    {
                        reg.SingleInstance();
                    }
                }
            }
            _container = builder.Build();
            return _container;
        }
    }
}
