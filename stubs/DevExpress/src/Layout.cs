// Stands in for DevExpress (DevExpress.XtraLayout and DevExpress.XtraLayout.Utils): a layout control that places
// the controls of its items. Items keep the positions and sizes they were given inside their group; at any other
// size of the control, rows and columns that hold fixed-size items keep their size and the others share the rest. Group
// frames, captions and item captions are painted by the layout control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>Item padding; note the order of the four-value constructor: left, right, top, bottom.</summary>
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    public enum LayoutType { Horizontal, Vertical }
}

namespace DevExpress.XtraLayout
{
    using Padding = DevExpress.XtraLayout.Utils.Padding;
    using LayoutType = DevExpress.XtraLayout.Utils.LayoutType;

    public enum SizeConstraintsType { Default, Custom }

    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        Point location;
        Size size;
        bool textVisible = true;
        string text = "";

        internal LayoutControlGroup Parent;

        public string Name { get; set; } = "";
        public Padding Padding { get; set; } = new Padding(2);
        public Padding Spacing { get; set; } = new Padding(0);

        public Point Location { get { return location; } set { location = value; Changed(); } }
        public Size Size { get { return size; } set { size = value; Changed(); } }
        public string Text { get { return text; } set { text = value ?? ""; Changed(); } }
        public bool TextVisible { get { return textVisible; } set { textVisible = value; Changed(); } }

        internal Rectangle Bounds { get { return new Rectangle(location, size); } }
        /// <summary>Where the item starts and ends along one axis.</summary>
        internal int Start(bool vertical) { return vertical ? location.Y : location.X; }
        internal int End(bool vertical) { return Start(vertical) + (vertical ? size.Height : size.Width); }

        /// <summary>The layout control the item belongs to, through its groups.</summary>
        internal LayoutControl Owner
        {
            get
            {
                BaseLayoutItem item = this;
                while (item.Parent != null)
                    item = item.Parent;
                LayoutControlGroup root = item as LayoutControlGroup;
                return root == null ? null : root.RootOwner;
            }
        }

        internal void SetBoundsQuiet(Rectangle bounds)
        {
            location = bounds.Location;
            size = bounds.Size;
        }

        protected void Changed()
        {
            LayoutControl owner = Owner;
            if (owner != null)
                owner.RequestLayout();
        }

