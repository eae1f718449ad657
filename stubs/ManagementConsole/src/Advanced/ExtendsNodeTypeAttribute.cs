// Stands in for MMC 3.0 (Microsoft.ManagementConsole.Advanced): the attribute naming a node type
// that a namespace extension hangs its nodes under (MmcHost plays that node; the guid is not kept).
using System;

namespace Microsoft.ManagementConsole.Advanced
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ExtendsNodeTypeAttribute : Attribute
    {
        public ExtendsNodeTypeAttribute(string guid)
        {
        }
    }
}
