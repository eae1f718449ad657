// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the views a scope node offers; the console
// shows the one at DefaultIndex when the node is selected.
using System.Collections.Generic;

namespace Microsoft.ManagementConsole
{
    public sealed class ViewDescriptionCollection
    {
        private readonly List<FormViewDescription> items = new List<FormViewDescription>();
        private readonly System.Action changed;
        private int defaultIndex;

        internal ViewDescriptionCollection(System.Action changed)
        {
            this.changed = changed;
        }

        public int DefaultIndex
        {
            get { return defaultIndex; }
            set { defaultIndex = value; changed(); }
        }

        public void Add(FormViewDescription description)
        {
            lock (items)
            {
                items.Add(description);
            }
            changed();
        }

        /// <summary>The description at DefaultIndex, or null when there is none.</summary>
        internal FormViewDescription Default
        {
            get
            {
                lock (items)
                {
                    if (defaultIndex < 0 || defaultIndex >= items.Count)
                    {
                        return null;
                    }
                    return items[defaultIndex];
                }
            }
        }
    }
}
