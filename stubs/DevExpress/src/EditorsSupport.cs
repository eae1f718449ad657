// Stands in for DevExpress (DevExpress.XtraEditors.Controls, .Repository, .Mask and .DXErrorProvider): editor
// settings objects, editor buttons, item collections and editor event arguments, and an error provider on
// System.Windows.Forms.ErrorProvider.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat }

    public enum ButtonPredefines { Combo }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum ExceptionMode { DisplayError, NoAction }

    /// <summary>A button of a button editor; the stand-in editors draw their own drop-down or spin buttons.</summary>
    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection : List<EditorButton> { }

    /// <summary>
    /// The items of a combo box editor. When the editor is a control, the items are the control's own list, so
    /// that SelectedIndex and the drop-down follow them.
    /// </summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        readonly ArrayList items = new ArrayList();
        internal ComboBox Owner;

        IList List { get { return Owner != null ? (IList)Owner.Items : items; } }

        public int Count { get { return List.Count; } }
        public int Add(object item) { return List.Add(item); }
        public void Clear() { List.Clear(); }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

        internal void MoveTo(ComboBox owner)
        {
            object[] current = ToArray();
            items.Clear();
            Owner = owner;
            if (owner != null)
                owner.Items.AddRange(current);
        }

        internal object[] ToArray()
        {
            object[] current = new object[List.Count];
            List.CopyTo(current, 0);
            return current;
        }
    }

    /// <summary>An item of a CheckedListBoxControl: a value, its check state and whether it may be checked.</summary>
    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, CheckState checkState, bool enabled)
        {
            Value = value;
            CheckState = checkState;
            Enabled = enabled;
        }

        public object Value { get; private set; }
        public CheckState CheckState { get; internal set; } = CheckState.Unchecked;
        internal bool Enabled = true;

        public override string ToString() { return Value == null ? "" : Value.ToString(); }
    }

    public class CheckedListBoxItemCollection : IEnumerable
    {
        readonly List<CheckedListBoxItem> items = new List<CheckedListBoxItem>();
        readonly XtraEditors.CheckedListBoxControl owner;

        internal CheckedListBoxItemCollection(XtraEditors.CheckedListBoxControl owner) { this.owner = owner; }

        internal int Count { get { return items.Count; } }
        public CheckedListBoxItem this[int index] { get { return items[index]; } }

        public int Add(CheckedListBoxItem item)
        {
            items.Add(item);
            owner.ItemsChanged();
            return items.Count - 1;
        }

        public int Add(CheckedListBoxItem item, CheckState checkState, bool enabled)
        {
            item.CheckState = checkState;
            item.Enabled = enabled;
            return Add(item);
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class ItemCheckEventArgs : EventArgs
    {
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class ItemCheckingEventArgs : CancelEventArgs
    {
        internal ItemCheckingEventArgs(int index) { Index = index; }

        public int Index { get; private set; }
    }

    public delegate void ItemCheckingEventHandler(object sender, ItemCheckingEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
    }

    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    /// <summary>Raised before an edited grid cell value is accepted; Valid = false keeps the editor open.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        internal BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; } = "";
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, RegEx }

    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
        public MaskType MaskType { get; set; } = MaskType.None;

        /// <summary>Whether the text is allowed by the mask; only regular-expression masks restrict input.</summary>
        internal bool Accepts(string text)
        {
            if (MaskType != MaskType.RegEx || string.IsNullOrEmpty(EditMask))
                return true;
            return System.Text.RegularExpressions.Regex.IsMatch(text ?? "", "^(?:" + EditMask + ")$");
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.LookAndFeel;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Mask;

    /// <summary>The settings of an editor, held by an editor control (its Properties) or by a grid column.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; } = "";
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>The editor control these settings belong to, if any.</summary>
        internal Control OwnerEdit;

        /// <summary>Applies a setting to the editor control, when these settings belong to one of type T.</summary>
        internal void ToEdit<T>(Action<T> apply) where T : Control
        {
            T edit = OwnerEdit as T;
            if (edit != null)
                apply(edit);
        }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        char passwordChar;

        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public MaskProperties Mask { get; } = new MaskProperties();

        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; ToEdit<TextBox>(box => box.MaxLength = value > 0 ? value : 32767); }
        }

        public char PasswordChar
        {
            get { return passwordChar; }
            set { passwordChar = value; ToEdit<TextBox>(box => box.PasswordChar = value); }
        }

        /// <summary>Raised when the value in an editor using these settings changes.</summary>
        public event EventHandler EditValueChanged;
        /// <summary>Raised when an editor using these settings validates its value.</summary>
        public event CancelEventHandler Validating;

        internal void RaiseEditValueChanged(object sender)
        {
            if (EditValueChanged != null)
                EditValueChanged(sender, EventArgs.Empty);
        }

        internal void RaiseValidating(object sender, CancelEventArgs e)
        {
            if (Validating != null)
                Validating(sender, e);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle = TextEditStyles.Standard;
        bool sorted;

        public RepositoryItemComboBox() { Items = new ComboBoxItemCollection(); }

        public ComboBoxItemCollection Items { get; private set; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public bool AutoComplete { get; set; } = true;

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set
            {
                textEditStyle = value;
                ToEdit<ComboBox>(box => box.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList);
            }
        }

        public bool Sorted
        {
            get { return sorted; }
            set { sorted = value; ToEdit<ComboBox>(box => box.Sorted = value); }
        }

        internal void Attach(ComboBox box)
        {
            OwnerEdit = box;
            Items.MoveTo(box);
            TextEditStyle = textEditStyle;
        }
    }

    public class RepositoryItemMRUEdit : RepositoryItemComboBox { }

    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
        string editMask = "";

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>A fixed-point format such as "f1"; its digit count sets the decimal places shown.</summary>
        public string EditMask
        {
            get { return editMask; }
            set
            {
                editMask = value ?? "";
                int places;
                if (editMask.Length > 1 && char.ToLower(editMask[0]) == 'f' && int.TryParse(editMask.Substring(1), out places))
                    ToEdit<NumericUpDown>(spin => spin.DecimalPlaces = places);
            }
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; ToEdit<CheckBox>(box => box.Text = caption); }
        }

        internal void Attach(CheckBox box)
        {
            OwnerEdit = box;
            AppearanceBinder.Bind(Appearance, box);
        }
    }

    /// <summary>Progress bar settings; used by editors and as a grid repository item.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        int minimum, maximum = 100;

        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public bool PercentView { get; set; } = true;
        public bool ShowTitle { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; ToEdit<ProgressBar>(bar => bar.Minimum = value); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; ToEdit<ProgressBar>(bar => bar.Maximum = value); }
        }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        int speed = 100;

        public bool ShowTitle { get; set; }

        public int MarqueeAnimationSpeed
        {
            get { return speed; }
            set { speed = value; ToEdit<ProgressBar>(bar => bar.MarqueeAnimationSpeed = value); }
        }
    }

    /// <summary>The repository items of a grid.</summary>
    public class RepositoryItemCollection : List<RepositoryItem> { }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { Critical }

    /// <summary>Shows an error icon with its text beside a control.</summary>
    public class DXErrorProvider : ErrorProvider
    {
        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) : base(container) { }

        /// <summary>Shows the error icon inside the control's right edge, with the text as its tool tip.</summary>
        public void SetError(Control control, string errorText, ErrorType errorType)
        {
            SetIconPadding(control, -18);
            SetError(control, errorText);
            // Where the icon is a control beside the editor, it is brought in front of it.
            if (control.Parent != null)
                foreach (Control sibling in control.Parent.Controls)
                    if (sibling.GetType().DeclaringType == typeof(ErrorProvider))
                        sibling.BringToFront();
        }
    }
}
