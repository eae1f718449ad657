// Stands in for MMC 3.0 (Microsoft.ManagementConsole.Advanced): the base of a snap-in that extends
// another snap-in's node. The primary node exists before the derived constructor runs.
using System;
using System.Collections.Generic;

namespace Microsoft.ManagementConsole.Advanced
{
    public abstract class NamespaceExtension : NamespaceSnapInBase
    {
        private readonly PrimaryScopeNode primaryNode;

        protected NamespaceExtension()
        {
            primaryNode = new PrimaryScopeNode(this, PendingNodeType, PendingSharedData);
        }

        /// <summary>Node type and shared data of the primary node the host plays; set before construction.</summary>
        internal static Guid PendingNodeType;
        internal static IDictionary<string, byte[]> PendingSharedData;

        /// <summary>The extended node of the primary snap-in, under which this snap-in adds its nodes.</summary>
        public PrimaryScopeNode PrimaryNode
        {
            get { return primaryNode; }
        }

        protected virtual void OnSharedDataChanged(SharedDataItem sharedDataItem)
        {
        }

        /// <summary>
        /// Constructs the snap-in class for the given host, under a primary node of the given type
        /// that publishes the given shared data.
        /// </summary>
        internal static NamespaceExtension Create(Type snapInType, IConsoleHost host, Guid primaryNodeType,
            IDictionary<string, byte[]> primarySharedData)
        {
            PendingHost = host;
            PendingNodeType = primaryNodeType;
            PendingSharedData = primarySharedData;
            try
            {
                return (NamespaceExtension)Activator.CreateInstance(snapInType);
            }
            finally
            {
                PendingHost = null;
                PendingSharedData = null;
            }
        }
    }
}
