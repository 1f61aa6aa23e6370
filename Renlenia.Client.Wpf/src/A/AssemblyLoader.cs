/*
 * Registers resource and assembly resolve handlers, then loads a companion assembly whose bytes
 * come from a manifest resource of the executing assembly. The assembly name asked for and the
 * resource name are both built by Name, so the load request matches the resolve handler's prefix
 * test.
 */
using System;
using System.IO;
using System.Reflection;

namespace A
{
    // Loads an assembly that is embedded as a manifest resource of this assembly.
    internal class AssemblyLoader
    {
        /// <summary>
        /// Companion assembly loaded in the static constructor; resource lookups are answered from
        /// it.
        /// </summary>
        static Assembly assemblyDLL;


        static AssemblyLoader()
        {
            // The handlers are attached before the load below, so CurrentDomain_AssemblyResolve
            // can serve that request.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(CurrentDomain_ResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Assembly assembly = Assembly.GetExecutingAssembly();
            var name = Name(assembly);
            assemblyDLL = Assembly.Load(name);
        }

        /// <summary>
        /// Has no body; calling it makes the runtime run the static constructor first, and that
        /// constructor does the work.
        /// </summary>
        internal static void Load()
        {
        }

        private static Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            var name = Name(thisAssembly);

            if (args.Name.StartsWith(name)) {
                Stream ms = thisAssembly.GetManifestResourceStream(name);
                var bytes = Util.FromStream(97L, ms);
                return Assembly.Load(bytes);
            }

            return null;
        }

        private static String Name(Assembly assemblyDll)
        {
            string name = assemblyDll.FullName;
            int pos = name.IndexOf(',');
            if (pos >= 0)
                name = name.Substring(0, pos);
            return name + '&';
        }

        private static Assembly CurrentDomain_ResourceResolve(object sender, ResolveEventArgs args)
        {
            // Returns the companion assembly only when one of its manifest resource names equals
            // the requested name; otherwise it returns null.
            if (assemblyDLL != null) {
                foreach (string s in assemblyDLL.GetManifestResourceNames()) {
                    if (s == args.Name) {
                        return assemblyDLL;
                    }
                }
                return null;
            } else {
                return assemblyDLL;
            }
        }
    }
}
