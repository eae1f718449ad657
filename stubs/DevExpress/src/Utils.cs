// Stands in for DevExpress (DevExpress.Utils, DevExpress.LookAndFeel, DevExpress.Skins, DevExpress.UserSkins):
// appearance, look-and-feel and skin settings only store their values; WaitDialogForm and ToolTipController are
// plain System.Windows.Forms windows and tool tips.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, Default }

    public enum FormatType { Numeric }

    public enum HorzAlignment { Default, Center }

    public enum GroupElementLocation { Default, AfterText }

    /// <summary>Display or edit format of an editor.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    /// <summary>Colours and font of a visual element; the owner reads them where it paints.</summary>
    public class AppearanceObject
    {
        Color backColor = Color.Empty, foreColor = Color.Empty;
        Font font;
        internal event EventHandler Changed;

        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }
        public Font Font { get { return font; } set { font = value; OnChanged(); } }
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>Super tips are a look only; they are not shown.</summary>
    public class ToolTipController : Component
    {
        public ToolTipController(IContainer container) { if (container != null) container.Add(this); }

        public void SetSuperTip(Control control, object superTip) { }
    }

    /// <summary>A small modeless "please wait" window, shown as soon as it is created.</summary>
    public class WaitDialogForm : Form
    {
        readonly Label captionLabel = new Label();

        public WaitDialogForm(string caption, string title, Size size)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = size;
            captionLabel.Dock = DockStyle.Fill;
            captionLabel.TextAlign = ContentAlignment.MiddleCenter;
            captionLabel.Text = caption;
            Controls.Add(captionLabel);
            Show();
            Refresh();
        }

        public string Caption
        {
            get { return captionLabel.Text; }
            set { captionLabel.Text = value; captionLabel.Refresh(); }
        }

        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { }
        internal DXMenuItem(string caption, EventHandler click) { Caption = caption; Click += click; }

        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public event EventHandler Click;

        internal void OnClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }

    public class DXMenuItemCollection : System.Collections.ObjectModel.Collection<DXMenuItem> { }

    /// <summary>A menu built before it is shown; shown as a ContextMenuStrip of its visible items.</summary>
    public class DXPopupMenu : DXMenuItem
    {
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        /// <summary>Fills a context menu with the visible items.</summary>
        internal void Fill(ContextMenuStrip strip)
        {
            strip.Items.Clear();
            foreach (DXMenuItem item in Items)
            {
                if (!item.Visible)
                    continue;
                DXMenuItem target = item;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Caption);
                menuItem.Click += delegate { target.OnClick(); };
                strip.Items.Add(menuItem);
            }
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, Office2003, Skin }

    /// <summary>Skin and style settings; stored only.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public string SkinName { get; set; } = "";
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { if (container != null) container.Add(this); }

        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        /// <summary>Form skins are a look only; nothing to do.</summary>
        public static void EnableFormSkins() { }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>Bonus skins are a look only; nothing to do.</summary>
        public static void Register() { }
    }
}

namespace DevExpress.Data
{
    /// <summary>Placeholder of a namespace the snap-in imports without using its types.</summary>
    public class UnboundColumnType
    {
    }
}
