using System.Reflection;

[assembly: AssemblyVersion("6.3.1.4912")]
