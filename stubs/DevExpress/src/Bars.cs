// Stands in for DevExpress (DevExpress.XtraBars): a bar manager holding menu items and a popup menu shown as a
// System.Windows.Forms.ContextMenuStrip; clicks reach the manager's ItemClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarManager : Component
    {
        public BarManager(IContainer container) { if (container != null) container.Add(this); }

        public BarManagerItems Items { get; } = new BarManagerItems();
        /// <summary>The images the items' ImageIndex refers to (an ImageList).</summary>
        public object Images { get; set; }

        public event ItemClickEventHandler ItemClick;

        internal void OnItemClick(BarItem item)
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs(item));
        }
    }

    public class BarManagerItems : IEnumerable
    {
        readonly List<BarItem> items = new List<BarItem>();

        internal void Add(BarItem item) { if (!items.Contains(item)) items.Add(item); }
        public void Clear() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class BarItem : Component
    {
        public string Caption { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public int Id { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>A context menu of bar items.</summary>
    public class PopupMenu : Component
    {
        readonly List<BarItem> links = new List<BarItem>();
        ContextMenuStrip strip;

        public PopupMenu(IContainer container) { if (container != null) container.Add(this); }

        public BarManager Manager { get; set; }

        /// <summary>Raised before the menu opens; Cancel keeps it closed.</summary>
        public event CancelEventHandler BeforePopup;
        /// <summary>Raised when the menu has closed.</summary>
        public event EventHandler CloseUp;

        /// <summary>Adds the item to the menu and to the manager's items.</summary>
        public BarItem AddItem(BarItem item)
        {
            links.Add(item);
            if (Manager != null)
                Manager.Items.Add(item);
            return item;
        }

        public void ClearLinks() { links.Clear(); }

        /// <summary>Opens the menu at a screen point.</summary>
        public void ShowPopup(Point screenPoint)
        {
            CancelEventArgs before = new CancelEventArgs();
            if (BeforePopup != null)
                BeforePopup(this, before);
            if (before.Cancel || links.Count == 0)
                return;
            if (strip == null)
            {
                strip = new ContextMenuStrip();
                strip.Closed += delegate
                {
                    if (CloseUp != null)
                        CloseUp(this, EventArgs.Empty);
                };
            }
            strip.Items.Clear();
            ImageList images = Manager == null ? null : Manager.Images as ImageList;
            foreach (BarItem link in links)
            {
                BarItem item = link;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Caption);
                menuItem.Enabled = item.Enabled;
                if (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
                    menuItem.Image = images.Images[item.ImageIndex];
                menuItem.Click += delegate
                {
                    if (Manager != null)
                        Manager.OnItemClick(item);
                };
                strip.Items.Add(menuItem);
            }
            strip.Show(screenPoint);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && strip != null)
                strip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A docking area for bars; the stand-in has no bars to dock, so it takes no room.</summary>
    public class BarDockControl : Control
    {
        public BarDockControl()
        {
            Size = Size.Empty;
        }
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
