// Stands in for DevExpress (DevExpress.XtraEditors.CheckedListBoxControl): a list of check boxes, some of which
// may be disabled, on an owner-drawn System.Windows.Forms.ListBox.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class CheckedListBoxControl : UserControl, ISupportInitialize
    {
        readonly ListBox list = new ListBox();
        readonly CheckedListBoxItemCollection items;
        const int CheckSize = 13;

        public CheckedListBoxControl()
        {
            items = new CheckedListBoxItemCollection(this);
            list.Dock = DockStyle.Fill;
            list.DrawMode = DrawMode.OwnerDrawFixed;
            list.IntegralHeight = false;
            list.ItemHeight = Math.Max(CheckSize + 4, Font.Height + 2);
            list.DrawItem += List_DrawItem;
            list.MouseClick += List_MouseClick;
            Controls.Add(list);
            AppearanceBinder.Bind(Appearance, list);
        }

        public CheckedListBoxItemCollection Items { get { return items; } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// In this stub the style controller is only stored and nothing reads it. DevExpress
        /// instead applies the controller's appearance settings to the control.
        /// </summary>
        public object StyleController { get; set; }
        /// <summary>A single click on an item toggles its check box.</summary>
        public bool CheckOnClick { get; set; }

        /// <summary>Raised before an item's check state changes; Cancel keeps the old state.</summary>
        public event ItemCheckingEventHandler ItemChecking;
        /// <summary>Raised after an item's check state changed.</summary>
        public event Controls.ItemCheckEventHandler ItemCheck;
        /// <summary>Raised to paint an item; a handler may paint it itself or change its colours.</summary>
        public event ListBoxDrawItemEventHandler DrawItem;

        internal void ItemsChanged()
        {
            list.BeginUpdate();
            list.Items.Clear();
            foreach (CheckedListBoxItem item in items)
                list.Items.Add(item);
            list.EndUpdate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            list.ItemHeight = Math.Max(CheckSize + 4, Font.Height + 2);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            list.Focus();
        }

        void Toggle(int index)
        {
            CheckedListBoxItem item = items[index];
            if (!item.Enabled || !Enabled)
                return;
            ItemCheckingEventArgs checking = new ItemCheckingEventArgs(index);
            if (ItemChecking != null)
                ItemChecking(this, checking);
            if (checking.Cancel)
                return;
            item.CheckState = item.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            list.Invalidate(list.GetItemRectangle(index));
            if (ItemCheck != null)
                ItemCheck(this, new Controls.ItemCheckEventArgs());
        }

        void List_MouseClick(object sender, MouseEventArgs e)
        {
            int index = list.IndexFromPoint(e.Location);
            if (index < 0)
                return;
            Rectangle bounds = list.GetItemRectangle(index);
            if (CheckOnClick || e.X < bounds.X + CheckSize + 4)
                Toggle(index);
        }

        void List_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= items.Count)
                return;
            CheckedListBoxItem item = items[e.Index];
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            AppearanceObject appearance = new AppearanceObject();
            appearance.BackColor = selected ? SystemColors.Highlight : list.BackColor;
            appearance.ForeColor = !item.Enabled ? SystemColors.GrayText : selected ? SystemColors.HighlightText : list.ForeColor;
            ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(e.Graphics, appearance, e.Bounds, item);
            using (SolidBrush back = new SolidBrush(list.BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            if (DrawItem != null)
                DrawItem(this, args);
            if (args.Handled)
                return;
            using (SolidBrush back = new SolidBrush(appearance.BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            Rectangle check = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - CheckSize) / 2, CheckSize, CheckSize);
            ButtonState state = item.CheckState == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal;
            if (!item.Enabled)
                state |= ButtonState.Inactive;
            ControlPaint.DrawCheckBox(e.Graphics, check, state | ButtonState.Flat);
            Rectangle text = new Rectangle(check.Right + 4, e.Bounds.Y, e.Bounds.Width - check.Right - 4, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, item.ToString(), appearance.Font ?? list.Font, text, appearance.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
