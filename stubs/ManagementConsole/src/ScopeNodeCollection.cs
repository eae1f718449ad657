// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the children of a scope node (or of the
// primary node). Every change is reported to the console, which updates its tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.ManagementConsole
{
    public sealed class ScopeNodeCollection : IEnumerable
    {
        private readonly List<ScopeNode> items = new List<ScopeNode>();
        private readonly ScopeNode owner;
        private readonly NamespaceSnapInBase snapIn;

        internal ScopeNodeCollection(ScopeNode owner, NamespaceSnapInBase snapIn)
        {
            this.owner = owner;
            this.snapIn = snapIn;
        }

        public void Add(ScopeNode node)
        {
            lock (items)
            {
                items.Add(node);
            }
            node.Parent = owner;
            NotifyChanged();
        }

        public void Remove(ScopeNode node)
        {
            bool removed;
            lock (items)
            {
                removed = items.Remove(node);
            }
            if (removed)
            {
                node.Parent = null;
                NotifyChanged();
            }
        }

        public void Clear()
        {
            ScopeNode[] old;
            lock (items)
            {
                old = items.ToArray();
                items.Clear();
            }
            foreach (ScopeNode node in old)
            {
                node.Parent = null;
            }
            NotifyChanged();
        }

        /// <summary>True when a child has this display name (compared without regard to case).</summary>
        public bool Contains(string displayName)
        {
            lock (items)
            {
                return items.Exists(n => string.Compare(n.DisplayName, displayName, StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        /// <summary>Enumerates a copy, so children may be removed while it is walked.</summary>
        public IEnumerator GetEnumerator()
        {
            return ToArray().GetEnumerator();
        }

        internal ScopeNode[] ToArray()
        {
            lock (items)
            {
                return items.ToArray();
            }
        }

        private void NotifyChanged()
        {
            if (snapIn != null && snapIn.Host != null)
            {
                snapIn.Host.NodeChanged(owner);
            }
        }
    }
}
