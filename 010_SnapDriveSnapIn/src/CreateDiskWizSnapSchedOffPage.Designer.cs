using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;

namespace SnapDriveSnapIn
{
    public partial class CreateDiskWizSnapSchedOffPage
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateDiskWizSnapSchedOffPage));
            this.layoutControl1 = new LayoutControl();
            this.VolumeSettingsLabel = new LabelControl();
            this.panelControl1 = new PanelControl();
            this.SummaryDetailsGrid = new GridControl();
            this.SummaryDetailsGridView = new GridView();
            this.layoutControlGroup1 = new LayoutControlGroup();
            this.layoutControlGroup2 = new LayoutControlGroup();
            this.layoutControlGroup3 = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem2 = new LayoutControlItem();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.SummaryDetailsGrid)).BeginInit();
            ((ISupportInitialize)(this.SummaryDetailsGridView)).BeginInit();
            ((ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.VolumeSettingsLabel);
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Cursor = Cursors.Arrow;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // VolumeSettingsLabel
            // 
            this.VolumeSettingsLabel.Appearance.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.VolumeSettingsLabel.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.VolumeSettingsLabel, "VolumeSettingsLabel");
            this.VolumeSettingsLabel.Name = "VolumeSettingsLabel";
            this.VolumeSettingsLabel.StyleController = this.layoutControl1;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.SummaryDetailsGrid);
            this.panelControl1.Cursor = Cursors.Arrow;
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // SummaryDetailsGrid
            // 
            resources.ApplyResources(this.SummaryDetailsGrid, "SummaryDetailsGrid");
            this.SummaryDetailsGrid.EmbeddedNavigator.Name = "";
            this.SummaryDetailsGrid.LookAndFeel.SkinName = "iMaginary";
            this.SummaryDetailsGrid.MainView = this.SummaryDetailsGridView;
            this.SummaryDetailsGrid.Name = "SummaryDetailsGrid";
            this.SummaryDetailsGrid.ViewCollection.AddRange(new BaseView[] {
            this.SummaryDetailsGridView});
            // 
            // SummaryDetailsGridView
            // 
            this.SummaryDetailsGridView.Appearance.EvenRow.BackColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.EvenRow.BackColor2 = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.EvenRow.BorderColor = Color.White;
            this.SummaryDetailsGridView.Appearance.EvenRow.ForeColor = Color.Black;
            this.SummaryDetailsGridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.EvenRow.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.Appearance.EvenRow.Options.UseForeColor = true;
            this.SummaryDetailsGridView.Appearance.FocusedCell.BackColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.FocusedCell.BackColor2 = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.FocusedCell.BorderColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.FocusedCell.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.Appearance.FocusedRow.BackColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.FocusedRow.BackColor2 = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.FocusedRow.BorderColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.FocusedRow.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.FocusedRow.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.Appearance.HeaderPanel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.SummaryDetailsGridView.Appearance.HeaderPanel.Options.UseFont = true;
            this.SummaryDetailsGridView.Appearance.OddRow.BackColor = Color.FromArgb(227, 230, 232);
            this.SummaryDetailsGridView.Appearance.OddRow.ForeColor = Color.Black;
            this.SummaryDetailsGridView.Appearance.OddRow.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.OddRow.Options.UseForeColor = true;
            this.SummaryDetailsGridView.Appearance.RowSeparator.BackColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.RowSeparator.BackColor2 = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.RowSeparator.BorderColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.RowSeparator.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.RowSeparator.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.Appearance.SelectedRow.BackColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.SelectedRow.BackColor2 = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.SelectedRow.BorderColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.SelectedRow.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.SelectedRow.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.Appearance.VertLine.BackColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.VertLine.BackColor2 = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.VertLine.BorderColor = Color.Transparent;
            this.SummaryDetailsGridView.Appearance.VertLine.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.VertLine.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.FocusRectStyle = DrawFocusRectStyle.None;
            this.SummaryDetailsGridView.GridControl = this.SummaryDetailsGrid;
            this.SummaryDetailsGridView.Name = "SummaryDetailsGridView";
            this.SummaryDetailsGridView.OptionsBehavior.Editable = false;
            this.SummaryDetailsGridView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            this.SummaryDetailsGridView.OptionsCustomization.AllowSort = false;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.SummaryDetailsGridView.OptionsView.ShowDetailButtons = false;
            this.SummaryDetailsGridView.OptionsView.ShowGroupPanel = false;
            this.SummaryDetailsGridView.OptionsView.ShowHorzLines = false;
            this.SummaryDetailsGridView.OptionsView.ShowIndicator = false;
            this.SummaryDetailsGridView.OptionsView.ShowVertLines = false;
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlGroup2});
            this.layoutControlGroup1.Location = new Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new Size(606, 239);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            resources.ApplyResources(this.layoutControlGroup2, "layoutControlGroup2");
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlGroup3});
            this.layoutControlGroup2.Location = new Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Size = new Size(604, 237);
            this.layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlGroup3
            // 
            resources.ApplyResources(this.layoutControlGroup3, "layoutControlGroup3");
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2});
            this.layoutControlGroup3.Location = new Point(0, 0);
            this.layoutControlGroup3.Name = "layoutControlGroup3";
            this.layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup3.Size = new Size(604, 237);
            this.layoutControlGroup3.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl1;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new Point(0, 25);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new Size(604, 212);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.VolumeSettingsLabel;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem2.Size = new Size(604, 25);
            this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem2.TextSize = new Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // CreateDiskWizSnapSchedOffPage
            // 
            this.Controls.Add(this.layoutControl1);
            this.Name = "CreateDiskWizSnapSchedOffPage";
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.SummaryDetailsGrid)).EndInit();
            ((ISupportInitialize)(this.SummaryDetailsGridView)).EndInit();
            ((ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);
        }

        private LayoutControl layoutControl1;
        private PanelControl panelControl1;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlGroup layoutControlGroup2;
        private LayoutControlGroup layoutControlGroup3;
        private LayoutControlItem layoutControlItem1;
        private GridControl SummaryDetailsGrid;
        private GridView SummaryDetailsGridView;
        private LabelControl VolumeSettingsLabel;
        private LayoutControlItem layoutControlItem2;
    }
}
