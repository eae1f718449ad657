// Stands in for DevExpress (DevExpress.XtraGrid, .Columns, .Views.Base, .Views.Grid): a grid control showing its
// DataSource through its main view, on a System.Windows.Forms.DataGridView. Row handles are the rows' positions
// in the grid; the view raises the editing, validation and focus events the grid's own events give rise to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Table = new DataGridView();
        internal readonly ToolTip ErrorTip = new ToolTip();
        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            Table.Dock = DockStyle.Fill;
            Table.AutoGenerateColumns = false;
            Table.AllowUserToAddRows = false;
            Table.AllowUserToDeleteRows = false;
            Table.AllowUserToResizeRows = false;
            Table.RowHeadersVisible = false;
            Table.BackgroundColor = SystemColors.Window;
            Table.BorderStyle = System.Windows.Forms.BorderStyle.None;
            Table.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Table.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            Table.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Table.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
            Controls.Add(Table);
        }

        /// <summary>The data shown: a DataTable.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                GridView view = mainView as GridView;
                if (view != null)
                    view.Bind();
            }
        }

        /// <summary>
        /// Null until assigned in this stub, whereas a new DevExpress GridControl already has a
        /// default view. Only the DataSource setter binds rows here, so assigning MainView after
        /// DataSource leaves the grid empty until DataSource is assigned again.
        /// </summary>
        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (mainView != null)
                    mainView.GridControl = this;
            }
        }

        /// <summary>
        /// Stored only: this stub never reads ViewCollection, RepositoryItems, EmbeddedNavigator or
        /// LookAndFeel, so none of them changes what the grid shows, while in DevExpress the
        /// look-and-feel settings change how the grid is painted.
        /// </summary>
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>Ends the edit in progress, so the data source holds the edited values, and shows the data again.</summary>
        public void RefreshDataSource()
        {
            if (Table.IsCurrentCellInEditMode)
                Table.EndEdit();
            if (BindingContext != null && dataSource != null)
            {
                BindingManagerBase manager = BindingContext[dataSource];
                if (manager != null)
                    manager.EndCurrentEdit();
            }
            Table.Refresh();
        }

        /// <summary>
        /// Empty in this stub: settings made between BeginInit and EndInit take effect at once,
        /// where DevExpress holds back layout updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ErrorTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The record navigator of a grid; not shown by the stand-in.</summary>
    public class ControlNavigator
    {
        public string Name { get; set; } = "";
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        bool allowEdit = true;
        internal GridColumn Owner;

        public bool AllowEdit { get { return allowEdit; } set { allowEdit = value; if (Owner != null) Owner.Apply(); } }
    }

    public class GridColumn : Component
    {
        string caption = "", toolTip = "";
        int width;
        RepositoryItem columnEdit;
        internal GridView View;
        internal DataGridViewColumn Column;

        public GridColumn()
        {
            OptionsColumn = new OptionsColumn { Owner = this };
            AppearanceCell.Changed += delegate { Apply(); };
        }

        public string FieldName { get; set; } = "";
        public string Caption { get { return caption; } set { caption = value ?? ""; Apply(); } }
        public int Width { get { return Column != null ? Column.Width : width; } set { width = value; Apply(); } }
        public string ToolTip { get { return toolTip; } set { toolTip = value ?? ""; Apply(); } }
        /// <summary>The column rows are grouped by; the stand-in shows rows ungrouped.</summary>
        public int GroupIndex { get; set; } = -1;
        public OptionsColumn OptionsColumn { get; private set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        /// <summary>The editor of the column's cells: a combo box gives a drop-down list.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set
            {
                columnEdit = value;
                if (View != null)
                    View.BuildColumns();
            }
        }

        internal void Apply()
        {
            if (Column == null || View == null)
                return;
            Column.HeaderText = caption;
            Column.ToolTipText = toolTip;
            Column.ReadOnly = !View.OptionsBehavior.Editable || !OptionsColumn.AllowEdit || View.IsReadOnlyField(FieldName);
            // Combo-box columns are never sortable in this stub, even when AllowSort is on, while
            // DevExpress sorts such columns like any other.
            Column.SortMode = View.OptionsCustomization.AllowSort && !(Column is DataGridViewComboBoxColumn) ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            if (width > 0)
                Column.FillWeight = width;
            if (!AppearanceCell.ForeColor.IsEmpty)
                Column.DefaultCellStyle.ForeColor = AppearanceCell.ForeColor;
        }
    }

    public class GridColumnCollection : IEnumerable
    {
        readonly List<GridColumn> columns = new List<GridColumn>();

        /// <summary>The column bound to a field, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get
            {
                foreach (GridColumn column in columns)
                    if (column.FieldName == fieldName)
                        return column;
                return null;
            }
        }

        internal int Count { get { return columns.Count; } }
        internal void Add(GridColumn column) { columns.Add(column); }
        internal void Clear() { columns.Clear(); }
        public IEnumerator GetEnumerator() { return columns.GetEnumerator(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;

        public string Name { get; set; } = "";

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value)
                    return;
                gridControl = value;
                OnGridControlChanged();
            }
        }

        internal virtual void OnGridControlChanged() { }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no row handle in this stub, unlike DevExpress's arguments, which also give
        /// RowHandle beside Column and Value.
        /// </summary>
        internal CellValueChangedEventArgs(GridColumn column, object value)
        {
            Column = column;
            Value = value;
        }

        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class ValidateRowEventArgs : EventArgs
    {
        /// <summary>
        /// Carries only the row handle and Valid in this stub. DevExpress's arguments also give the
        /// row object and an ErrorText that is shown when the row is invalid.
        /// </summary>
        internal ValidateRowEventArgs(int rowHandle) { RowHandle = rowHandle; }

        public int RowHandle { get; private set; }
        public bool Valid { get; set; } = true;
    }

    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    public class InvalidRowExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Only the mode is carried in this stub. DevExpress's arguments also give the error text,
        /// the window caption and the row that failed.
        /// </summary>
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }

    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

    /// <summary>
    /// Empty in this stub. DevExpress's arguments give both the newly focused column and the one
    /// focused before.
    /// </summary>
    public class FocusedColumnChangedEventArgs : EventArgs
    {
    }

    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    /// <summary>The cell editor that is open: the value the cell had when editing began.</summary>
    public class GridCellEditor
    {
        internal GridCellEditor(object oldEditValue) { OldEditValue = oldEditValue; }

        public object OldEditValue { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus }

    public enum GridMultiSelectMode { RowSelect, CellSelect }

    /// <summary>A group of view options; a change is applied to the grid at once.</summary>
    public abstract class ViewOptions
    {
        internal GridView View;

        protected void Changed()
        {
            if (View != null)
                View.ApplyOptions();
        }
    }

    public class GridOptionsBehavior : ViewOptions
    {
        bool editable = true;

        public bool Editable { get { return editable; } set { editable = value; Changed(); } }
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
    }

    public class GridOptionsCustomization : ViewOptions
    {
        bool allowSort = true;

        public bool AllowSort { get { return allowSort; } set { allowSort = value; Changed(); } }
    }

    public class GridOptionsSelection : ViewOptions
    {
        bool multiSelect;
        GridMultiSelectMode multiSelectMode = GridMultiSelectMode.RowSelect;

        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool InvertSelection { get; set; }
        public bool MultiSelect { get { return multiSelect; } set { multiSelect = value; Changed(); } }
        public GridMultiSelectMode MultiSelectMode { get { return multiSelectMode; } set { multiSelectMode = value; Changed(); } }
    }

    public class GridOptionsView : ViewOptions
    {
        bool columnHeaders = true, horzLines = true, vertLines = true, indicator = true;

        /// <summary>Even and odd row colours are a look only; stored, not drawn.</summary>
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowColumnHeaders { get { return columnHeaders; } set { columnHeaders = value; Changed(); } }
        public bool ShowHorzLines { get { return horzLines; } set { horzLines = value; Changed(); } }
        public bool ShowVertLines { get { return vertLines; } set { vertLines = value; Changed(); } }
        public bool ShowIndicator { get { return indicator; } set { indicator = value; Changed(); } }
        /// <summary>
        /// Stored only: no group panel is drawn in this stub, whereas DevExpress shows a panel
        /// above the column headers where columns are dragged to group by them. ShowDetailButtons
        /// is likewise never read.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject RowSeparator { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
    }

    public class GridView : BaseView
    {
        internal const int InvalidRowHandle = int.MinValue;

        readonly GridColumnCollection columns = new GridColumnCollection();
        GridColumn lastFocusedColumn;
        GridCellEditor activeEditor;
        int modifiedRow = -1, currentRow = -1;
        /// <summary>The row being validated; it counts as focused until validation ends.</summary>
        int validatingRow = -1;
        int lastRowCount;

        public GridView()
        {
            OptionsBehavior = new GridOptionsBehavior { View = this };
            OptionsCustomization = new GridOptionsCustomization { View = this };
            OptionsSelection = new GridOptionsSelection { View = this };
            OptionsView = new GridOptionsView { View = this };
        }

        public GridColumnCollection Columns { get { return columns; } }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        /// <summary>The cell editor that is open, or null.</summary>
        public GridCellEditor ActiveEditor { get { return activeEditor; } }

        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event ValidateRowEventHandler ValidateRow;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        /// <summary>The grid shows no new-item row, so no new row is ever started and handlers are not kept.</summary>
        public event InitNewRowEventHandler InitNewRow { add { } remove { } }
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event EventHandler RowCountChanged;
        public event CancelEventHandler ShowingEditor;
        public event KeyEventHandler KeyDown;

        DataGridView Table { get { return GridControl == null ? null : GridControl.Table; } }

        /// <summary>The number of data rows.</summary>
        public int RowCount
        {
            get { return Table == null ? 0 : Table.Rows.Count; }
        }

        public int FocusedRowHandle
        {
            get
            {
                DataGridView table = Table;
                if (validatingRow >= 0)
                    return validatingRow;
                if (table == null || table.CurrentCell == null)
                    return InvalidRowHandle;
                return table.CurrentCell.RowIndex;
            }
            set
            {
                DataGridView table = Table;
                if (table == null || value < 0 || value >= RowCount)
                    return;
                int column = table.CurrentCell != null ? table.CurrentCell.ColumnIndex : FirstVisibleColumnIndex();
                if (column >= 0)
                    table.CurrentCell = table.Rows[value].Cells[column];
            }
        }

        public GridColumn FocusedColumn
        {
            get
            {
                DataGridView table = Table;
                if (table == null || table.CurrentCell == null)
                    return lastFocusedColumn;
                return ColumnOf(table.Columns[table.CurrentCell.ColumnIndex]);
            }
            set
            {
                DataGridView table = Table;
                if (value == null || value.Column == null || table == null || value.Column.DataGridView != table)
                {
                    lastFocusedColumn = value;
                    return;
                }
                int row = table.CurrentCell != null ? table.CurrentCell.RowIndex : (RowCount > 0 ? 0 : -1);
                if (row >= 0 && value.Column.Visible)
                    table.CurrentCell = table.Rows[row].Cells[value.Column.Index];
                else
                    lastFocusedColumn = value;
            }
        }

        /// <summary>Makes one grid column for each column of the table.</summary>
        public void PopulateColumns(DataTable table)
        {
            columns.Clear();
            foreach (DataColumn dataColumn in table.Columns)
            {
                GridColumn column = new GridColumn();
                column.FieldName = dataColumn.ColumnName;
                column.Caption = dataColumn.Caption;
                column.View = this;
                columns.Add(column);
            }
            BuildColumns();
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            DataGridView table = Table;
            if (table == null || rowHandle < 0 || rowHandle >= RowCount)
                return null;
            DataRowView view = (DataRowView)table.Rows[rowHandle].DataBoundItem;
            return view.Row.Table.Columns.Contains(fieldName) ? view[fieldName] : null;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return column == null ? null : GetRowCellValue(rowHandle, column.FieldName);
        }

        public void DeleteRow(int rowHandle)
        {
            DataGridView table = Table;
            if (table == null || rowHandle < 0 || rowHandle >= RowCount)
                return;
            ((DataRowView)table.Rows[rowHandle].DataBoundItem).Delete();
            CheckRowCount();
        }

        public void SelectCell(int rowHandle, GridColumn column)
        {
            DataGridView table = Table;
            if (table == null || column == null || column.Column == null || rowHandle < 0 || rowHandle >= RowCount)
                return;
            table.Rows[rowHandle].Cells[column.Column.Index].Selected = true;
        }

        /// <summary>Marks a cell of the focused row (or the row itself, for a null column) as wrong.</summary>
        public void SetColumnError(GridColumn column, string errorText)
        {
            DataGridView table = Table;
            int row = FocusedRowHandle;
            if (table == null || row < 0)
                return;
            if (column == null || column.Column == null)
                table.Rows[row].ErrorText = errorText ?? "";
            else
                table.Rows[row].Cells[column.Column.Index].ErrorText = errorText ?? "";
        }

        internal bool IsReadOnlyField(string fieldName)
        {
            DataTable data = GridControl == null ? null : GridControl.DataSource as DataTable;
            return data != null && data.Columns.Contains(fieldName) && data.Columns[fieldName].ReadOnly;
        }

        int FirstVisibleColumnIndex()
        {
            foreach (DataGridViewColumn column in Table.Columns)
                if (column.Visible)
                    return column.Index;
            return -1;
        }

        GridColumn ColumnOf(DataGridViewColumn gridColumn)
        {
            foreach (GridColumn column in columns)
                if (column.Column == gridColumn)
                    return column;
            return null;
        }

        internal override void OnGridControlChanged()
        {
            DataGridView table = Table;
            if (table == null)
                return;
            table.CellBeginEdit += Table_CellBeginEdit;
            table.EditingControlShowing += Table_EditingControlShowing;
            table.CurrentCellDirtyStateChanged += Table_CurrentCellDirtyStateChanged;
            table.CellValidating += Table_CellValidating;
            table.CellValueChanged += Table_CellValueChanged;
            table.CellEndEdit += Table_CellEndEdit;
            table.CurrentCellChanged += Table_CurrentCellChanged;
            table.RowsAdded += delegate { CheckRowCount(); };
            table.RowsRemoved += delegate { CheckRowCount(); };
            table.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (KeyDown != null)
                    KeyDown(this, e);
            };
            ApplyOptions();
        }

        /// <summary>Shows the grid's data source with this view's columns.</summary>
        internal void Bind()
        {
            DataGridView table = Table;
            if (table == null)
                return;
            object source = GridControl.DataSource;
            DataTable data = source as DataTable;
            if (columns.Count == 0 && data != null)
                PopulateColumns(data);
            modifiedRow = currentRow = -1;
            table.DataSource = null;
            table.Columns.Clear();
            foreach (GridColumn column in columns)
                column.Column = null;
            table.DataSource = source;
            BuildColumns();
            CheckRowCount();
        }

        /// <summary>Makes the grid's columns from this view's columns.</summary>
        internal void BuildColumns()
        {
            DataGridView table = Table;
            if (table == null)
                return;
            GridColumn focused = FocusedColumn;
            DataTable data = GridControl.DataSource as DataTable;
            table.Columns.Clear();
            foreach (GridColumn column in columns)
            {
                DataGridViewColumn gridColumn;
                RepositoryItemComboBox combo = column.ColumnEdit as RepositoryItemComboBox;
                if (combo != null)
                {
                    DataGridViewComboBoxColumn comboColumn = new DataGridViewComboBoxColumn();
                    comboColumn.Items.AddRange(combo.Items.ToArray());
                    comboColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    gridColumn = comboColumn;
                }
                else if (data != null && data.Columns.Contains(column.FieldName) && data.Columns[column.FieldName].DataType == typeof(bool))
                {
                    gridColumn = new DataGridViewCheckBoxColumn();
                }
                else
                {
                    gridColumn = new DataGridViewTextBoxColumn();
                }
                gridColumn.Name = column.FieldName;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                column.View = this;
                column.Column = gridColumn;
                table.Columns.Add(gridColumn);
                column.Apply();
            }
            if (focused != null && focused.Column != null)
                lastFocusedColumn = focused;
        }

        internal void ApplyOptions()
        {
            DataGridView table = Table;
            if (table == null)
                return;
            table.ReadOnly = false;
            table.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            table.RowHeadersVisible = OptionsView.ShowIndicator;
            table.CellBorderStyle = OptionsView.ShowHorzLines && OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.Single
                : OptionsView.ShowHorzLines ? DataGridViewCellBorderStyle.SingleHorizontal
                : OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            table.MultiSelect = OptionsSelection.MultiSelect;
            table.SelectionMode = OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            foreach (GridColumn column in columns)
                column.Apply();
        }

        void CheckRowCount()
        {
            int count = RowCount;
            if (count == lastRowCount)
                return;
            lastRowCount = count;
            if (RowCountChanged != null)
                RowCountChanged(this, EventArgs.Empty);
        }

        void Table_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            CancelEventArgs showing = new CancelEventArgs();
            if (ShowingEditor != null)
                ShowingEditor(this, showing);
            if (showing.Cancel)
            {
                e.Cancel = true;
                return;
            }
            GridColumn column = ColumnOf(Table.Columns[e.ColumnIndex]);
            // Raised only when a cell editor opens, and a handler cannot choose the editor, since
            // these arguments have no RepositoryItem. DevExpress raises the event for cells as
            // they are shown as well and uses the RepositoryItem a handler assigns.
            if (CustomRowCellEdit != null)
                CustomRowCellEdit(this, new CustomRowCellEditEventArgs(e.RowIndex, column));
            activeEditor = new GridCellEditor(Table.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        }

        Control editingControl;
        string editingAccepted = "";

        void Table_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (editingControl != e.Control)
            {
                if (editingControl != null)
                {
                    editingControl.TextChanged -= EditingControl_TextChanged;
                    if (editingControl is ComboBox)
                        ((ComboBox)editingControl).SelectedIndexChanged -= EditingControl_TextChanged;
                }
                editingControl = e.Control;
                editingControl.TextChanged += EditingControl_TextChanged;
                if (editingControl is ComboBox)
                    ((ComboBox)editingControl).SelectedIndexChanged += EditingControl_TextChanged;
            }
            editingAccepted = e.Control.Text;
        }

        void EditingControl_TextChanged(object sender, EventArgs e)
        {
            if (Table.CurrentCell == null || !Table.IsCurrentCellInEditMode)
                return;
            GridColumn column = ColumnOf(Table.Columns[Table.CurrentCell.ColumnIndex]);
            RepositoryItemTextEdit edit = column == null ? null : column.ColumnEdit as RepositoryItemTextEdit;
            Control control = (Control)sender;
            if (edit != null && !(edit is RepositoryItemComboBox) && !edit.Mask.Accepts(control.Text))
            {
                // The mask refuses the text: keep the last accepted text.
                control.Text = editingAccepted;
                TextBox box = control as TextBox;
                if (box != null)
                    box.SelectionStart = box.Text.Length;
                return;
            }
            editingAccepted = control.Text;
            if (edit != null)
                edit.RaiseEditValueChanged(control);
            if (CellValueChanging != null)
                CellValueChanging(this, new CellValueChangedEventArgs(column, control.Text));
        }

        void Table_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A check box posts its value at once, and the change is reported as it is made.
            if (Table.IsCurrentCellDirty && Table.CurrentCell is DataGridViewCheckBoxCell)
            {
                Table.CommitEdit(DataGridViewDataErrorContexts.Commit);
                if (CellValueChanging != null)
                    CellValueChanging(this, new CellValueChangedEventArgs(ColumnOf(Table.Columns[Table.CurrentCell.ColumnIndex]), Table.CurrentCell.Value));
            }
        }

        void Table_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!Table.IsCurrentCellInEditMode || activeEditor == null)
                return;
            object old = activeEditor.OldEditValue;
            string oldText = old == null || old == DBNull.Value ? "" : Convert.ToString(old);
            if (Convert.ToString(e.FormattedValue) == oldText)
                return;
            GridColumn column = ColumnOf(Table.Columns[e.ColumnIndex]);
            RepositoryItemTextEdit edit = column == null ? null : column.ColumnEdit as RepositoryItemTextEdit;
            if (edit != null)
            {
                CancelEventArgs validating = new CancelEventArgs();
                edit.RaiseValidating(editingControl, validating);
                if (validating.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
            if (ValidatingEditor != null)
                ValidatingEditor(this, args);
            if (!args.Valid)
            {
                e.Cancel = true;
                string text = string.IsNullOrEmpty(args.ErrorText) ? "Invalid value" : args.ErrorText;
                Rectangle cell = Table.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                GridControl.ErrorTip.Show(text, Table, cell.Left, cell.Bottom, 4000);
            }
        }

        void Table_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            modifiedRow = e.RowIndex;
            if (CellValueChanged != null)
                CellValueChanged(this, new CellValueChangedEventArgs(ColumnOf(Table.Columns[e.ColumnIndex]), Table.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
        }

        void Table_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            activeEditor = null;
            GridControl.ErrorTip.Hide(Table);
        }

        /// <summary>
        /// Validates a row that was edited, when the focus leaves it: ValidateRow, then for an invalid row
        /// InvalidRowException, whose mode says whether to show the error; the focus goes back to an invalid row.
        /// </summary>
        bool ValidateEditedRow(int rowHandle)
        {
            ValidateRowEventArgs args = new ValidateRowEventArgs(rowHandle);
            validatingRow = rowHandle;
            try
            {
                if (ValidateRow != null)
                    ValidateRow(this, args);
            }
            finally
            {
                validatingRow = -1;
            }
            if (args.Valid)
            {
                modifiedRow = -1;
                Table.Rows[rowHandle].ErrorText = "";
                foreach (DataGridViewCell cell in Table.Rows[rowHandle].Cells)
                    cell.ErrorText = "";
                return true;
            }
            InvalidRowExceptionEventArgs invalid = new InvalidRowExceptionEventArgs();
            if (InvalidRowException != null)
                InvalidRowException(this, invalid);
            if (invalid.ExceptionMode == ExceptionMode.DisplayError)
                MessageBox.Show("The row holds invalid values.");
            return false;
        }

        void Table_CurrentCellChanged(object sender, EventArgs e)
        {
            if (Table.CurrentCell == null)
                return;
            int row = Table.CurrentCell.RowIndex;
            if (row != currentRow)
            {
                int previous = currentRow;
                currentRow = row;
                if (previous >= 0 && previous == modifiedRow && previous < RowCount && !ValidateEditedRow(previous))
                {
                    int column = Table.CurrentCell.ColumnIndex;
                    Table.BeginInvoke((MethodInvoker)delegate
                    {
                        if (previous < RowCount)
                            Table.CurrentCell = Table.Rows[previous].Cells[column];
                    });
                }
            }
            GridColumn focused = ColumnOf(Table.Columns[Table.CurrentCell.ColumnIndex]);
            if (focused == lastFocusedColumn)
                return;
            lastFocusedColumn = focused;
            if (FocusedColumnChanged != null)
                FocusedColumnChanged(this, new FocusedColumnChangedEventArgs());
        }
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        internal CustomRowCellEditEventArgs(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class InitNewRowEventArgs : EventArgs
    {
    }

    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>Placeholder of a namespace the snap-in imports without using its types.</summary>
    public class GridHitInfo
    {
    }
}

namespace DevExpress.XtraGrid.Views.Card
{
    /// <summary>Placeholder of a namespace the snap-in imports without using its types.</summary>
    public class CardView
    {
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>Placeholder of a namespace the snap-in imports without using its types.</summary>
    public class LayoutView
    {
    }
}