        /// <summary>Whether the item keeps its size along one axis when the layout grows.</summary>
        internal virtual bool IsFixed(bool vertical) { return false; }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class LayoutGroupItemCollection : IEnumerable
    {
        readonly List<BaseLayoutItem> items = new List<BaseLayoutItem>();
        readonly LayoutControlGroup group;

        internal LayoutGroupItemCollection(LayoutControlGroup group) { this.group = group; }

        internal void Add(BaseLayoutItem item)
        {
            item.Parent = group;
            items.Add(item);
            group.ItemsChanged();
        }

        public void AddRange(BaseLayoutItem[] range)
        {
            foreach (BaseLayoutItem item in range)
                Add(item);
        }

        internal void Remove(BaseLayoutItem item)
        {
            if (items.Remove(item))
            {
                item.Parent = null;
                group.ItemsChanged();
            }
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        internal List<BaseLayoutItem> ToList() { return new List<BaseLayoutItem>(items); }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        bool expanded = true, groupBordersVisible = true, enabled = true, expandButtonVisible;
        internal LayoutControl RootOwner;

        public LayoutControlGroup()
        {
            Items = new LayoutGroupItemCollection(this);
            Padding = new Padding(0);
        }

        public LayoutGroupItemCollection Items { get; private set; }
        /// <summary>
        /// The location is stored but nothing reads it: this stub always draws the expand button at
        /// the right end of the caption and hit-tests it there. In DevExpress, this property
        /// chooses where the button sits.
        /// </summary>
        public GroupElementLocation ExpandButtonLocation { get; set; } = GroupElementLocation.Default;
        public LayoutType DefaultLayoutType { get; set; } = LayoutType.Vertical;
        Image captionImage;

        public Image CaptionImage { get { return captionImage; } set { captionImage = value; Changed(); } }
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();

        public bool Expanded { get { return expanded; } set { expanded = value; Changed(); } }
        public bool GroupBordersVisible { get { return groupBordersVisible; } set { groupBordersVisible = value; Changed(); } }
        public bool ExpandButtonVisible { get { return expandButtonVisible; } set { expandButtonVisible = value; Changed(); } }

        /// <summary>A disabled group disables the controls of its items.</summary>
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }

        internal void ItemsChanged() { Changed(); }

        /// <summary>Whether the group paints a frame (and then its caption when TextVisible).</summary>
        internal bool ShowsFrame { get { return GroupBordersVisible && (TextVisible || Parent != null); } }

        internal override bool IsFixed(bool vertical)
        {
            if (vertical && !expanded)
                return true;
            return LayoutControl.AllBandsFixed(Items.ToList(), vertical);
        }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;
        Size minSize, maxSize, textSize;
        int textToControlDistance = 5;

        public Control Control { get { return control; } set { control = value; Changed(); } }
        public Size MinSize { get { return minSize; } set { minSize = value; Changed(); } }
        public Size MaxSize { get { return maxSize; } set { maxSize = value; Changed(); } }
        public Size TextSize { get { return textSize; } set { textSize = value; Changed(); } }
        public int TextToControlDistance { get { return textToControlDistance; } set { textToControlDistance = value; Changed(); } }
        /// <summary>
        /// This value is stored but nothing reads it. MaxSize takes effect whatever this is set to,
        /// and MinSize is never enforced. In DevExpress, MinSize and MaxSize only constrain the
        /// item when this is Custom.
        /// </summary>
        public SizeConstraintsType SizeConstraintsType { get; set; } = SizeConstraintsType.Default;
        public LayoutItemToolTipOptions OptionsToolTip { get; } = new LayoutItemToolTipOptions();
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();

        /// <summary>
        /// The item's width. Setting it resizes the item within its row: the item beside it on the right (or, for
        /// the last item of a row, on the left) gives or takes the difference.
        /// </summary>
        public int Width
        {
            get { return Size.Width; }
            set
            {
                int delta = value - Size.Width;
                if (delta == 0)
                    return;
                BaseLayoutItem right = null, left = null;
                if (Parent != null)
                {
                    foreach (BaseLayoutItem other in Parent.Items)
                    {
                        if (other == this || other.Bounds.Bottom <= Bounds.Top || other.Bounds.Top >= Bounds.Bottom)
                            continue;
                        if (other.Location.X == Bounds.Right)
                            right = other;
                        else if (other.Bounds.Right == Location.X)
                            left = other;
                    }
                }
                if (right != null && right.Size.Width - delta > 0)
                {
                    right.SetBoundsQuiet(new Rectangle(right.Location.X + delta, right.Location.Y, right.Size.Width - delta, right.Size.Height));
                    SetBoundsQuiet(new Rectangle(Location, new Size(value, Size.Height)));
                }
                else if (left != null && left.Size.Width - delta > 0)
                {
                    left.SetBoundsQuiet(new Rectangle(left.Location, new Size(left.Size.Width - delta, left.Size.Height)));
                    SetBoundsQuiet(new Rectangle(Location.X - delta, Location.Y, value, Size.Height));
                }
                else
                {
                    SetBoundsQuiet(new Rectangle(Location, new Size(value, Size.Height)));
                }
                Changed();
            }
        }

        internal override bool IsFixed(bool vertical)
        {
            int max = vertical ? maxSize.Height : maxSize.Width;
            int current = vertical ? Size.Height : Size.Width;
            if (max > 0 && max <= current)
                return true;
            // Single-line editors, buttons, check boxes and labels keep their height.
            if (vertical && control != null)
            {
                TextBoxBase box = control as TextBoxBase;
                if (box != null)
                    return !box.Multiline;
                return control is ComboBox || control is UpDownBase || control is ButtonBase || control is Label;
            }
            return false;
        }

        /// <summary>Removes the item from its group.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Parent != null)
                Parent.Items.Remove(this);
            base.Dispose(disposing);
        }
    }

    public class LayoutItemToolTipOptions
    {
        public string ToolTip { get; set; } = "";
    }

    /// <summary>A splitter between items; it keeps its thickness.</summary>
    public class SplitterItem : BaseLayoutItem
    {
        internal override bool IsFixed(bool vertical)
        {
            return vertical ? Size.Height < Size.Width : Size.Width < Size.Height;
        }
    }

    /// <summary>Empty space between items.</summary>
    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem() { TextVisible = false; }
    }

    public class OptionsFocus
    {
        public bool EnableAutoTabOrder { get; set; } = true;
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutControl : Control, ISupportInitialize
    {
        LayoutControlGroup root;
        bool useLocalBindingContext;
        int initCount;
        readonly HashSet<Control> hiddenByLayout = new HashSet<Control>();
        readonly HashSet<Control> disabledByLayout = new HashSet<Control>();
        readonly Dictionary<LayoutControlGroup, Rectangle> groupFrames = new Dictionary<LayoutControlGroup, Rectangle>();
        readonly Dictionary<LayoutControlItem, Rectangle> captionBounds = new Dictionary<LayoutControlItem, Rectangle>();
        readonly ToolTip toolTip = new ToolTip();

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public LayoutControlGroup Root
        {
            get { return root; }
            set
            {
                if (root != null)
                    root.RootOwner = null;
                root = value;
                if (root != null)
                    root.RootOwner = this;
                RequestLayout();
            }
        }

        /// <summary>
        /// This stub only stores the flag and offers no menu. In DevExpress, when it is true,
        /// right-clicking the layout control at run time opens its customization menu.
        /// </summary>
        public bool AllowCustomizationMenu { get; set; } = true;
        /// <summary>
        /// EnableAutoTabOrder is stored but nothing reads it, so the tab order of the controls
        /// stays as their owner set it. In DevExpress, when it is true, the layout control orders
        /// tab stops by item positions.
        /// </summary>
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        /// <summary>
        /// The look and feel is only stored: painting here always uses system colors and plain
        /// frames, while DevExpress paints groups, captions and expand buttons in the skin or style
        /// that the look and feel selects.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>Whether the controls inside bind through a binding context of their own.</summary>
        public bool UseLocalBindingContext
        {
            get { return useLocalBindingContext; }
            set
            {
                useLocalBindingContext = value;
                if (value)
                    BindingContext = new BindingContext();
            }
        }

        public void BeginInit() { initCount++; }

        public void EndInit()
        {
            if (initCount > 0)
                initCount--;
            RequestLayout();
        }

        internal void RequestLayout()
        {
            if (initCount == 0 && IsHandleCreated)
                PerformLayout();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (initCount > 0 || root == null)
                return;
            groupFrames.Clear();
            captionBounds.Clear();
            LayoutGroup(root, ClientRectangle, true, root.Enabled);
            Invalidate();
        }

        int CaptionHeight { get { return Font.Height + 8; } }

        /// <summary>Places a group's items inside the given rectangle.</summary>
        void LayoutGroup(LayoutControlGroup group, Rectangle bounds, bool visible, bool enabled)
        {
            Rectangle content = bounds;
            if (group.ShowsFrame)
            {
                groupFrames[group] = bounds;
                int top = group.TextVisible ? CaptionHeight : 3;
                content = new Rectangle(bounds.X + 3, bounds.Y + top, Math.Max(0, bounds.Width - 6), Math.Max(0, bounds.Height - top - 3));
            }
            List<BaseLayoutItem> items = group.Items.ToList();
            if (!group.Expanded || !visible)
            {
                // The items keep their sizes for when the group is shown again; only their controls hide.
                foreach (BaseLayoutItem item in items)
                {
                    LayoutControlGroup childGroup = item as LayoutControlGroup;
                    if (childGroup != null)
                        LayoutGroup(childGroup, Rectangle.Empty, false, enabled);
                    else
                        HideItem(item as LayoutControlItem);
                }
                return;
            }
            if (items.Count == 0)
                return;
            Dictionary<int, int> xs = MapAxis(items, false, content.Left, content.Width);
            Dictionary<int, int> ys = MapAxis(items, true, content.Top, content.Height);
            foreach (BaseLayoutItem item in items)
            {
                Rectangle designed = item.Bounds;
                Rectangle actual = Rectangle.FromLTRB(xs[designed.Left], ys[designed.Top], xs[designed.Right], ys[designed.Bottom]);
                LayoutControlGroup childGroup = item as LayoutControlGroup;
                if (childGroup != null)
                    LayoutGroup(childGroup, actual, true, enabled && childGroup.Enabled);
                else
                    PlaceItem(item as LayoutControlItem, actual, enabled);
            }
        }

        void HideItem(LayoutControlItem item)
        {
            if (item == null || item.Control == null || item.Control.Parent != this)
                return;
            if (item.Control.Visible)
            {
                item.Control.Visible = false;
                hiddenByLayout.Add(item.Control);
            }
        }

        void PlaceItem(LayoutControlItem item, Rectangle bounds, bool enabled)
        {
            if (item == null || item.Control == null || item.Control.Parent != this)
                return;
            Control control = item.Control;
            Rectangle inner = new Rectangle(bounds.X + item.Padding.Left + item.Spacing.Left, bounds.Y + item.Padding.Top + item.Spacing.Top,
                bounds.Width - item.Padding.Left - item.Padding.Right - item.Spacing.Left - item.Spacing.Right,
                bounds.Height - item.Padding.Top - item.Padding.Bottom - item.Spacing.Top - item.Spacing.Bottom);
            if (item.TextVisible && item.Text.Length > 0)
            {
                int captionWidth = item.TextSize.Width > 0 ? item.TextSize.Width : TextRenderer.MeasureText(item.Text, Font).Width;
                captionBounds[item] = new Rectangle(inner.X, inner.Y, captionWidth, Math.Min(inner.Height, control.Height));
                int shift = captionWidth + item.TextToControlDistance;
                inner = new Rectangle(inner.X + shift, inner.Y, inner.Width - shift, inner.Height);
            }
            if (item.MaxSize.Width > 0 && inner.Width > item.MaxSize.Width)
                inner.Width = item.MaxSize.Width;
            control.Bounds = new Rectangle(inner.X, inner.Y, Math.Max(0, inner.Width), Math.Max(0, inner.Height));
            if (hiddenByLayout.Remove(control))
                control.Visible = true;
            if (!enabled && control.Enabled)
            {
                control.Enabled = false;
                disabledByLayout.Add(control);
            }
            else if (enabled && disabledByLayout.Remove(control))
            {
                control.Enabled = true;
            }
            if (item.OptionsToolTip.ToolTip.Length > 0)
                toolTip.SetToolTip(control, item.OptionsToolTip.ToolTip);
        }

        /// <summary>
        /// Maps the item edges along one axis to positions: the bands between edges that a fixed item covers keep
        /// their length (a collapsed group shrinks to its caption), the other bands share the remaining length.
        /// </summary>
        Dictionary<int, int> MapAxis(List<BaseLayoutItem> items, bool vertical, int start, int length)
        {
            List<int> edges = Edges(items, vertical);
            int bandCount = edges.Count - 1;
            int[] target = new int[bandCount];
            bool[] fixedBand = new bool[bandCount];
            int fixedTotal = 0, flexibleTotal = 0;
            for (int i = 0; i < bandCount; i++)
            {
                int from = edges[i], to = edges[i + 1];
                target[i] = to - from;
                foreach (BaseLayoutItem item in items)
                {
                    if (item.Start(vertical) > from || item.End(vertical) < to)
                        continue;
                    LayoutControlGroup group = item as LayoutControlGroup;
                    if (vertical && group != null && !group.Expanded)
                    {
                        fixedBand[i] = true;
                        if (item.Start(vertical) == from && item.End(vertical) == to)
                            target[i] = group.ShowsFrame && group.TextVisible ? CaptionHeight : 0;
                    }
                    else if (item.IsFixed(vertical))
                    {
                        fixedBand[i] = true;
                    }
                }
                if (fixedBand[i])
                    fixedTotal += target[i];
                else
                    flexibleTotal += target[i];
            }
            int extra = Math.Max(0, length - fixedTotal);
            Dictionary<int, int> map = new Dictionary<int, int>();
            int position = start;
            int flexibleSeen = 0, flexibleGiven = 0;
            for (int i = 0; i < bandCount; i++)
            {
                map[edges[i]] = position;
                int bandLength;
                if (fixedBand[i])
                {
                    bandLength = target[i];
                }
                else
                {
                    flexibleSeen += target[i];
                    int until = flexibleTotal == 0 ? 0 : (int)((long)extra * flexibleSeen / flexibleTotal);
                    bandLength = until - flexibleGiven;
                    flexibleGiven = until;
                }
                position += bandLength;
            }
            map[edges[bandCount]] = position;
            return map;
        }

        static List<int> Edges(List<BaseLayoutItem> items, bool vertical)
        {
            SortedSet<int> edges = new SortedSet<int>();
            foreach (BaseLayoutItem item in items)
            {
                edges.Add(item.Start(vertical));
                edges.Add(item.End(vertical));
            }
            return new List<int>(edges);
        }

        /// <summary>Whether every band of a set of items along an axis is held by a fixed item.</summary>
        internal static bool AllBandsFixed(List<BaseLayoutItem> items, bool vertical)
        {
            if (items.Count == 0)
                return false;
            List<int> edges = Edges(items, vertical);
            for (int i = 0; i < edges.Count - 1; i++)
            {
                bool held = false;
                foreach (BaseLayoutItem item in items)
                    if (item.Start(vertical) <= edges[i] && item.End(vertical) >= edges[i + 1] && item.IsFixed(vertical))
                        held = true;
                if (!held)
                    return false;
            }
            return true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (KeyValuePair<LayoutControlGroup, Rectangle> frame in groupFrames)
            {
                LayoutControlGroup group = frame.Key;
                Rectangle bounds = frame.Value;
                if (bounds.Width <= 1 || bounds.Height <= 1)
                    continue;
                using (Pen pen = new Pen(SystemColors.ControlDark))
                    e.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                if (!group.TextVisible)
                    continue;
                Rectangle caption = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 2, CaptionHeight - 2);
                using (SolidBrush brush = new SolidBrush(SystemColors.ControlLight))
                    e.Graphics.FillRectangle(brush, caption);
                int x = caption.X + 4;
                if (group.CaptionImage != null)
                {
                    e.Graphics.DrawImage(group.CaptionImage, x, caption.Y + (caption.Height - 16) / 2, 16, 16);
                    x += 20;
                }
                Font font = group.AppearanceGroup.Font ?? new Font(Font, FontStyle.Bold);
                Color color = group.AppearanceGroup.ForeColor.IsEmpty ? ForeColor : group.AppearanceGroup.ForeColor;
                TextRenderer.DrawText(e.Graphics, group.Text, font, new Rectangle(x, caption.Y, caption.Right - x - 20, caption.Height), color,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                if (group.ExpandButtonVisible)
                {
                    Rectangle button = ExpandButtonBounds(caption);
                    e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, button);
                    e.Graphics.DrawLine(SystemPens.ControlText, button.X + 2, button.Y + button.Height / 2, button.Right - 2, button.Y + button.Height / 2);
                    if (!group.Expanded)
                        e.Graphics.DrawLine(SystemPens.ControlText, button.X + button.Width / 2, button.Y + 2, button.X + button.Width / 2, button.Bottom - 2);
                }
            }
            foreach (KeyValuePair<LayoutControlItem, Rectangle> caption in captionBounds)
            {
                if (caption.Key.Control == null || !caption.Key.Control.Visible)
                    continue;
                AppearanceObject appearance = caption.Key.AppearanceItemCaption;
                TextRenderer.DrawText(e.Graphics, caption.Key.Text, appearance.Font ?? Font, caption.Value,
                    appearance.ForeColor.IsEmpty ? ForeColor : appearance.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        static Rectangle ExpandButtonBounds(Rectangle caption)
        {
            return new Rectangle(caption.Right - 16, caption.Y + (caption.Height - 10) / 2, 10, 10);
        }

        /// <summary>A click on a group's expand button collapses or expands the group.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (KeyValuePair<LayoutControlGroup, Rectangle> frame in groupFrames)
            {
                if (!frame.Key.ExpandButtonVisible || !frame.Key.TextVisible)
                    continue;
                Rectangle caption = new Rectangle(frame.Value.X + 1, frame.Value.Y + 1, frame.Value.Width - 2, CaptionHeight - 2);
                Rectangle button = ExpandButtonBounds(caption);
                button.Inflate(2, 2);
                if (button.Contains(e.Location))
                {
                    frame.Key.Expanded = !frame.Key.Expanded;
                    break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
