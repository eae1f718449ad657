// Stands in for DevExpress (DevExpress.XtraEditors): the editor controls, forms and message boxes the snap-in
// uses, each built on the System.Windows.Forms control it resembles.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Copies the colours and font an appearance sets onto a control.</summary>
    static class AppearanceBinder
    {
        internal static void Bind(AppearanceObject appearance, Control control)
        {
            appearance.Changed += delegate
            {
                if (!appearance.BackColor.IsEmpty && appearance.BackColor != Color.Transparent)
                    control.BackColor = appearance.BackColor;
                if (!appearance.ForeColor.IsEmpty)
                    control.ForeColor = appearance.ForeColor;
                if (appearance.Font != null)
                    control.Font = appearance.Font;
            };
        }
    }

    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class XtraUserControl : UserControl
    {
    }

    public class SimpleButton : Button
    {
        HorzAlignment imageAlignment = HorzAlignment.Default;

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public HorzAlignment ImageAlignment
        {
            get { return imageAlignment; }
            set
            {
                imageAlignment = value;
                ImageAlign = value == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            }
        }

        /// <summary>
        /// As on .NET, the form holds the button's DialogResult while the Click handlers run and closes only after
        /// them, not when one set it back to None; a button with no DialogResult leaves the form's alone. Mono's Form
        /// closes a modal form as soon as its DialogResult is set, so the value goes into Mono's field until the
        /// handlers are done.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            DialogResult result = DialogResult;
            Form form = FindForm();
            DialogResult = DialogResult.None;
            if (form != null && result != DialogResult.None)
                typeof(Form).GetField("dialog_result", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, result);
            base.OnClick(e);
            DialogResult = result;
            if (form != null && result != DialogResult.None && form.DialogResult != DialogResult.None)
                form.DialogResult = form.DialogResult;
        }
    }

    /// <summary>How a label sizes itself: to its text (Default), or to its text wrapped within its width (Vertical).</summary>
    public enum LabelAutoSizeMode
    {
        Default,
        Vertical
    }

    public class LabelControl : Label
    {
        BorderStyles borderStyle = BorderStyles.Default;
        LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;

        /// <summary>Sized to its text, as the editor's label is unless the form sets AutoSize to false.</summary>
        public LabelControl()
        {
            AutoSize = true;
            AppearanceBinder.Bind(Appearance, this);
            EventHandler fit = delegate { FitHeight(); };
            TextChanged += fit;
            FontChanged += fit;
            Resize += fit;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public object StyleController { get; set; }

        /// <summary>Vertical keeps the label's width and fits its height to the text wrapped within it.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default;
                FitHeight();
            }
        }

        void FitHeight()
        {
            if (autoSizeMode == LabelAutoSizeMode.Vertical)
                Height = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical;
        }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.Default || value == BorderStyles.NoBorder
                    ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }

    public class TextEdit : TextBox
    {
        readonly RepositoryItemTextEdit properties = new RepositoryItemTextEdit();
        string acceptedText = "";

        public TextEdit()
        {
            properties.OwnerEdit = this;
        }

        public RepositoryItemTextEdit Properties { get { return properties; } }
        public object StyleController { get; set; }

        public object EditValue { get { return Text; } }

        public event EventHandler EditValueChanged;

        /// <summary>A regular-expression mask refuses text it does not match.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!properties.Mask.Accepts(Text))
            {
                int caret = Math.Max(0, SelectionStart - 1);
                Text = acceptedText;
                SelectionStart = Math.Min(caret, Text.Length);
                return;
            }
            acceptedText = Text;
            base.OnTextChanged(e);
            properties.RaiseEditValueChanged(this);
            if (EditValueChanged != null)
                EditValueChanged(this, EventArgs.Empty);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        readonly RepositoryItemComboBox properties;

        public ComboBoxEdit()
        {
            properties = CreateProperties();
            properties.Attach(this);
        }

        internal virtual RepositoryItemComboBox CreateProperties() { return new RepositoryItemComboBox(); }

        public RepositoryItemComboBox Properties { get { return properties; } }
        public object StyleController { get; set; }

        /// <summary>As in the editor, the index of the item equal to the text, also when the text was typed.</summary>
        public override int SelectedIndex
        {
            get
            {
                int index = base.SelectedIndex;
                return index != -1 || DropDownStyle == ComboBoxStyle.DropDownList ? index : Items.IndexOf(Text);
            }
            set { base.SelectedIndex = value; }
        }

        /// <summary>Raised when the drop-down closes.</summary>
        public event ClosedEventHandler Closed;

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            if (Closed != null)
                Closed(this, new ClosedEventArgs());
        }
    }

    /// <summary>A combo box editor that lists recently used values.</summary>
    public class MRUEdit : ComboBoxEdit
    {
        internal override RepositoryItemComboBox CreateProperties() { return new RepositoryItemMRUEdit(); }

        public new RepositoryItemMRUEdit Properties { get { return (RepositoryItemMRUEdit)base.Properties; } }
    }

    public class SpinEdit : NumericUpDown
    {
        readonly RepositoryItemSpinEdit properties = new RepositoryItemSpinEdit();

        public SpinEdit()
        {
            // No limits until set, as the editor has none by default.
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            properties.OwnerEdit = this;
        }

        public RepositoryItemSpinEdit Properties { get { return properties; } }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (EditValueChanged != null)
                EditValueChanged(this, EventArgs.Empty);
        }

        /// <summary>Validates the value now: raises Validating and, unless cancelled, Validated.</summary>
        public bool DoValidate()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnValidating(e);
            if (e.Cancel)
                return false;
            OnValidated(EventArgs.Empty);
            return true;
        }
    }

    public class CheckEdit : CheckBox
    {
        readonly RepositoryItemCheckEdit properties = new RepositoryItemCheckEdit();

        public CheckEdit()
        {
            properties.Attach(this);
        }

        public RepositoryItemCheckEdit Properties { get { return properties; } }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        BorderStyles borderStyle = BorderStyles.Default;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.None;
            SetStyle(ControlStyles.ResizeRedraw, true);
            AppearanceBinder.Bind(Appearance, this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (borderStyle != BorderStyles.NoBorder)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public GroupControl()
        {
            AppearanceBinder.Bind(AppearanceCaption, this);
        }

        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; } = BorderStyles.Default;

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PictureEdit : PictureBox
    {
    }

    public class ProgressBarControl : ProgressBar
    {
        readonly RepositoryItemProgressBar properties = new RepositoryItemProgressBar();

        public ProgressBarControl()
        {
            properties.OwnerEdit = this;
        }

        public RepositoryItemProgressBar Properties { get { return properties; } }

        /// <summary>The position, kept within Minimum and Maximum.</summary>
        public object EditValue
        {
            get { return Value; }
            set
            {
                long position = value == null ? Minimum : Convert.ToInt64(value);
                Value = (int)Math.Max(Minimum, Math.Min(Maximum, position));
            }
        }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        readonly RepositoryItemMarqueeProgressBar properties = new RepositoryItemMarqueeProgressBar();

        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            properties.OwnerEdit = this;
        }

        public RepositoryItemMarqueeProgressBar Properties { get { return properties; } }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>The product's message box, shown like XtraMessageBox.</summary>
    public static class XtraMessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return XtraMessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return XtraMessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>Lets a handler paint a list item itself (Handled = true) or change its colours.</summary>
    public class ListBoxDrawItemEventArgs : EventArgs
    {
        internal ListBoxDrawItemEventArgs(Graphics graphics, AppearanceObject appearance, Rectangle bounds, object item)
        {
            Graphics = graphics;
            Appearance = appearance;
            Bounds = bounds;
            Item = item;
        }

        public Graphics Graphics { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public Rectangle Bounds { get; private set; }
        public object Item { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Placeholder of a namespace the snap-in imports without using its types.</summary>
    public class BaseEditViewInfo
    {
    }
}
