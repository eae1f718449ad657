// Stands in for MMC 3.0 (Microsoft.ManagementConsole.Advanced): the primary snap-in's node that a
// namespace extension extends. MmcHost plays it (Computer Management's node type).
using System;
using System.Collections.Generic;

namespace Microsoft.ManagementConsole.Advanced
{
    public sealed class PrimaryScopeNode
    {
        private readonly Guid nodeType;
        private readonly SharedData sharedData;
        private readonly ScopeNodeCollection children;

        internal PrimaryScopeNode(NamespaceSnapInBase snapIn, Guid nodeType, IDictionary<string, byte[]> published)
        {
            this.nodeType = nodeType;
            sharedData = new SharedData(published);
            children = new ScopeNodeCollection(null, snapIn);
        }

        public Guid NodeType
        {
            get { return nodeType; }
        }

        /// <summary>The data the primary snap-in shares; items added here receive it.</summary>
        public SharedData SharedData
        {
            get { return sharedData; }
        }

        /// <summary>The extension's nodes under the primary node.</summary>
        public ScopeNodeCollection Children
        {
            get { return children; }
        }
    }
}
