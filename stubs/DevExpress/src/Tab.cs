// Stands in for DevExpress (DevExpress.XtraTab): a tab control on System.Windows.Forms.TabControl whose pages can
// be hidden (PageVisible = false takes a page off the tab strip; true puts it back in its place).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        readonly XtraTabPageCollection pages;
        readonly Dictionary<Image, int> imageIndexes = new Dictionary<Image, int>();
        XtraTabPage lastSelected;

        public XtraTabControl()
        {
            pages = new XtraTabPageCollection(this);
            ImageList = new ImageList();
            ImageList.ColorDepth = ColorDepth.Depth32Bit;
            ImageList.ImageSize = new Size(16, 16);
            XtraEditors.AppearanceBinder.Bind(Appearance, this);
        }

        /// <summary>All pages, shown or hidden, in their order.</summary>
        public new XtraTabPageCollection TabPages { get { return pages; } }
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// The look and feel is kept but never read by this stub, so skins and styles change
        /// nothing. In DevExpress it selects how the control is painted.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public event TabPageChangingEventHandler SelectedPageChanging;
        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>The selected page; a hidden page cannot be selected.</summary>
        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                if (value != null && value.PageVisible && base.TabPages.Contains(value))
                    SelectedTab = value;
            }
        }

        /// <summary>Shows or hides a page, keeping the shown pages in the order of TabPages.</summary>
        internal void UpdatePageVisibility(XtraTabPage page)
        {
            bool shown = base.TabPages.Contains(page);
            if (page.PageVisible && !shown)
            {
                int position = 0;
                foreach (XtraTabPage other in pages)
                {
                    if (other == page)
                        break;
                    if (base.TabPages.Contains(other))
                        position++;
                }
                base.TabPages.Insert(position, page);
            }
            else if (!page.PageVisible && shown)
            {
                base.TabPages.Remove(page);
            }
        }

        internal void UpdatePageImage(XtraTabPage page)
        {
            if (page.Image == null)
            {
                page.ImageIndex = -1;
                return;
            }
            int index;
            if (!imageIndexes.TryGetValue(page.Image, out index))
            {
                ImageList.Images.Add(page.Image);
                index = ImageList.Images.Count - 1;
                imageIndexes[page.Image] = index;
            }
            page.ImageIndex = index;
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            // This fires with empty arguments after any cancel from the base Selecting event, so a
            // handler can neither see the pages nor cancel the change. DevExpress's
            // TabPageChangingEventArgs carries Page, PrevPage and Cancel.
            if (SelectedPageChanging != null && !e.Cancel)
                SelectedPageChanging(this, new TabPageChangingEventArgs());
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage previous = lastSelected;
            lastSelected = SelectedTabPage;
            // The arguments are empty here, whereas in DevExpress they carry Page and PrevPage.
            if (SelectedPageChanged != null && previous != lastSelected)
                SelectedPageChanged(this, new TabPageChangedEventArgs());
        }

        /// <summary>
        /// Both do nothing in this stub, while DevExpress defers layout work between BeginInit and
        /// EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XtraTabPage : TabPage
    {
        bool pageVisible = true;
        Image image;

        internal XtraTabControl Owner;

        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                pageVisible = value;
                if (Owner != null)
                    Owner.UpdatePageVisibility(this);
            }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                if (Owner != null)
                    Owner.UpdatePageImage(this);
            }
        }
    }

    public class XtraTabPageCollection : IEnumerable
    {
        readonly List<XtraTabPage> pages = new List<XtraTabPage>();
        readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public XtraTabPage this[int index] { get { return pages[index]; } }

        internal void Add(XtraTabPage page)
        {
            pages.Add(page);
            page.Owner = owner;
            owner.UpdatePageVisibility(page);
            owner.UpdatePageImage(page);
        }

        public void AddRange(XtraTabPage[] range)
        {
            foreach (XtraTabPage page in range)
                Add(page);
        }

        public IEnumerator GetEnumerator() { return pages.GetEnumerator(); }
    }

    public class TabPageChangedEventArgs : EventArgs
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangingEventArgs : EventArgs
    {
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
}
