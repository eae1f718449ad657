// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the list of items in one section of the
// actions pane. Every change is reported to the console, which redraws the pane.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.ManagementConsole
{
    public sealed class ActionsPaneItemCollection : IEnumerable
    {
        private readonly List<ActionsPaneItem> items = new List<ActionsPaneItem>();
        private readonly System.Action changed;

        internal ActionsPaneItemCollection(System.Action changed)
        {
            this.changed = changed;
        }

        public int Count
        {
            get { lock (items) { return items.Count; } }
        }

        public ActionsPaneItem this[int index]
        {
            get { lock (items) { return items[index]; } }
        }

        public void Add(ActionsPaneItem item)
        {
            lock (items)
            {
                items.Add(item);
            }
            item.Owner = this;
            NotifyChanged();
        }

        public void Clear()
        {
            lock (items)
            {
                items.Clear();
            }
            NotifyChanged();
        }

        /// <summary>Enumerates a copy, so the list may change while it is walked.</summary>
        public IEnumerator GetEnumerator()
        {
            return ToArray().GetEnumerator();
        }

        internal ActionsPaneItem[] ToArray()
        {
            lock (items)
            {
                return items.ToArray();
            }
        }

        internal void NotifyChanged()
        {
            changed();
        }
    }
}
