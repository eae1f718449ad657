// Stands in for DevExpress (DevExpress.XtraTreeList): a multi-column tree drawn on a System.Windows.Forms.Control,
// with column headers (click to sort, drag an edge to resize, right-click for the column menu), expandable nodes
// with images, mouse focus, scrolling, a column chooser and the layout kept in the registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using Microsoft.Win32;

namespace DevExpress.XtraTreeList
{
    public enum TreeListState { Regular, ColumnSizing }

    public enum HitInfoType { None, Cell, Column, ColumnEdge, RowIndicator, Button, Row }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(HitInfoType hitInfoType, TreeListNode node, TreeListColumn column)
        {
            HitInfoType = hitInfoType;
            Node = node;
            Column = column;
        }

        public HitInfoType HitInfoType { get; private set; }
        public TreeListNode Node { get; private set; }
        /// <summary>
        /// This is internal here, so callers outside the library cannot read which column was hit.
        /// DevExpress exposes TreeListHitInfo.Column publicly.
        /// </summary>
        internal readonly TreeListColumn Column;
    }

    /// <summary>
    /// This stub reads none of these options, since it has no in-place editor, node dragging or
    /// node resizing. In DevExpress they govern cell editing, expanding on drag, selection on click
    /// and node resizing.
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ExpandNodeOnDrag { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool ResizeNodes { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        /// <summary>
        /// This is stored but not read, so the focused cell gets no look of its own, whereas
        /// DevExpress highlights it when this is true.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        internal TreeList Owner;
        bool showColumns = true;

        public bool ShowColumns { get { return showColumns; } set { showColumns = value; if (Owner != null) Owner.ColumnsChanged(); } }
        /// <summary>Grid lines, the row indicator and the focus frame are a look only; stored, not drawn.</summary>
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
    }

    /// <summary>
    /// The line appearances are kept but never used by the painting, unlike DevExpress, which draws
    /// the grid and tree lines with them.
    /// </summary>
    public class TreeListAppearanceCollection
    {
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
    }

    /// <summary>The column chooser: a check box per column sets whether it is shown.</summary>
    public class TreeListCustomizationForm : Form
    {
        readonly CheckedListBox list = new CheckedListBox();

        /// <summary>
        /// This form lists every column with a check box and never reorders columns. DevExpress's
        /// column chooser instead lists the hidden columns, which are dragged onto the header to
        /// show them.
        /// </summary>
        internal TreeListCustomizationForm(TreeList treeList)
        {
            Text = "Customization";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(200, 240);
            list.Dock = DockStyle.Fill;
            list.CheckOnClick = true;
            foreach (TreeListColumn column in treeList.Columns)
                list.Items.Add(new ColumnEntry(column), column.Visible);
            list.ItemCheck += delegate(object sender, System.Windows.Forms.ItemCheckEventArgs e)
            {
                ((ColumnEntry)list.Items[e.Index]).Column.Visible = e.NewValue == CheckState.Checked;
            };
            Controls.Add(list);
        }

        class ColumnEntry
        {
            internal readonly TreeListColumn Column;
            internal ColumnEntry(TreeListColumn column) { Column = column; }
            public override string ToString() { return Column.Caption.Length > 0 ? Column.Caption : Column.FieldName; }
        }
    }

    /// <summary>
    /// Keyboard input is not handled, so arrow keys do not move the focused node as they do in
    /// DevExpress, and no cell editor is ever shown.
    /// </summary>
    public class TreeList : Control, ISupportInitialize
    {
        readonly TreeListColumnCollection columns;
        readonly TreeListNodes nodes;
        readonly VScrollBar vScroll = new VScrollBar();
        readonly HScrollBar hScroll = new HScrollBar();
        readonly ContextMenuStrip columnMenuStrip = new ContextMenuStrip();
        readonly List<TreeListNode> rows = new List<TreeListNode>();
        bool rowsDirty = true;
        int unboundLoadCount;
        int nextNodeId;
        TreeListNode focusedNode;
        TreeListColumn focusedColumn;
        TreeListColumn sizingColumn;
        int sizingStartX, sizingStartWidth;
        TreeListColumn pressedHeader;
        TreeListCustomizationForm customizationForm;
        BorderStyles borderStyle = BorderStyles.Default;
        const int IndentWidth = 18, ImageSize = 16;

        public TreeList()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            columns = new TreeListColumnCollection(this);
            nodes = new TreeListNodes(this, null);
            OptionsView.Owner = this;
            vScroll.Dock = DockStyle.Right;
            hScroll.Dock = DockStyle.Bottom;
            vScroll.Scroll += delegate { Invalidate(); };
            vScroll.ValueChanged += delegate { Invalidate(); };
            hScroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(vScroll);
            Controls.Add(hScroll);
            UpdateScrollBars();
        }

        public TreeListColumnCollection Columns { get { return columns; } }
        public TreeListNodes Nodes { get { return nodes; } }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        /// <summary>
        /// Conditions added here are only stored and cells are painted without them, whereas
        /// DevExpress applies a matching condition's appearance to the cell or row.
        /// </summary>
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        /// <summary>The node images; a node shows SelectImageIndex while focused and ImageIndex otherwise.</summary>
        public object SelectImageList { get; set; }
        public TreeListState State { get; private set; }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        /// <summary>The open column chooser, or null.</summary>
        public TreeListCustomizationForm CustomizationForm { get { return customizationForm; } }

        public event CreateCustomNodeEventHandler CreateCustomNode;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event NodeEventHandler AfterFocusNode;
        public event BeforeExpandEventHandler BeforeExpand;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event TreeListMenuEventHandler ShowTreeListMenu;
        public event EventHandler ShowCustomizationForm;
        public event EventHandler HideCustomizationForm;
        public event ColumnWidthChangedEventHandler ColumnWidthChanged;
        public event EventHandler EndSorting;

        #region Nodes

        public void BeginUnboundLoad() { unboundLoadCount++; }

        public void EndUnboundLoad()
        {
            if (unboundLoadCount > 0)
                unboundLoadCount--;
            NodesChanged();
        }

        /// <summary>Adds a node with the given cell values (in column order) under a parent node, or at the root for null.</summary>
        public TreeListNode AppendNode(object[] nodeData, TreeListNode parentNode)
        {
            TreeListNodes owner = parentNode == null ? nodes : parentNode.Nodes;
            int id = nextNodeId++;
            CreateCustomNodeEventArgs args = new CreateCustomNodeEventArgs(id, owner);
            if (CreateCustomNode != null)
                CreateCustomNode(this, args);
            TreeListNode node = args.Node ?? new TreeListNode(id, owner);
            node.SetValues(nodeData);
            owner.Add(node);
            return node;
        }

        /// <summary>Adds a node under the node with the given id, or at the root for -1.</summary>
        public TreeListNode AppendNode(object[] nodeData, int parentNodeId)
        {
            return AppendNode(nodeData, FindNodeByID(parentNodeId));
        }

        internal TreeListNode FindNodeByID(int nodeId)
        {
            foreach (TreeListNode node in AllNodes(nodes))
                if (node.Id == nodeId)
                    return node;
            return null;
        }

        /// <summary>The first node, in tree order, whose cell in the field's column equals the value.</summary>
        public TreeListNode FindNodeByFieldValue(string fieldName, object value)
        {
            TreeListColumn column = columns[fieldName];
            if (column == null)
                return null;
            foreach (TreeListNode node in AllNodes(nodes))
                if (Equals(node.GetValueAt(column.AbsoluteIndex), value))
                    return node;
            return null;
        }

        public void ClearNodes() { nodes.Clear(); }

        static IEnumerable<TreeListNode> AllNodes(TreeListNodes collection)
        {
            foreach (TreeListNode node in collection)
            {
                yield return node;
                if (node.HasChildren)
                    foreach (TreeListNode child in AllNodes(node.Nodes))
                        yield return child;
            }
        }

        internal void NodesChanged()
        {
            rowsDirty = true;
            if (unboundLoadCount == 0)
            {
                UpdateScrollBars();
                Invalidate();
            }
        }

        internal void ColumnsChanged()
        {
            UpdateScrollBars();
            Invalidate();
        }

        /// <summary>The row that takes the focus when a node is removed: the next row outside it, else the one before.</summary>
        internal TreeListNode FocusAfterRemoving(TreeListNode removed)
        {
            List<TreeListNode> visible = VisibleRows;
            int index = visible.IndexOf(removed);
            if (index < 0)
                return removed.ParentNode;
            for (int i = index + 1; i < visible.Count; i++)
                if (!visible[i].IsDescendantOf(removed))
                    return visible[i];
            return index > 0 ? visible[index - 1] : null;
        }

        /// <summary>After nodes were removed: a focus that was among them moves to the given node (or nowhere).</summary>
        internal void NodesRemoved(bool focusRemoved, TreeListNode nextFocus)
        {
            NodesChanged();
            if (focusRemoved)
                SetFocus(nextFocus);
        }

        internal void OnBeforeExpand(TreeListNode node)
        {
            // BeforeExpandEventArgs has no CanExpand in this stub, so a handler cannot keep a node
            // collapsed as it can in DevExpress.
            if (BeforeExpand != null)
                BeforeExpand(this, new BeforeExpandEventArgs(node));
        }

        List<TreeListNode> VisibleRows
        {
            get
            {
                if (rowsDirty)
                {
                    rows.Clear();
                    AddRows(nodes);
                    rowsDirty = false;
                }
                return rows;
            }
        }

        void AddRows(TreeListNodes collection)
        {
            foreach (TreeListNode node in Sorted(collection))
            {
                rows.Add(node);
                if (node.Expanded && node.HasChildren)
                    AddRows(node.Nodes);
            }
        }

        #endregion

        #region Focus

        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set { SetFocus(value); }
        }

        public void SetFocusedNode(TreeListNode node) { SetFocus(node); }

        public TreeListColumn FocusedColumn
        {
            get { return focusedColumn; }
            set { focusedColumn = value; Invalidate(); }
        }

        void SetFocus(TreeListNode node)
        {
            if (node == focusedNode)
                return;
            if (node != null && node.TreeList != this)
                return;
            if (node != null && BeforeFocusNode != null)
                BeforeFocusNode(this, new BeforeFocusNodeEventArgs(node));
            focusedNode = node;
            if (node != null)
            {
                for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                    parent.Expanded = true;
                MakeVisible(node);
            }
            Invalidate();
            if (node != null && AfterFocusNode != null)
                AfterFocusNode(this, new NodeEventArgs(node));
        }

        void MakeVisible(TreeListNode node)
        {
            int index = VisibleRows.IndexOf(node);
            if (index < 0)
                return;
            UpdateScrollBars();
            int page = RowsPerPage;
            if (index < TopVisibleNodeIndex)
                TopVisibleNodeIndex = index;
            else if (page > 0 && index >= TopVisibleNodeIndex + page)
                TopVisibleNodeIndex = index - page + 1;
        }

        #endregion

        #region Sorting

        /// <summary>Sorts the rows by one column (SortOrder.None shows them in the order they were added).</summary>
        internal void SortBy(TreeListColumn column, SortOrder order)
        {
            // Only one column sorts at a time because every other column is cleared first, whereas
            // DevExpress can sort by several columns at once.
            foreach (TreeListColumn other in columns)
                other.SetSortOrder(SortOrder.None);
            column.SetSortOrder(order);
            NodesChanged();
            if (EndSorting != null)
                EndSorting(this, EventArgs.Empty);
        }

        IEnumerable<TreeListNode> Sorted(TreeListNodes collection)
        {
            TreeListColumn sortColumn = null;
            foreach (TreeListColumn column in columns)
                if (column.SortOrder != SortOrder.None)
                    sortColumn = column;
            List<TreeListNode> list = new List<TreeListNode>();
            foreach (TreeListNode node in collection)
                list.Add(node);
            if (sortColumn == null || list.Count < 2)
                return list;
            // A stable insertion sort, so equal rows keep the order they were added in.
            for (int i = 1; i < list.Count; i++)
            {
                TreeListNode node = list[i];
                int j = i - 1;
                while (j >= 0 && Compare(list[j], node, sortColumn) > 0)
                {
                    list[j + 1] = list[j];
                    j--;
                }
                list[j + 1] = node;
            }
            return list;
        }

        int Compare(TreeListNode node1, TreeListNode node2, TreeListColumn column)
        {
            object value1 = node1.GetValueAt(column.AbsoluteIndex), value2 = node2.GetValueAt(column.AbsoluteIndex);
            int result;
            if (value1 == null || value2 == null)
                result = value1 == null ? (value2 == null ? 0 : -1) : 1;
            else if (value1.GetType() == value2.GetType() && value1 is IComparable)
                result = ((IComparable)value1).CompareTo(value2);
            else
                result = string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
            // The arguments have no Node1, Node2 or SortOrder, which DevExpress's
            // CompareNodeValuesEventArgs carries, so a handler sees only the two values, the
            // column and the result.
            CompareNodeValuesEventArgs args = new CompareNodeValuesEventArgs(value1, value2, column, result);
            if (CompareNodeValues != null)
                CompareNodeValues(this, args);
            return column.SortOrder == SortOrder.Descending ? -args.Result : args.Result;
        }

        #endregion

        #region Geometry

        int HeaderHeight { get { return OptionsView.ShowColumns ? Font.Height + 8 : 0; } }
        int RowHeight { get { return Math.Max(Font.Height + 4, ImageSize + 2); } }
        /// <summary>The width of the border round the headers and rows.</summary>
        int Border { get { return borderStyle == BorderStyles.NoBorder ? 0 : 1; } }

        Rectangle DataArea
        {
            get
            {
                int right = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0) - Border;
                int bottom = ClientSize.Height - (hScroll.Visible ? hScroll.Height : 0) - Border;
                int top = Border + HeaderHeight;
                return Rectangle.FromLTRB(Border, top, Math.Max(Border, right), Math.Max(top, bottom));
            }
        }

        int RowsPerPage { get { return Math.Max(1, DataArea.Height / RowHeight); } }

        int TotalColumnWidth
        {
            get
            {
                int total = 0;
                foreach (TreeListColumn column in VisibleColumns)
                    total += column.Width;
                return total;
            }
        }

        /// <summary>The left edge of a visible column, in client coordinates.</summary>
        int ColumnLeft(TreeListColumn target)
        {
            int x = Border - LeftCoord;
            foreach (TreeListColumn column in VisibleColumns)
            {
                if (column == target)
                    return x;
                x += column.Width;
            }
            return x;
        }

        IEnumerable<TreeListColumn> VisibleColumns
        {
            get
            {
                foreach (TreeListColumn column in columns)
                    if (column.Visible)
                        yield return column;
            }
        }

        TreeListColumn FirstVisibleColumn
        {
            get
            {
                foreach (TreeListColumn column in VisibleColumns)
                    return column;
                return null;
            }
        }

        /// <summary>The index of the first row shown.</summary>
        public int TopVisibleNodeIndex
        {
            get { return vScroll.Visible ? vScroll.Value : 0; }
            set { ScrollTo(vScroll, value); }
        }

        /// <summary>The horizontal scroll position in pixels.</summary>
        public int LeftCoord
        {
            get { return hScroll.Visible ? hScroll.Value : 0; }
            set { ScrollTo(hScroll, value); }
        }

        static void ScrollTo(ScrollBar bar, int value)
        {
            if (bar.Visible)
                bar.Value = Math.Max(0, Math.Min(Math.Max(0, bar.Maximum - bar.LargeChange + 1), value));
        }

        /// <summary>Shows a scroll bar over a total of which a page is in view, or hides it at 0.</summary>
        static void SetScrollRange(ScrollBar bar, bool needed, int total, int page, int step)
        {
            bar.Visible = needed;
            if (!needed)
            {
                bar.Value = 0;
                return;
            }
            bar.Minimum = 0;
            bar.LargeChange = page;
            bar.SmallChange = step;
            bar.Maximum = Math.Max(0, total - 1);
            if (bar.Value > Math.Max(0, total - page))
                bar.Value = Math.Max(0, total - page);
        }

        void UpdateScrollBars()
        {
            if (unboundLoadCount > 0)
                return;
            int rowCount = VisibleRows.Count;
            int dataWidth = ClientSize.Width - Border - 2;
            bool needH = TotalColumnWidth > dataWidth;
            int dataHeight = ClientSize.Height - Border - HeaderHeight - (needH ? hScroll.Height : 0) - 2;
            int page = Math.Max(1, dataHeight / RowHeight);
            bool needV = rowCount > page;
            if (needV && !needH)
                needH = TotalColumnWidth > dataWidth - vScroll.Width;
            SetScrollRange(vScroll, needV, rowCount, page, 1);
            SetScrollRange(hScroll, needH, TotalColumnWidth, Math.Max(1, dataWidth - (needV ? vScroll.Width : 0)), 20);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ColumnsChanged();
        }

        /// <summary>What lies at a point in client coordinates: a column header or its edge, a cell or an expand button.</summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            Rectangle data = DataArea;
            if (OptionsView.ShowColumns && point.Y >= Border && point.Y < Border + HeaderHeight)
            {
                foreach (TreeListColumn column in VisibleColumns)
                {
                    int right = ColumnLeft(column) + column.Width;
                    if (Math.Abs(point.X - right) <= 3)
                        return new TreeListHitInfo(HitInfoType.ColumnEdge, null, column);
                    if (point.X >= ColumnLeft(column) && point.X < right)
                        return new TreeListHitInfo(HitInfoType.Column, null, column);
                }
                return new TreeListHitInfo(HitInfoType.None, null, null);
            }
            int index = TopVisibleNodeIndex + (point.Y - data.Top) / RowHeight;
            List<TreeListNode> visible = VisibleRows;
            if (!data.Contains(point) || index < 0 || index >= visible.Count)
                return new TreeListHitInfo(HitInfoType.None, null, null);
            TreeListNode node = visible[index];
            TreeListColumn first = FirstVisibleColumn;
            foreach (TreeListColumn column in VisibleColumns)
            {
                int left = ColumnLeft(column);
                if (point.X < left || point.X >= left + column.Width)
                    continue;
                if (column == first)
                {
                    int indent = left + node.Level * IndentWidth;
                    if (point.X >= indent && point.X < indent + IndentWidth)
                        return new TreeListHitInfo(node.HasChildren ? HitInfoType.Button : HitInfoType.Row, node, column);
                    if (point.X < indent)
                        return new TreeListHitInfo(HitInfoType.Row, node, column);
                }
                return new TreeListHitInfo(HitInfoType.Cell, node, column);
            }
            return new TreeListHitInfo(HitInfoType.Row, node, null);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            if (borderStyle != BorderStyles.NoBorder)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            Rectangle data = DataArea;
            if (OptionsView.ShowColumns)
                PaintHeaders(g, data);
            ImageList images = SelectImageList as ImageList;
            List<TreeListNode> visible = VisibleRows;
            int rowHeight = RowHeight;
            TreeListColumn first = FirstVisibleColumn;
            Region clip = g.Clip;
            for (int index = TopVisibleNodeIndex, y = data.Top; index < visible.Count && y < data.Bottom; index++, y += rowHeight)
            {
                TreeListNode node = visible[index];
                bool focused = node == focusedNode;
                bool highlighted = (focused && OptionsSelection.EnableAppearanceFocusedRow) || node.Selected;
                Color back = highlighted ? (Focused || !focused ? SystemColors.Highlight : SystemColors.ControlDark) : BackColor;
                Color fore = highlighted ? SystemColors.HighlightText : ForeColor;
                Rectangle rowBounds = new Rectangle(data.Left, y, data.Width, rowHeight);
                g.SetClip(rowBounds);
                foreach (TreeListColumn column in VisibleColumns)
                {
                    Rectangle cell = new Rectangle(ColumnLeft(column), y, column.Width, rowHeight);
                    if (cell.Right < data.Left || cell.Left > data.Right)
                        continue;
                    int textLeft = cell.Left + 2;
                    bool cellHighlighted = highlighted && (column == first || !focused || OptionsSelection.EnableAppearanceFocusedRow);
                    using (SolidBrush brush = new SolidBrush(cellHighlighted ? back : BackColor))
                        g.FillRectangle(brush, cell);
                    if (column == first)
                    {
                        int indent = cell.Left + node.Level * IndentWidth;
                        if (node.HasChildren)
                        {
                            Rectangle button = new Rectangle(indent + (IndentWidth - 9) / 2, y + (rowHeight - 9) / 2, 8, 8);
                            using (SolidBrush brush = new SolidBrush(BackColor))
                                g.FillRectangle(brush, button);
                            g.DrawRectangle(SystemPens.ControlDark, button);
                            g.DrawLine(SystemPens.ControlText, button.Left + 2, button.Top + 4, button.Right - 2, button.Top + 4);
                            if (!node.Expanded)
                                g.DrawLine(SystemPens.ControlText, button.Left + 4, button.Top + 2, button.Left + 4, button.Bottom - 2);
                        }
                        textLeft = indent + IndentWidth;
                        int imageIndex = focused ? node.SelectImageIndex : node.ImageIndex;
                        if (images != null && imageIndex >= 0 && imageIndex < images.Images.Count)
                        {
                            g.DrawImage(images.Images[imageIndex], textLeft, y + (rowHeight - ImageSize) / 2, ImageSize, ImageSize);
                            textLeft += ImageSize + 3;
                        }
                    }
                    Rectangle text = new Rectangle(textLeft, y, cell.Right - textLeft - 2, rowHeight);
                    TextRenderer.DrawText(g, node.GetDisplayText(column), Font, text, cellHighlighted ? fore : ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                }
                g.Clip = clip;
            }
        }

        void PaintHeaders(Graphics g, Rectangle data)
        {
            Rectangle header = new Rectangle(Border, Border, data.Width, HeaderHeight);
            g.FillRectangle(SystemBrushes.Control, header);
            Region clip = g.Clip;
            g.SetClip(header);
            foreach (TreeListColumn column in VisibleColumns)
            {
                Rectangle cell = new Rectangle(ColumnLeft(column), header.Top, column.Width, header.Height);
                ControlPaint.DrawBorder3D(g, cell, column == pressedHeader ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
                Rectangle text = new Rectangle(cell.Left + 4, cell.Top, cell.Width - (column.SortOrder != SortOrder.None ? 20 : 8), cell.Height);
                TextRenderer.DrawText(g, column.Caption, Font, text, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                if (column.SortOrder != SortOrder.None)
                {
                    int cx = cell.Right - 10, cy = cell.Top + cell.Height / 2;
                    Point[] glyph = column.SortOrder == SortOrder.Ascending
                        ? new[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
                        : new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
                    g.FillPolygon(SystemBrushes.ControlDark, glyph);
                }
            }
            g.Clip = clip;
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && hit.HitInfoType == HitInfoType.ColumnEdge)
            {
                sizingColumn = hit.Column;
                sizingStartX = e.X;
                sizingStartWidth = hit.Column.Width;
                State = TreeListState.ColumnSizing;
                Capture = true;
                return;
            }
            // Pressing a header only prepares a sort click. Headers cannot be dragged to reorder
            // or hide columns as they can in DevExpress.
            if (e.Button == MouseButtons.Left && hit.HitInfoType == HitInfoType.Column)
            {
                pressedHeader = hit.Column;
                Invalidate();
                return;
            }
            if (hit.Node == null || e.Button != MouseButtons.Left)
                return;
            if (hit.HitInfoType == HitInfoType.Button)
            {
                hit.Node.Expanded = !hit.Node.Expanded;
                return;
            }
            SetFocus(hit.Node);
            if (hit.Column != null)
                FocusedColumn = hit.Column;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (State == TreeListState.ColumnSizing && sizingColumn != null)
            {
                sizingColumn.Width = sizingStartWidth + e.X - sizingStartX;
                return;
            }
            Cursor = CalcHitInfo(e.Location).HitInfoType == HitInfoType.ColumnEdge ? Cursors.VSplit : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (State == TreeListState.ColumnSizing)
            {
                TreeListColumn column = sizingColumn;
                sizingColumn = null;
                State = TreeListState.Regular;
                Capture = false;
                // The arguments are empty, whereas DevExpress's ColumnChangedEventArgs names the
                // column whose width changed.
                if (column != null && column.Width != sizingStartWidth && ColumnWidthChanged != null)
                    ColumnWidthChanged(this, new ColumnChangedEventArgs());
            }
            else if (pressedHeader != null)
            {
                TreeListColumn column = pressedHeader;
                pressedHeader = null;
                Invalidate();
                TreeListHitInfo hit = CalcHitInfo(e.Location);
                if (hit.HitInfoType == HitInfoType.Column && hit.Column == column)
                    SortBy(column, column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
            }
            else if (e.Button == MouseButtons.Right)
            {
                TreeListHitInfo hit = CalcHitInfo(e.Location);
                if (hit.HitInfoType == HitInfoType.Column || hit.HitInfoType == HitInfoType.ColumnEdge)
                    ShowColumnMenu(e.Location);
            }
            base.OnMouseUp(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            TreeListHitInfo hit = CalcHitInfo(PointToClient(MousePosition));
            if ((hit.HitInfoType == HitInfoType.Cell || hit.HitInfoType == HitInfoType.Row) && hit.Node.HasChildren)
                hit.Node.Expanded = !hit.Node.Expanded;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            TopVisibleNodeIndex -= e.Delta / 40;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        /// <summary>The column header menu: the column chooser; ShowTreeListMenu may change it first.</summary>
        void ShowColumnMenu(Point location)
        {
            // The menu holds only the column chooser item, while DevExpress's column header menu
            // also offers sorting and best-fit items.
            DXPopupMenu menu = new DXPopupMenu();
            menu.Items.Add(new DXMenuItem("Column Chooser", delegate { ColumnsCustomization(); }));
            if (ShowTreeListMenu != null)
                ShowTreeListMenu(this, new TreeListMenuEventArgs(menu));
            menu.Fill(columnMenuStrip);
            if (columnMenuStrip.Items.Count > 0)
                columnMenuStrip.Show(this, location);
        }

        /// <summary>Opens the column chooser.</summary>
        internal void ColumnsCustomization()
        {
            // This method is internal here, while DevExpress's TreeList.ColumnsCustomization is
            // public. A second call only shows the form that is already open.
            if (customizationForm == null)
            {
                customizationForm = new TreeListCustomizationForm(this);
                customizationForm.Location = PointToScreen(new Point(Width / 2, Border + HeaderHeight));
                customizationForm.FormClosed += delegate
                {
                    customizationForm = null;
                    if (HideCustomizationForm != null)
                        HideCustomizationForm(this, EventArgs.Empty);
                };
                if (ShowCustomizationForm != null)
                    ShowCustomizationForm(this, EventArgs.Empty);
            }
            customizationForm.Show(FindForm());
        }

        #endregion

        #region Layout in the registry

        /// <summary>Saves each column's visibility, width and sorting under a registry key (a full path such as HKEY_LOCAL_MACHINE\...).</summary>
        public void SaveLayoutToRegistry(string path)
        {
            // The layout is stored as one string value rather than in DevExpress's layout format,
            // so DevExpress cannot read a layout saved here, nor this stub one saved by
            // DevExpress. Column order is not saved.
            StringBuilder layout = new StringBuilder();
            foreach (TreeListColumn column in columns)
            {
                layout.Append(column.FieldName).Append('|').Append(column.Visible).Append('|')
                    .Append(column.Width).Append('|').Append(column.SortOrder).Append(';');
            }
            Registry.SetValue(path, "Columns", layout.ToString());
        }

        /// <summary>Restores what SaveLayoutToRegistry saved; a missing key leaves the columns as they are.</summary>
        public void RestoreLayoutFromRegistry(string path)
        {
            string layout = Registry.GetValue(path, "Columns", null) as string;
            if (layout == null)
                return;
            foreach (string entry in layout.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('|');
                TreeListColumn column = columns[parts[0]];
                if (column == null)
                    continue;
                column.Visible = bool.Parse(parts[1]);
                column.Width = int.Parse(parts[2]);
                SortOrder order = (SortOrder)Enum.Parse(typeof(SortOrder), parts[3]);
                if (order != SortOrder.None)
                    column.SortOrder = order;
            }
        }

        #endregion

        /// <summary>
        /// BeginInit does nothing, and EndInit only recomputes the scroll bars and repaints,
        /// whereas DevExpress locks updates between the two calls.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { ColumnsChanged(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                columnMenuStrip.Dispose();
                if (customizationForm != null)
                    customizationForm.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeListNode node) { Node = node; }

        public TreeListNode Node { get; private set; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        internal BeforeFocusNodeEventArgs(TreeListNode node) : base(node) { }
    }

    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        internal BeforeExpandEventArgs(TreeListNode node) : base(node) { }
    }

    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class CreateCustomNodeEventArgs : EventArgs
    {
        internal CreateCustomNodeEventArgs(int nodeId, TreeListNodes owner)
        {
            NodeID = nodeId;
            Owner = owner;
        }

        public int NodeID { get; private set; }
        public TreeListNodes Owner { get; private set; }
        /// <summary>The node to add; a handler sets it to a node of its own class.</summary>
        public TreeListNode Node { get; set; }
    }

    public delegate void CreateCustomNodeEventHandler(object sender, CreateCustomNodeEventArgs e);

    public class CompareNodeValuesEventArgs : EventArgs
    {
        internal CompareNodeValuesEventArgs(object nodeValue1, object nodeValue2, TreeListColumn column, int result)
        {
            NodeValue1 = nodeValue1;
            NodeValue2 = nodeValue2;
            Column = column;
            Result = result;
        }

        public object NodeValue1 { get; private set; }
        public object NodeValue2 { get; private set; }
        public TreeListColumn Column { get; private set; }
        /// <summary>The comparison result (negative, zero or positive), for ascending order.</summary>
        public int Result { get; set; }
    }

    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

    public class TreeListMenuEventArgs : EventArgs
    {
        internal TreeListMenuEventArgs(DXPopupMenu menu) { Menu = menu; }

        public DXPopupMenu Menu { get; private set; }
    }

    public delegate void TreeListMenuEventHandler(object sender, TreeListMenuEventArgs e);

    public class ColumnChangedEventArgs : EventArgs
    {
    }

    public delegate void ColumnWidthChangedEventHandler(object sender, ColumnChangedEventArgs e);
}
