/*
 * Lazily finds types assignable to T among the assemblies already loaded in the current domain.
 * Assemblies are listed when enumeration starts, and each one is scanned as results are consumed.
 * T itself and interfaces are never returned. With onlyConcreteClasses set, abstract classes and
 * value types are skipped too; e.g. for IStartupTask, an abstract base task is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace EVMETOR.Core
{
    /// <summary>
    /// 在当前应用程序域已加载的程序集中查找类型
    /// </summary>
    public class AppDomainTypeFinder : ITypeFinder
    {
        public IEnumerable<Type> FindClassesOfType<T>(bool onlyConcreteClasses = true)
        {
            var assignTypeFrom = typeof(T);

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // The types that did load are still searched.
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                foreach (var t in types)
                {
                    if (t == assignTypeFrom || t.IsInterface || !assignTypeFrom.IsAssignableFrom(t))
                        continue;

                    if (onlyConcreteClasses && (!t.IsClass || t.IsAbstract))
                        continue;

                    yield return t;
                }
            }
        }
    }
}
