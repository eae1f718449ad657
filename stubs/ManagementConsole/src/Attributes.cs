// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the attributes that describe a snap-in and
// its node types. MmcHost finds the snap-in class through SnapInSettingsAttribute. The guids serve
// MMC's registration, which is not rebuilt, so they are not kept.
using System;

namespace Microsoft.ManagementConsole
{
    /// <summary>
    /// Marks the snap-in class and gives the texts MMC shows for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class SnapInSettingsAttribute : Attribute
    {
        public SnapInSettingsAttribute(string guid)
        {
        }

        public string DisplayName { get; set; }

        public string Description;
    }

    /// <summary>
    /// Names a node type the snap-in publishes, so other snap-ins may extend it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class PublishesNodeTypeAttribute : Attribute
    {
        public PublishesNodeTypeAttribute(string guid)
        {
        }
    }

    /// <summary>
    /// Gives a scope node class its node type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class NodeTypeAttribute : Attribute
    {
        public NodeTypeAttribute(string guid)
        {
        }

        public string Description;
    }
}
