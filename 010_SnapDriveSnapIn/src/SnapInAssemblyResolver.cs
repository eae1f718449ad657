using System;
using System.IO;
using System.Reflection;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Loads the libraries shipped beside the snap-in when the console does not find them: the
    /// console probes its own folder only, and the forms' resources name the resource reader's
    /// library (System.Resources.Extensions) under an older version than the one shipped.
    /// </summary>
    internal static class SnapInAssemblyResolver
    {
        private static bool registered = false;

        public static void Register()
        {
            if (registered)
                return;
            registered = true;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            string path = Path.Combine(Path.GetDirectoryName(typeof(SnapInAssemblyResolver).Assembly.Location), name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
