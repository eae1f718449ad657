/*
 * Builds the resize dialog's controls and releases them on disposal. InitializeComponent creates
 * the nested layout controls, the size spin edit and unit combo, the three coloured slider panels
 * held by layout items, the error provider and the tooltip. It also wires the validation,
 * checkbox, unit-change and button-click handlers. The spin edit's value-change handler and the
 * shrink panel's size-change handler are attached later, in OnLoad. Each control is put in
 * BeginInit/SuspendLayout before it is configured and closed with EndInit/ResumeLayout afterwards.
 */
namespace SnapDriveSnapIn
{
    partial class ExpandDiskForm2
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the error provider and tooltip, because both were created with it as
            // their container; when disposing is false, managed disposal is skipped.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs on both paths so the form's own resources are still released.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpandDiskForm2));
            this.TopLevelLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.ResizeDiskPanel = new DevExpress.XtraEditors.PanelControl();
            this.SnapShotCheck1 = new DevExpress.XtraEditors.CheckEdit();
            this.SnapShotText1 = new DevExpress.XtraEditors.TextEdit();
            this.SnapShotLabel1 = new DevExpress.XtraEditors.LabelControl();
            this.CommandPanelGroupBox = new System.Windows.Forms.GroupBox();
            this.helpButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.SnapReserveUsageCheck = new DevExpress.XtraEditors.CheckEdit();
            this.NewSizeDescLabel = new DevExpress.XtraEditors.LabelControl();
            this.MaximumSizeDescLabel = new DevExpress.XtraEditors.LabelControl();
            this.MinimumSizeDescLabel = new DevExpress.XtraEditors.LabelControl();
            this.CurrentSizeDescLabel = new DevExpress.XtraEditors.LabelControl();
            this.DiskReSizeSpinEdit = new DevExpress.XtraEditors.SpinEdit();
            this.DataUnitCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.MinimumSizeValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.MaximumSizeValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.CurrentSizeValueLabel = new DevExpress.XtraEditors.LabelControl();
            this.DiskResizeSliderPanel = new DevExpress.XtraEditors.PanelControl();
            this.DiskResizeSliderLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.UsedDiskSizePanel = new DevExpress.XtraEditors.PanelControl();
            this.ShrinkSizePanel = new DevExpress.XtraEditors.PanelControl();
            this.ExpandSizePanel = new DevExpress.XtraEditors.PanelControl();
            this.DiskResizeSliderLayoutGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ExpandSizeLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.ShrinkSizeLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.UsedDiskSizeLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.ShrinkExpandSplitter = new DevExpress.XtraLayout.SplitterItem();
            this.TopLevelLayoutGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ResizeLayoutControl = new DevExpress.XtraLayout.LayoutControlItem();
            this.ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.ExpandDiskFormTooltip = new System.Windows.Forms.ToolTip(this.components);

