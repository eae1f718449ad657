// Stands in for DevExpress (DevExpress.XtraTreeList.Nodes, .Columns and .StyleFormatConditions): the nodes, node
// collections and columns of the tree list, and its style conditions (kept, not applied).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A row of a TreeList: one value per column, an image, children and its expanded, focused and selected state.</summary>
    public class TreeListNode
    {
        readonly int id;
        TreeListNodes owner;
        TreeListNodes nodes;
        object[] values = new object[0];
        object tag;
        int imageIndex = -1, selectImageIndex = -1;
        bool hasChildren, expanded, selected;

        public TreeListNode(int id, TreeListNodes owner)
        {
            this.id = id;
            this.owner = owner;
        }

        public int Id { get { return id; } }
        internal TreeList TreeList { get { return owner == null ? null : owner.TreeList; } }
        public TreeListNode ParentNode { get { return owner == null ? null : owner.ParentNode; } }

        public TreeListNodes Nodes
        {
            get
            {
                if (nodes == null)
                    nodes = new TreeListNodes(owner == null ? null : owner.TreeList, this);
                return nodes;
            }
        }

        public object Tag { get { return tag; } set { tag = value; } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Repaint(); } }
        public int SelectImageIndex { get { return selectImageIndex; } set { selectImageIndex = value; Repaint(); } }

        /// <summary>Whether the node shows an expand button: it has child nodes, or it is marked as having them.</summary>
        public bool HasChildren
        {
            get { return hasChildren || (nodes != null && nodes.Count > 0); }
            set { hasChildren = value; Changed(); }
        }

        /// <summary>Expanding raises the tree list's BeforeExpand first.</summary>
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (value == expanded)
                    return;
                // Only expanding raises an event in this stub, and only BeforeExpand; collapsing
                // raises none. The DevExpress tree list also raises AfterExpand, BeforeCollapse
                // and AfterCollapse around these changes.
                if (value && TreeList != null)
                    TreeList.OnBeforeExpand(this);
                expanded = value;
                Changed();
            }
        }

        public bool Focused { get { return TreeList != null && TreeList.FocusedNode == this; } }
        public bool Selected { get { return selected; } set { selected = value; Repaint(); } }

        internal int Level
        {
            get
            {
                int level = 0;
                for (TreeListNode parent = ParentNode; parent != null; parent = parent.ParentNode)
                    level++;
                return level;
            }
        }

        /// <summary>The text shown in a column's cell.</summary>
        public string GetDisplayText(TreeListColumn column)
        {
            // The cell text here is only the stored value's ToString, or an empty string for a
            // null value or null column. DevExpress formats the text through the column's display
            // format and editor.
            object value = column == null ? null : GetValueAt(column.AbsoluteIndex);
            return value == null ? "" : value.ToString();
        }

        /// <summary>Sets a cell; the column is given as a TreeListColumn or its field name.</summary>
        public void SetValue(object columnId, object value)
        {
            TreeListColumn column = columnId as TreeListColumn;
            if (column == null && columnId is string && TreeList != null)
                column = TreeList.Columns[(string)columnId];
            int index = column == null ? -1 : column.AbsoluteIndex;
            if (index < 0)
                return;
            if (index >= values.Length)
                Array.Resize(ref values, index + 1);
            values[index] = value;
            Changed();
        }

        internal object GetValueAt(int index)
        {
            return index >= 0 && index < values.Length ? values[index] : null;
        }

        internal void SetValues(object[] cellValues)
        {
            values = cellValues == null ? new object[0] : (object[])cellValues.Clone();
        }

        internal void SetOwner(TreeListNodes newOwner)
        {
            owner = newOwner;
            if (nodes != null)
                nodes.TreeList = newOwner == null ? null : newOwner.TreeList;
        }

        internal bool IsDescendantOf(TreeListNode ancestor)
        {
            for (TreeListNode node = this; node != null; node = node.ParentNode)
                if (node == ancestor)
                    return true;
            return false;
        }

        void Changed()
        {
            if (TreeList != null)
                TreeList.NodesChanged();
        }

        void Repaint()
        {
            if (TreeList != null)
                TreeList.Invalidate();
        }
    }

    /// <summary>The child nodes of a node, or the root nodes of a tree list.</summary>
    public class TreeListNodes : IEnumerable
    {
        readonly List<TreeListNode> nodes = new List<TreeListNode>();
        TreeList treeList;
        readonly TreeListNode parentNode;

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            this.treeList = treeList;
            this.parentNode = parentNode;
        }

        internal TreeList TreeList
        {
            get { return treeList; }
            set
            {
                treeList = value;
                foreach (TreeListNode node in nodes)
                    node.SetOwner(this);
            }
        }

        public TreeListNode ParentNode { get { return parentNode; } }
        public int Count { get { return nodes.Count; } }
        public TreeListNode this[int index] { get { return nodes[index]; } }
        public IEnumerator GetEnumerator() { return nodes.GetEnumerator(); }

        internal void Add(TreeListNode node)
        {
            node.SetOwner(this);
            nodes.Add(node);
            if (treeList != null)
                treeList.NodesChanged();
        }

        /// <summary>Removes a node with its children; if it held the focus, the focus moves to a neighbouring row.</summary>
        public void Remove(TreeListNode node)
        {
            if (!nodes.Contains(node))
                return;
            TreeList list = treeList;
            bool focusRemoved = list != null && list.FocusedNode != null && list.FocusedNode.IsDescendantOf(node);
            TreeListNode nextFocus = focusRemoved ? list.FocusAfterRemoving(node) : null;
            nodes.Remove(node);
            node.SetOwner(null);
            if (list != null)
                list.NodesRemoved(focusRemoved, nextFocus);
        }

        /// <summary>Removes all nodes; a focus inside them moves to the parent node.</summary>
        public void Clear()
        {
            if (nodes.Count == 0)
                return;
            TreeList list = treeList;
            TreeListNode focused = list == null ? null : list.FocusedNode;
            bool focusInside = false;
            foreach (TreeListNode node in nodes)
                if (focused != null && focused.IsDescendantOf(node))
                    focusInside = true;
            List<TreeListNode> removed = new List<TreeListNode>(nodes);
            nodes.Clear();
            foreach (TreeListNode node in removed)
                node.SetOwner(null);
            if (list != null)
                list.NodesRemoved(focusInside, parentNode);
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowMove { get; set; } = true;
    }

    public class TreeListColumn : Component
    {
        string caption = "";
        int width = 75;
        bool visible = true;
        SortOrder sortOrder = SortOrder.None;
        internal TreeList TreeList;
        internal int AbsoluteIndex = -1;

        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();

        public string Caption { get { return caption; } set { caption = value ?? ""; Repaint(); } }
        public bool Visible { get { return visible; } set { visible = value; Relayout(); } }

        public int Width
        {
            get { return width; }
            set
            {
                width = Math.Max(10, value);
                Relayout();
            }
        }

        /// <summary>Sorting by the column; setting it sorts the rows by this column alone.</summary>
        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                if (TreeList != null)
                    TreeList.SortBy(this, value);
                else
                    sortOrder = value;
            }
        }

        internal void SetSortOrder(SortOrder value) { sortOrder = value; }

        void Repaint()
        {
            if (TreeList != null)
                TreeList.Invalidate();
        }

        void Relayout()
        {
            if (TreeList != null)
                TreeList.ColumnsChanged();
        }
    }

    public class TreeListColumnCollection : IEnumerable
    {
        readonly List<TreeListColumn> columns = new List<TreeListColumn>();
        readonly TreeList treeList;

        internal TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }

        public TreeListColumn this[int index] { get { return columns[index]; } }

        /// <summary>The column bound to a field (or, failing that, of that name), or null.</summary>
        public TreeListColumn this[string fieldName]
        {
            get
            {
                foreach (TreeListColumn column in columns)
                    if (column.FieldName == fieldName)
                        return column;
                foreach (TreeListColumn column in columns)
                    if (column.Name == fieldName)
                        return column;
                return null;
            }
        }

        public void Add(TreeListColumn column)
        {
            column.TreeList = treeList;
            column.AbsoluteIndex = columns.Count;
            columns.Add(column);
            treeList.ColumnsChanged();
        }

        public void AddRange(TreeListColumn[] range)
        {
            foreach (TreeListColumn column in range)
                Add(column);
        }

        public IEnumerator GetEnumerator() { return columns.GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    /// <summary>A condition styling matching cells; kept by the tree list, not applied.</summary>
    public class StyleFormatCondition
    {
    }

    public class StyleFormatConditionCollection : List<StyleFormatCondition> { }
}
