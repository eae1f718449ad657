// Stands in for MMC 3.0 (mmc.exe): loads the snap-in assembly named on the command line, finds the
// namespace extension marked [SnapInSettings] and opens the console window that plays MMC for it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

namespace MmcHost
{
    internal static class Program
    {
        private const string Usage = "Usage: MmcHost <snap-in assembly> [--machine <name>]  (no --machine, or \"\": the local machine)";

        [STAThread]
        private static int Main(string[] args)
        {
            string assemblyPath = null;
            string machineName = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--machine")
                {
                    if (i + 1 >= args.Length)
                    {
                        System.Console.Error.WriteLine("--machine needs a machine name.");
                        System.Console.Error.WriteLine(Usage);
                        return 2;
                    }
                    machineName = args[++i];
                }
                else if (assemblyPath == null)
                {
                    assemblyPath = args[i];
                }
                else
                {
                    System.Console.Error.WriteLine("Unexpected argument: " + args[i]);
                    System.Console.Error.WriteLine(Usage);
                    return 2;
                }
            }

            if (assemblyPath == null)
            {
                System.Console.Error.WriteLine("No snap-in assembly was given.");
                System.Console.Error.WriteLine(Usage);
                return 2;
            }

            Type snapInType;
            try
            {
                snapInType = FindSnapIn(assemblyPath);
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine("The snap-in assembly " + assemblyPath + " cannot be loaded: " + e.Message);
                return 1;
            }
            if (snapInType == null)
            {
                System.Console.Error.WriteLine(assemblyPath + " holds no namespace extension class marked [SnapInSettings].");
                return 1;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ConsoleWindow window = new ConsoleWindow(snapInType, machineName);
            Application.Run(window);
            // As with MMC, the process ends with its window, even while snap-in threads still run.
            Environment.Exit(window.ExitCode);
            return window.ExitCode;
        }

        /// <summary>The public, non-abstract NamespaceExtension class carrying [SnapInSettings], or null.</summary>
        private static Type FindSnapIn(string assemblyPath)
        {
            if (!File.Exists(assemblyPath))
            {
                throw new FileNotFoundException("no such file");
            }
            // The snap-in is loaded straight from the file named on the command line, whereas MMC
            // finds snap-ins through their registration.
            return Assembly.LoadFrom(Path.GetFullPath(assemblyPath)).GetTypes().FirstOrDefault(IsSnapIn);
        }

        private static bool IsSnapIn(Type type)
        {
            // Only namespace extensions are accepted here, whereas MMC also hosts stand-alone
            // snap-ins derived from SnapIn.
            return type.IsPublic && !type.IsAbstract && typeof(NamespaceExtension).IsAssignableFrom(type)
                && type.IsDefined(typeof(SnapInSettingsAttribute), false);
        }
    }
}
