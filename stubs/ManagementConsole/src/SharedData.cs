// Stands in for MMC 3.0 (Microsoft.ManagementConsole): data shared between snap-ins under clipboard
// format names. SharedData receives what the primary node publishes; WritableSharedData takes what
// a node publishes itself, which no snap-in here extends, so it is not kept.
using System.Collections.Generic;

namespace Microsoft.ManagementConsole
{
    public class SharedDataItem
    {
        private readonly string clipboardFormatId;
        private byte[] data;

        public SharedDataItem(string clipboardFormatId)
        {
            this.clipboardFormatId = clipboardFormatId;
        }

        internal string ClipboardFormatId
        {
            get { return clipboardFormatId; }
        }

        /// <summary>The bytes shared under the format; empty when nothing is shared under it.</summary>
        public byte[] GetData()
        {
            return data ?? new byte[0];
        }

        internal void SetDataInternal(byte[] value)
        {
            data = value;
        }
    }

    public class WritableSharedDataItem : SharedDataItem
    {
        /// <summary>The data is set at once with SetData, so no callback is ever needed.</summary>
        public WritableSharedDataItem(string clipboardFormatId, bool requiresCallback)
            : base(clipboardFormatId)
        {
        }

        public void SetData(byte[] data)
        {
            SetDataInternal(data);
        }
    }

    /// <summary>
    /// The items a snap-in has asked to receive from the node it extends, filled from what that
    /// node publishes.
    /// </summary>
    public class SharedData
    {
        private readonly IDictionary<string, byte[]> published;
        private readonly List<SharedDataItem> items = new List<SharedDataItem>();

        internal SharedData(IDictionary<string, byte[]> published)
        {
            this.published = published ?? new Dictionary<string, byte[]>();
        }

        public void Add(SharedDataItem item)
        {
            byte[] data;
            if (published.TryGetValue(item.ClipboardFormatId, out data))
            {
                item.SetDataInternal(data);
            }
            lock (items)
            {
                items.Add(item);
            }
        }

        /// <summary>The item added under the format, or null.</summary>
        public SharedDataItem GetItem(string clipboardFormatId)
        {
            lock (items)
            {
                return items.Find(i => i.ClipboardFormatId == clipboardFormatId);
            }
        }
    }

    /// <summary>
    /// The data a scope node publishes for the snap-ins that extend it.
    /// </summary>
    public class WritableSharedData
    {
        internal WritableSharedData()
        {
        }

        public void Add(WritableSharedDataItem item)
        {
        }
    }
}