            ((System.ComponentModel.ISupportInitialize)(this.TopLevelLayoutControl)).BeginInit();
            this.TopLevelLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResizeDiskPanel)).BeginInit();
            this.ResizeDiskPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SnapShotCheck1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapShotText1.Properties)).BeginInit();
            this.CommandPanelGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SnapReserveUsageCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiskReSizeSpinEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataUnitCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiskResizeSliderPanel)).BeginInit();
            this.DiskResizeSliderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DiskResizeSliderLayoutControl)).BeginInit();
            this.DiskResizeSliderLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UsedDiskSizePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShrinkSizePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpandSizePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiskResizeSliderLayoutGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpandSizeLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShrinkSizeLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UsedDiskSizeLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShrinkExpandSplitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopLevelLayoutGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResizeLayoutControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // TopLevelLayoutControl
            // 
            this.TopLevelLayoutControl.Controls.Add(this.ResizeDiskPanel);
            resources.ApplyResources(this.TopLevelLayoutControl, "TopLevelLayoutControl");
            this.TopLevelLayoutControl.Name = "TopLevelLayoutControl";
            this.TopLevelLayoutControl.OptionsFocus.EnableAutoTabOrder = false;
            this.TopLevelLayoutControl.Root = this.TopLevelLayoutGroup;
            // 
            // ResizeDiskPanel
            // 
            this.ResizeDiskPanel.Controls.Add(this.SnapShotCheck1);
            this.ResizeDiskPanel.Controls.Add(this.SnapShotText1);
            this.ResizeDiskPanel.Controls.Add(this.SnapShotLabel1);
            this.ResizeDiskPanel.Controls.Add(this.CommandPanelGroupBox);
            this.ResizeDiskPanel.Controls.Add(this.SnapReserveUsageCheck);
            this.ResizeDiskPanel.Controls.Add(this.NewSizeDescLabel);
            this.ResizeDiskPanel.Controls.Add(this.MaximumSizeDescLabel);
            this.ResizeDiskPanel.Controls.Add(this.MinimumSizeDescLabel);
            this.ResizeDiskPanel.Controls.Add(this.CurrentSizeDescLabel);
            this.ResizeDiskPanel.Controls.Add(this.DiskReSizeSpinEdit);
            this.ResizeDiskPanel.Controls.Add(this.DataUnitCombo);
            this.ResizeDiskPanel.Controls.Add(this.MinimumSizeValueLabel);
            this.ResizeDiskPanel.Controls.Add(this.MaximumSizeValueLabel);
            this.ResizeDiskPanel.Controls.Add(this.CurrentSizeValueLabel);
            this.ResizeDiskPanel.Controls.Add(this.DiskResizeSliderPanel);
            resources.ApplyResources(this.ResizeDiskPanel, "ResizeDiskPanel");
            this.ResizeDiskPanel.Name = "ResizeDiskPanel";
            // 
            // SnapShotCheck1
            // 
            this.SnapShotCheck1.CausesValidation = false;
            resources.ApplyResources(this.SnapShotCheck1, "SnapShotCheck1");
            this.SnapShotCheck1.Name = "SnapShotCheck1";
            this.SnapShotCheck1.Properties.Caption = resources.GetString("SnapShotCheck1.Properties.Caption");
            this.SnapShotCheck1.CheckedChanged += new System.EventHandler(this.SnapShotCheck1_CheckedChanged);

            // 
            // SnapShotText1
            // 
            resources.ApplyResources(this.SnapShotText1, "SnapShotText1");
            this.SnapShotText1.Name = "SnapShotText1";
            this.SnapShotText1.Validating += new System.ComponentModel.CancelEventHandler(this.SnapShotText1_Validating);
            this.SnapShotText1.Validated += new System.EventHandler(this.SnapShotText1_Validated);
            // 
            // SnapShotLabel1
            // 
            resources.ApplyResources(this.SnapShotLabel1, "SnapShotLabel1");
            this.SnapShotLabel1.Name = "SnapShotLabel1";
            // 
            // CommandPanelGroupBox
            // 
            this.CommandPanelGroupBox.CausesValidation = false;
            this.CommandPanelGroupBox.Controls.Add(this.helpButton);
            this.CommandPanelGroupBox.Controls.Add(this.cancelButton);
            this.CommandPanelGroupBox.Controls.Add(this.OkButton);
            resources.ApplyResources(this.CommandPanelGroupBox, "CommandPanelGroupBox");
            this.CommandPanelGroupBox.Name = "CommandPanelGroupBox";
            this.CommandPanelGroupBox.TabStop = false;
            // 
            // helpButton
            // 
            this.helpButton.CausesValidation = false;
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.CausesValidation = false;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.LookAndFeel.SkinName = "iMaginary";
            this.OkButton.Name = "OkButton";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // SnapReserveUsageCheck
            // 
            resources.ApplyResources(this.SnapReserveUsageCheck, "SnapReserveUsageCheck");
            this.SnapReserveUsageCheck.CausesValidation = false;
            this.SnapReserveUsageCheck.Name = "SnapReserveUsageCheck";
            this.SnapReserveUsageCheck.Properties.Caption = resources.GetString("SnapReserveUsageCheck.Properties.Caption");
            this.SnapReserveUsageCheck.CheckedChanged += new System.EventHandler(this.SnapReserveUsageCheck_CheckedChanged);
            // 
            // NewSizeDescLabel
            // 
            resources.ApplyResources(this.NewSizeDescLabel, "NewSizeDescLabel");
            this.NewSizeDescLabel.Name = "NewSizeDescLabel";
            // 
            // MaximumSizeDescLabel
            // 
            resources.ApplyResources(this.MaximumSizeDescLabel, "MaximumSizeDescLabel");
            this.MaximumSizeDescLabel.Name = "MaximumSizeDescLabel";
            // 
            // MinimumSizeDescLabel
            // 
            resources.ApplyResources(this.MinimumSizeDescLabel, "MinimumSizeDescLabel");
            this.MinimumSizeDescLabel.Name = "MinimumSizeDescLabel";
            // 
            // CurrentSizeDescLabel
            // 
            resources.ApplyResources(this.CurrentSizeDescLabel, "CurrentSizeDescLabel");
            this.CurrentSizeDescLabel.Name = "CurrentSizeDescLabel";
            // 
            // DiskReSizeSpinEdit
            // 
            resources.ApplyResources(this.DiskReSizeSpinEdit, "DiskReSizeSpinEdit");
            this.DiskReSizeSpinEdit.MaximumSize = new System.Drawing.Size(100, 0);
            this.DiskReSizeSpinEdit.Name = "DiskReSizeSpinEdit";
            this.DiskReSizeSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DiskReSizeSpinEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.DiskReSizeSpinEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.DiskReSizeSpinEdit.Validating += new System.ComponentModel.CancelEventHandler(this.DiskReSizeSpinEdit_Validating);
            this.DiskReSizeSpinEdit.Validated += new System.EventHandler(this.DiskReSizeSpinEdit_Validated);
            // 
            // DataUnitCombo
            // 
            resources.ApplyResources(this.DataUnitCombo, "DataUnitCombo");
            this.DataUnitCombo.MaximumSize = new System.Drawing.Size(50, 0);
            this.DataUnitCombo.Name = "DataUnitCombo";
            this.DataUnitCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DataUnitCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.DataUnitCombo.SelectedIndexChanged +=
            new System.EventHandler(this.DataUnitCombo_SelectedIndexChanged);
            // 
            // MinimumSizeValueLabel
            // 
            resources.ApplyResources(this.MinimumSizeValueLabel, "MinimumSizeValueLabel");
            this.MinimumSizeValueLabel.Name = "MinimumSizeValueLabel";
            // 
            // MaximumSizeValueLabel
            // 
            resources.ApplyResources(this.MaximumSizeValueLabel, "MaximumSizeValueLabel");
            this.MaximumSizeValueLabel.Name = "MaximumSizeValueLabel";
            // 
            // CurrentSizeValueLabel
            // 
            resources.ApplyResources(this.CurrentSizeValueLabel, "CurrentSizeValueLabel");
            this.CurrentSizeValueLabel.Name = "CurrentSizeValueLabel";
            // 
            // DiskResizeSliderPanel
            // 
            this.DiskResizeSliderPanel.Controls.Add(this.DiskResizeSliderLayoutControl);
            resources.ApplyResources(this.DiskResizeSliderPanel, "DiskResizeSliderPanel");
            this.DiskResizeSliderPanel.Name = "DiskResizeSliderPanel";
            // 
            // DiskResizeSliderLayoutControl
            // 
            this.DiskResizeSliderLayoutControl.Controls.Add(this.UsedDiskSizePanel);
            this.DiskResizeSliderLayoutControl.Controls.Add(this.ShrinkSizePanel);
            this.DiskResizeSliderLayoutControl.Controls.Add(this.ExpandSizePanel);
            resources.ApplyResources(this.DiskResizeSliderLayoutControl, "DiskResizeSliderLayoutControl");
            this.DiskResizeSliderLayoutControl.LookAndFeel.SkinName = "Black";
            this.DiskResizeSliderLayoutControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.DiskResizeSliderLayoutControl.Name = "DiskResizeSliderLayoutControl";
            this.DiskResizeSliderLayoutControl.Root = this.DiskResizeSliderLayoutGroup;
            this.DiskResizeSliderLayoutControl.TabStop = false;
            // 
            // UsedDiskSizePanel
            // 
            this.UsedDiskSizePanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(197)))));
            this.UsedDiskSizePanel.Appearance.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(197)))));
            this.UsedDiskSizePanel.Appearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(197)))));
            this.UsedDiskSizePanel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(103)))), ((int)(((byte)(197)))));
            this.UsedDiskSizePanel.Appearance.Options.UseBackColor = true;
            this.UsedDiskSizePanel.Appearance.Options.UseBorderColor = true;
            this.UsedDiskSizePanel.Appearance.Options.UseForeColor = true;
            this.UsedDiskSizePanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.UsedDiskSizePanel, "UsedDiskSizePanel");
            this.UsedDiskSizePanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.UsedDiskSizePanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.UsedDiskSizePanel.Name = "UsedDiskSizePanel";
            // 
            // ShrinkSizePanel
            // 
            this.ShrinkSizePanel.Appearance.BackColor = System.Drawing.Color.PaleTurquoise;
            this.ShrinkSizePanel.Appearance.Options.UseBackColor = true;
            this.ShrinkSizePanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.ShrinkSizePanel, "ShrinkSizePanel");
            this.ShrinkSizePanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.ShrinkSizePanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ShrinkSizePanel.Name = "ShrinkSizePanel";
            // 
            // ExpandSizePanel
            // 
            this.ExpandSizePanel.Appearance.BackColor = System.Drawing.Color.LimeGreen;
            this.ExpandSizePanel.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("ExpandSizePanel.Appearance.ForeColor")));
            this.ExpandSizePanel.Appearance.Options.UseBackColor = true;
            this.ExpandSizePanel.Appearance.Options.UseForeColor = true;
            this.ExpandSizePanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.ExpandSizePanel, "ExpandSizePanel");
            this.ExpandSizePanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.ExpandSizePanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ExpandSizePanel.Name = "ExpandSizePanel";
            // 
            // DiskResizeSliderLayoutGroup
            // 
            resources.ApplyResources(this.DiskResizeSliderLayoutGroup, "DiskResizeSliderLayoutGroup");
            this.DiskResizeSliderLayoutGroup.GroupBordersVisible = false;
            this.DiskResizeSliderLayoutGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ExpandSizeLayout,
            this.ShrinkSizeLayout,
            this.UsedDiskSizeLayout,
            this.ShrinkExpandSplitter});
            this.DiskResizeSliderLayoutGroup.Location = new System.Drawing.Point(0, 0);
            this.DiskResizeSliderLayoutGroup.Name = "DiskResizeSliderLayoutGroup";
            this.DiskResizeSliderLayoutGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.DiskResizeSliderLayoutGroup.Size = new System.Drawing.Size(548, 47);
            this.DiskResizeSliderLayoutGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.DiskResizeSliderLayoutGroup.TextVisible = false;
            // 
            // ExpandSizeLayout
            // 
            this.ExpandSizeLayout.Control = this.ExpandSizePanel;
            resources.ApplyResources(this.ExpandSizeLayout, "ExpandSizeLayout");
            this.ExpandSizeLayout.Location = new System.Drawing.Point(229, 0);
            this.ExpandSizeLayout.MinSize = new System.Drawing.Size(1, 21);
            this.ExpandSizeLayout.Name = "ExpandSizeLayout";
            this.ExpandSizeLayout.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.ExpandSizeLayout.Size = new System.Drawing.Size(319, 47);
            this.ExpandSizeLayout.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.ExpandSizeLayout.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.ExpandSizeLayout.TextSize = new System.Drawing.Size(0, 0);
            this.ExpandSizeLayout.TextToControlDistance = 0;
            this.ExpandSizeLayout.TextVisible = false;
            // 
            // ShrinkSizeLayout
            // 
            this.ShrinkSizeLayout.Control = this.ShrinkSizePanel;
            resources.ApplyResources(this.ShrinkSizeLayout, "ShrinkSizeLayout");
            this.ShrinkSizeLayout.Location = new System.Drawing.Point(111, 0);
            this.ShrinkSizeLayout.MinSize = new System.Drawing.Size(1, 21);
            this.ShrinkSizeLayout.Name = "ShrinkSizeLayout";
            this.ShrinkSizeLayout.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.ShrinkSizeLayout.Size = new System.Drawing.Size(112, 47);
            this.ShrinkSizeLayout.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.ShrinkSizeLayout.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.ShrinkSizeLayout.TextSize = new System.Drawing.Size(0, 0);
            this.ShrinkSizeLayout.TextToControlDistance = 0;
            this.ShrinkSizeLayout.TextVisible = false;
            // 
            // UsedDiskSizeLayout
            // 
            this.UsedDiskSizeLayout.Control = this.UsedDiskSizePanel;
            resources.ApplyResources(this.UsedDiskSizeLayout, "UsedDiskSizeLayout");
            this.UsedDiskSizeLayout.Location = new System.Drawing.Point(0, 0);
            this.UsedDiskSizeLayout.MinSize = new System.Drawing.Size(1, 21);
            this.UsedDiskSizeLayout.Name = "UsedDiskSizeLayout";
            this.UsedDiskSizeLayout.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.UsedDiskSizeLayout.Size = new System.Drawing.Size(111, 47);
            this.UsedDiskSizeLayout.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.UsedDiskSizeLayout.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.UsedDiskSizeLayout.TextSize = new System.Drawing.Size(0, 0);
            this.UsedDiskSizeLayout.TextToControlDistance = 0;
            this.UsedDiskSizeLayout.TextVisible = false;
            // 
            // ShrinkExpandSplitter
            // 
            resources.ApplyResources(this.ShrinkExpandSplitter, "ShrinkExpandSplitter");
            this.ShrinkExpandSplitter.Location = new System.Drawing.Point(223, 0);
            this.ShrinkExpandSplitter.Name = "ShrinkExpandSplitter";
            this.ShrinkExpandSplitter.Size = new System.Drawing.Size(6, 47);
            // 
            // TopLevelLayoutGroup
            // 
            resources.ApplyResources(this.TopLevelLayoutGroup, "TopLevelLayoutGroup");
            this.TopLevelLayoutGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ResizeLayoutControl});
            this.TopLevelLayoutGroup.Location = new System.Drawing.Point(0, 0);
            this.TopLevelLayoutGroup.Name = "TopLevelLayoutGroup";
            this.TopLevelLayoutGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.TopLevelLayoutGroup.Size = new System.Drawing.Size(583, 275);
            this.TopLevelLayoutGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.TopLevelLayoutGroup.TextVisible = false;
            // 
            // ResizeLayoutControl
            // 
            this.ResizeLayoutControl.Control = this.ResizeDiskPanel;
            resources.ApplyResources(this.ResizeLayoutControl, "ResizeLayoutControl");
            this.ResizeLayoutControl.Location = new System.Drawing.Point(0, 0);
            this.ResizeLayoutControl.Name = "ResizeLayoutControl";
            this.ResizeLayoutControl.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.ResizeLayoutControl.Size = new System.Drawing.Size(581, 273);
            this.ResizeLayoutControl.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.ResizeLayoutControl.TextSize = new System.Drawing.Size(0, 0);
            this.ResizeLayoutControl.TextToControlDistance = 0;
            this.ResizeLayoutControl.TextVisible = false;
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // ExpandDiskForm2
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.TopLevelLayoutControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExpandDiskForm2";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.TopLevelLayoutControl)).EndInit();
            this.TopLevelLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ResizeDiskPanel)).EndInit();
            this.ResizeDiskPanel.ResumeLayout(false);
            this.ResizeDiskPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SnapShotCheck1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapShotText1.Properties)).EndInit();
            this.CommandPanelGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SnapReserveUsageCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiskReSizeSpinEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataUnitCombo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiskResizeSliderPanel)).EndInit();
            this.DiskResizeSliderPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DiskResizeSliderLayoutControl)).EndInit();
            this.DiskResizeSliderLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.UsedDiskSizePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShrinkSizePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpandSizePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiskResizeSliderLayoutGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpandSizeLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShrinkSizeLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UsedDiskSizeLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ShrinkExpandSplitter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopLevelLayoutGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResizeLayoutControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        private DevExpress.XtraLayout.LayoutControl TopLevelLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup TopLevelLayoutGroup;
        private DevExpress.XtraEditors.PanelControl DiskResizeSliderPanel;
        private DevExpress.XtraEditors.LabelControl MinimumSizeValueLabel;
        private DevExpress.XtraEditors.LabelControl MaximumSizeValueLabel;
        /// <summary>
        /// Holds the new size in the selected unit, rounded to DiskSizeFormatter.DecimalPlaces and
        /// clamped between the minimum and maximum sizes.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit DiskReSizeSpinEdit;
        /// <summary>
        /// The selected index (0 MB, 1 GB, 2 TB) is used as the power of 1024 in the unit
        /// conversions.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit DataUnitCombo;
        private DevExpress.XtraLayout.LayoutControl DiskResizeSliderLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup DiskResizeSliderLayoutGroup;
        private DevExpress.XtraEditors.PanelControl UsedDiskSizePanel;
        private DevExpress.XtraEditors.PanelControl ShrinkSizePanel;
        private DevExpress.XtraEditors.PanelControl ExpandSizePanel;
        private DevExpress.XtraLayout.LayoutControlItem ExpandSizeLayout;
        /// <summary>
        /// Its width is read and written by the slider code, and its MinSize width of 1 stands for
        /// the full shrink.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem ShrinkSizeLayout;
        private DevExpress.XtraLayout.LayoutControlItem UsedDiskSizeLayout;
        /// <summary>
        /// Lets the user drag the boundary between the shrink and expand panels.
        /// </summary>
        private DevExpress.XtraLayout.SplitterItem ShrinkExpandSplitter;
        private DevExpress.XtraEditors.SimpleButton helpButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;
        private DevExpress.XtraEditors.LabelControl CurrentSizeValueLabel;
        private System.Windows.Forms.ToolTip ExpandDiskFormTooltip;
        private DevExpress.XtraEditors.PanelControl ResizeDiskPanel;
        private DevExpress.XtraLayout.LayoutControlItem ResizeLayoutControl;
        private DevExpress.XtraEditors.LabelControl CurrentSizeDescLabel;
        private DevExpress.XtraEditors.LabelControl MinimumSizeDescLabel;
        private DevExpress.XtraEditors.LabelControl MaximumSizeDescLabel;
        private DevExpress.XtraEditors.LabelControl NewSizeDescLabel;
        private DevExpress.XtraEditors.CheckEdit SnapReserveUsageCheck;
        private System.Windows.Forms.GroupBox CommandPanelGroupBox;
        private DevExpress.XtraEditors.TextEdit SnapShotText1;
        private DevExpress.XtraEditors.LabelControl SnapShotLabel1;
        private DevExpress.XtraEditors.CheckEdit SnapShotCheck1;
    }
}
