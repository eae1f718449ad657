namespace SnapDriveSnapIn
{
    partial class NotificationSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotificationSettings));
            this.navBarGroup4 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroup3 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroup1 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroup5 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroup6 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroupControlContainer4 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.checkEdit9 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit8 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit7 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit3 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit10 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit11 = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.AutoSupportCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.EmailNotificationCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.ApplyBtn = new DevExpress.XtraEditors.SimpleButton();
            this.GoButton = new DevExpress.XtraEditors.SimpleButton();
            this.CancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.EmailSettingscontrolGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.SendTestMailBtn = new DevExpress.XtraEditors.SimpleButton();
            this.EmailToTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.EmailFromTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.SMTPServertextEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.EventParametersControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.EventTypeGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.ErrorCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.WarningCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.InformationCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.EventCategoryGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.SpaceReclamationCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SnapVaultCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.VSSSupportCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.iSCSIFabricCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.QueuedSnapShotCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SpaceReservationCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SnapshotCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.VirtualDiskCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.LockManagerCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.SnapMirrorCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ServiceExecutionCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.GenericCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.navBarGroupControlContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit9.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit10.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit11.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AutoSupportCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailNotificationCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailSettingscontrolGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EmailToTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailFromTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMTPServertextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EventParametersControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EventTypeGroupControl)).BeginInit();
            this.EventTypeGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarningCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InformationCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EventCategoryGroupControl)).BeginInit();
            this.EventCategoryGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReclamationCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapVaultCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VSSSupportCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iSCSIFabricCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.QueuedSnapShotCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapshotCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VirtualDiskCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LockManagerCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapMirrorCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ServiceExecutionCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenericCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // navBarGroup4
            // 
            resources.ApplyResources(this.navBarGroup4, "navBarGroup4");
            this.navBarGroup4.Expanded = true;
            this.navBarGroup4.GroupClientHeight = 123;
            this.navBarGroup4.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup4.Name = "navBarGroup4";
            // 
            // navBarGroup3
            // 
            resources.ApplyResources(this.navBarGroup3, "navBarGroup3");
            this.navBarGroup3.Expanded = true;
            this.navBarGroup3.GroupClientHeight = 122;
            this.navBarGroup3.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup3.Name = "navBarGroup3";
            // 
            // navBarGroup1
            // 
            resources.ApplyResources(this.navBarGroup1, "navBarGroup1");
            this.navBarGroup1.Expanded = true;
            this.navBarGroup1.GroupClientHeight = 123;
            this.navBarGroup1.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup1.Name = "navBarGroup1";
            // 
            // navBarGroup5
            // 
            resources.ApplyResources(this.navBarGroup5, "navBarGroup5");
            this.navBarGroup5.Expanded = true;
            this.navBarGroup5.GroupClientHeight = 122;
            this.navBarGroup5.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup5.Name = "navBarGroup5";
            // 
            // navBarGroup6
            // 
            resources.ApplyResources(this.navBarGroup6, "navBarGroup6");
            this.navBarGroup6.ControlContainer = this.navBarGroupControlContainer4;
            this.navBarGroup6.Expanded = true;
            this.navBarGroup6.GroupClientHeight = 114;
            this.navBarGroup6.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup6.Name = "navBarGroup6";
            // 
            // navBarGroupControlContainer4
            // 
            this.navBarGroupControlContainer4.Controls.Add(this.checkEdit9);
            this.navBarGroupControlContainer4.Controls.Add(this.checkEdit8);
            this.navBarGroupControlContainer4.Controls.Add(this.checkEdit7);
            this.navBarGroupControlContainer4.Controls.Add(this.checkEdit3);
            this.navBarGroupControlContainer4.Controls.Add(this.checkEdit10);
            this.navBarGroupControlContainer4.Controls.Add(this.checkEdit11);
            this.navBarGroupControlContainer4.Name = "navBarGroupControlContainer4";
            resources.ApplyResources(this.navBarGroupControlContainer4, "navBarGroupControlContainer4");
            // 
            // checkEdit9
            // 
            resources.ApplyResources(this.checkEdit9, "checkEdit9");
            this.checkEdit9.Name = "checkEdit9";
            this.checkEdit9.Properties.Caption = resources.GetString("checkEdit9.Properties.Caption");
            // 
            // checkEdit8
            // 
            resources.ApplyResources(this.checkEdit8, "checkEdit8");
            this.checkEdit8.Name = "checkEdit8";
            this.checkEdit8.Properties.Caption = resources.GetString("checkEdit8.Properties.Caption");
            // 
            // checkEdit7
            // 
            resources.ApplyResources(this.checkEdit7, "checkEdit7");
            this.checkEdit7.Name = "checkEdit7";
            this.checkEdit7.Properties.Caption = resources.GetString("checkEdit7.Properties.Caption");
            // 
            // checkEdit3
            // 
            resources.ApplyResources(this.checkEdit3, "checkEdit3");
            this.checkEdit3.Name = "checkEdit3";
            this.checkEdit3.Properties.Caption = resources.GetString("checkEdit3.Properties.Caption");
            // 
            // checkEdit10
            // 
            resources.ApplyResources(this.checkEdit10, "checkEdit10");
            this.checkEdit10.Name = "checkEdit10";
            this.checkEdit10.Properties.Caption = resources.GetString("checkEdit10.Properties.Caption");
            // 
            // checkEdit11
            // 
            resources.ApplyResources(this.checkEdit11, "checkEdit11");
            this.checkEdit11.Name = "checkEdit11";
            this.checkEdit11.Properties.Caption = resources.GetString("checkEdit11.Properties.Caption");
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.labelControl4);
            this.panelControl1.Controls.Add(this.AutoSupportCheckEdit);
            this.panelControl1.Controls.Add(this.EmailNotificationCheckBox);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl4.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // AutoSupportCheckEdit
            // 
            resources.ApplyResources(this.AutoSupportCheckEdit, "AutoSupportCheckEdit");
            this.AutoSupportCheckEdit.Name = "AutoSupportCheckEdit";
            this.AutoSupportCheckEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoSupportCheckEdit.Properties.Appearance.Options.UseFont = true;
            this.AutoSupportCheckEdit.Properties.Caption = resources.GetString("AutoSupportCheckEdit.Properties.Caption");
            this.AutoSupportCheckEdit.CheckedChanged += new System.EventHandler(this.AutoSupportCheckEdit_CheckedChanged);
            // 
            // EmailNotificationCheckBox
            // 
            resources.ApplyResources(this.EmailNotificationCheckBox, "EmailNotificationCheckBox");
            this.EmailNotificationCheckBox.Name = "EmailNotificationCheckBox";
            this.EmailNotificationCheckBox.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EmailNotificationCheckBox.Properties.Appearance.Options.UseFont = true;
            this.EmailNotificationCheckBox.Properties.Caption = resources.GetString("EmailNotificationCheckBox.Properties.Caption");
            this.EmailNotificationCheckBox.CheckedChanged += new System.EventHandler(this.EmailNotificationCheckBox_CheckedChanged);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.ApplyBtn);
            this.panelControl2.Controls.Add(this.GoButton);
            this.panelControl2.Controls.Add(this.CancelBtn);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // GoButton
            // 
            this.GoButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.GoButton, "GoButton");
            this.GoButton.Name = "GoButton";
            this.GoButton.Click += new System.EventHandler(this.GoButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem3,
            this.layoutControlItem2,
            this.EmailSettingscontrolGroup,
            this.EventParametersControlGroup});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(500, 476);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.panelControl2;
            resources.ApplyResources(this.layoutControlItem3, "layoutControlItem3");
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 429);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem3.Size = new System.Drawing.Size(498, 45);
            this.layoutControlItem3.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextToControlDistance = 0;
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.panelControl1;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem2.Size = new System.Drawing.Size(498, 76);
            this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // EmailSettingscontrolGroup
            // 
            this.EmailSettingscontrolGroup.CaptionImage = ((System.Drawing.Image)(resources.GetObject("EmailSettingscontrolGroup.CaptionImage")));
            resources.ApplyResources(this.EmailSettingscontrolGroup, "EmailSettingscontrolGroup");
            this.EmailSettingscontrolGroup.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.EmailSettingscontrolGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.EmailSettingscontrolGroup.Location = new System.Drawing.Point(0, 76);
            this.EmailSettingscontrolGroup.Name = "EmailSettingscontrolGroup";
            this.EmailSettingscontrolGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.EmailSettingscontrolGroup.Size = new System.Drawing.Size(498, 139);
            this.EmailSettingscontrolGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl3;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(492, 112);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.SendTestMailBtn);
            this.panelControl3.Controls.Add(this.EmailToTextEdit);
            this.panelControl3.Controls.Add(this.labelControl3);
            this.panelControl3.Controls.Add(this.EmailFromTextEdit);
            this.panelControl3.Controls.Add(this.labelControl2);
            this.panelControl3.Controls.Add(this.SMTPServertextEdit);
            this.panelControl3.Controls.Add(this.labelControl1);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // SendTestMailBtn
            // 
            this.SendTestMailBtn.Image = ((System.Drawing.Image)(resources.GetObject("SendTestMailBtn.Image")));
            resources.ApplyResources(this.SendTestMailBtn, "SendTestMailBtn");
            this.SendTestMailBtn.Name = "SendTestMailBtn";
            this.SendTestMailBtn.Click += new System.EventHandler(this.SendTestMailBtn_Click);
            // 
            // EmailToTextEdit
            // 
            resources.ApplyResources(this.EmailToTextEdit, "EmailToTextEdit");
            this.EmailToTextEdit.Name = "EmailToTextEdit";
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl3.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // EmailFromTextEdit
            // 
            resources.ApplyResources(this.EmailFromTextEdit, "EmailFromTextEdit");
            this.EmailFromTextEdit.Name = "EmailFromTextEdit";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // SMTPServertextEdit
            // 
            resources.ApplyResources(this.SMTPServertextEdit, "SMTPServertextEdit");
            this.SMTPServertextEdit.Name = "SMTPServertextEdit";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // EventParametersControlGroup
            // 
            this.EventParametersControlGroup.CaptionImage = ((System.Drawing.Image)(resources.GetObject("EventParametersControlGroup.CaptionImage")));
            resources.ApplyResources(this.EventParametersControlGroup, "EventParametersControlGroup");
            this.EventParametersControlGroup.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.EventParametersControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4});
            this.EventParametersControlGroup.Location = new System.Drawing.Point(0, 215);
            this.EventParametersControlGroup.Name = "EventParametersControlGroup";
            this.EventParametersControlGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.EventParametersControlGroup.Size = new System.Drawing.Size(498, 214);
            this.EventParametersControlGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.panelControl4;
            resources.ApplyResources(this.layoutControlItem4, "layoutControlItem4");
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem4.Size = new System.Drawing.Size(492, 185);
            this.layoutControlItem4.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextToControlDistance = 0;
            this.layoutControlItem4.TextVisible = false;
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.EventTypeGroupControl);
            this.panelControl4.Controls.Add(this.EventCategoryGroupControl);
            resources.ApplyResources(this.panelControl4, "panelControl4");
            this.panelControl4.Name = "panelControl4";
            // 
            // EventTypeGroupControl
            // 
            this.EventTypeGroupControl.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EventTypeGroupControl.AppearanceCaption.Options.UseFont = true;
            this.EventTypeGroupControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.EventTypeGroupControl.Controls.Add(this.ErrorCheckEdit);
            this.EventTypeGroupControl.Controls.Add(this.WarningCheckEdit);
            this.EventTypeGroupControl.Controls.Add(this.InformationCheckEdit);
            resources.ApplyResources(this.EventTypeGroupControl, "EventTypeGroupControl");
            this.EventTypeGroupControl.Name = "EventTypeGroupControl";
            // 
            // ErrorCheckEdit
            // 
            resources.ApplyResources(this.ErrorCheckEdit, "ErrorCheckEdit");
            this.ErrorCheckEdit.Name = "ErrorCheckEdit";
            this.ErrorCheckEdit.Properties.Caption = resources.GetString("ErrorCheckEdit.Properties.Caption");
            // 
            // WarningCheckEdit
            // 
            resources.ApplyResources(this.WarningCheckEdit, "WarningCheckEdit");
            this.WarningCheckEdit.Name = "WarningCheckEdit";
            this.WarningCheckEdit.Properties.Caption = resources.GetString("WarningCheckEdit.Properties.Caption");
            // 
            // InformationCheckEdit
            // 
            resources.ApplyResources(this.InformationCheckEdit, "InformationCheckEdit");
            this.InformationCheckEdit.Name = "InformationCheckEdit";
            this.InformationCheckEdit.Properties.Caption = resources.GetString("InformationCheckEdit.Properties.Caption");
            // 
            // EventCategoryGroupControl
            // 
            this.EventCategoryGroupControl.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EventCategoryGroupControl.AppearanceCaption.Options.UseFont = true;
            this.EventCategoryGroupControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.EventCategoryGroupControl.Controls.Add(this.SpaceReclamationCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.SnapVaultCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.VSSSupportCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.iSCSIFabricCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.QueuedSnapShotCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.SpaceReservationCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.SnapshotCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.VirtualDiskCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.LockManagerCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.SnapMirrorCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.ServiceExecutionCheckEdit);
            this.EventCategoryGroupControl.Controls.Add(this.GenericCheckEdit);
            resources.ApplyResources(this.EventCategoryGroupControl, "EventCategoryGroupControl");
            this.EventCategoryGroupControl.Name = "EventCategoryGroupControl";
            // 
            // SpaceReclamationCheckEdit
            // 
            resources.ApplyResources(this.SpaceReclamationCheckEdit, "SpaceReclamationCheckEdit");
            this.SpaceReclamationCheckEdit.Name = "SpaceReclamationCheckEdit";
            this.SpaceReclamationCheckEdit.Properties.Caption = resources.GetString("SpaceReclamationCheckEdit.Properties.Caption");
            // 
            // SnapVaultCheckEdit
            // 
            resources.ApplyResources(this.SnapVaultCheckEdit, "SnapVaultCheckEdit");
            this.SnapVaultCheckEdit.Name = "SnapVaultCheckEdit";
            this.SnapVaultCheckEdit.Properties.Caption = resources.GetString("SnapVaultCheckEdit.Properties.Caption");
            // 
            // VSSSupportCheckEdit
            // 
            resources.ApplyResources(this.VSSSupportCheckEdit, "VSSSupportCheckEdit");
            this.VSSSupportCheckEdit.Name = "VSSSupportCheckEdit";
            this.VSSSupportCheckEdit.Properties.Caption = resources.GetString("VSSSupportCheckEdit.Properties.Caption");
            // 
            // iSCSIFabricCheckEdit
            // 
            resources.ApplyResources(this.iSCSIFabricCheckEdit, "iSCSIFabricCheckEdit");
            this.iSCSIFabricCheckEdit.Name = "iSCSIFabricCheckEdit";
            this.iSCSIFabricCheckEdit.Properties.Caption = resources.GetString("iSCSIFabricCheckEdit.Properties.Caption");
            // 
            // QueuedSnapShotCheckEdit
            // 
            resources.ApplyResources(this.QueuedSnapShotCheckEdit, "QueuedSnapShotCheckEdit");
            this.QueuedSnapShotCheckEdit.Name = "QueuedSnapShotCheckEdit";
            this.QueuedSnapShotCheckEdit.Properties.Caption = resources.GetString("QueuedSnapShotCheckEdit.Properties.Caption");
            // 
            // SpaceReservationCheckEdit
            // 
            resources.ApplyResources(this.SpaceReservationCheckEdit, "SpaceReservationCheckEdit");
            this.SpaceReservationCheckEdit.Name = "SpaceReservationCheckEdit";
            this.SpaceReservationCheckEdit.Properties.Caption = resources.GetString("SpaceReservationCheckEdit.Properties.Caption");
            // 
            // SnapshotCheckEdit
            // 
            resources.ApplyResources(this.SnapshotCheckEdit, "SnapshotCheckEdit");
            this.SnapshotCheckEdit.Name = "SnapshotCheckEdit";
            this.SnapshotCheckEdit.Properties.Caption = resources.GetString("SnapshotCheckEdit.Properties.Caption");
            // 
            // VirtualDiskCheckEdit
            // 
            resources.ApplyResources(this.VirtualDiskCheckEdit, "VirtualDiskCheckEdit");
            this.VirtualDiskCheckEdit.Name = "VirtualDiskCheckEdit";
            this.VirtualDiskCheckEdit.Properties.Caption = resources.GetString("VirtualDiskCheckEdit.Properties.Caption");
            // 
            // LockManagerCheckEdit
            // 
            resources.ApplyResources(this.LockManagerCheckEdit, "LockManagerCheckEdit");
            this.LockManagerCheckEdit.Name = "LockManagerCheckEdit";
            this.LockManagerCheckEdit.Properties.Caption = resources.GetString("LockManagerCheckEdit.Properties.Caption");
            // 
            // SnapMirrorCheckEdit
            // 
            resources.ApplyResources(this.SnapMirrorCheckEdit, "SnapMirrorCheckEdit");
            this.SnapMirrorCheckEdit.Name = "SnapMirrorCheckEdit";
            this.SnapMirrorCheckEdit.Properties.Caption = resources.GetString("SnapMirrorCheckEdit.Properties.Caption");
            // 
            // ServiceExecutionCheckEdit
            // 
            resources.ApplyResources(this.ServiceExecutionCheckEdit, "ServiceExecutionCheckEdit");
            this.ServiceExecutionCheckEdit.Name = "ServiceExecutionCheckEdit";
            this.ServiceExecutionCheckEdit.Properties.Caption = resources.GetString("ServiceExecutionCheckEdit.Properties.Caption");
            // 
            // GenericCheckEdit
            // 
            resources.ApplyResources(this.GenericCheckEdit, "GenericCheckEdit");
            this.GenericCheckEdit.Name = "GenericCheckEdit";
            this.GenericCheckEdit.Properties.Caption = resources.GetString("GenericCheckEdit.Properties.Caption");
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.panelControl2);
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Controls.Add(this.panelControl3);
            this.layoutControl1.Controls.Add(this.panelControl4);
            this.layoutControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // NotificationSettings
            // 
            this.AcceptButton = this.ApplyBtn;
            this.CancelButton = this.CancelBtn;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationSettings";
            this.navBarGroupControlContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit9.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit8.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit7.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit10.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit11.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AutoSupportCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailNotificationCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailSettingscontrolGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EmailToTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmailFromTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMTPServertextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EventParametersControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EventTypeGroupControl)).EndInit();
            this.EventTypeGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarningCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InformationCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EventCategoryGroupControl)).EndInit();
            this.EventCategoryGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReclamationCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapVaultCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VSSSupportCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iSCSIFabricCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.QueuedSnapShotCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapshotCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VirtualDiskCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LockManagerCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapMirrorCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ServiceExecutionCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenericCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraNavBar.NavBarGroup navBarGroup4;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup3;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup5;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup6;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer4;
        private DevExpress.XtraEditors.CheckEdit checkEdit9;
        private DevExpress.XtraEditors.CheckEdit checkEdit8;
        private DevExpress.XtraEditors.CheckEdit checkEdit7;
        private DevExpress.XtraEditors.CheckEdit checkEdit3;
        private DevExpress.XtraEditors.CheckEdit checkEdit10;
        private DevExpress.XtraEditors.CheckEdit checkEdit11;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit AutoSupportCheckEdit;
        private DevExpress.XtraEditors.CheckEdit EmailNotificationCheckBox;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SimpleButton ApplyBtn;
        private DevExpress.XtraEditors.SimpleButton GoButton;
        private DevExpress.XtraEditors.SimpleButton CancelBtn;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlGroup EmailSettingscontrolGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlGroup EventParametersControlGroup;
        private DevExpress.XtraEditors.SimpleButton SendTestMailBtn;
        private DevExpress.XtraEditors.TextEdit EmailToTextEdit;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit EmailFromTextEdit;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit SMTPServertextEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.GroupControl EventTypeGroupControl;
        private DevExpress.XtraEditors.CheckEdit ErrorCheckEdit;
        private DevExpress.XtraEditors.CheckEdit WarningCheckEdit;
        private DevExpress.XtraEditors.CheckEdit InformationCheckEdit;
        private DevExpress.XtraEditors.GroupControl EventCategoryGroupControl;
        private DevExpress.XtraEditors.CheckEdit SpaceReclamationCheckEdit;
        private DevExpress.XtraEditors.CheckEdit SnapVaultCheckEdit;
        private DevExpress.XtraEditors.CheckEdit VSSSupportCheckEdit;
        private DevExpress.XtraEditors.CheckEdit iSCSIFabricCheckEdit;
        private DevExpress.XtraEditors.CheckEdit QueuedSnapShotCheckEdit;
        private DevExpress.XtraEditors.CheckEdit SpaceReservationCheckEdit;
        private DevExpress.XtraEditors.CheckEdit SnapshotCheckEdit;
        private DevExpress.XtraEditors.CheckEdit VirtualDiskCheckEdit;
        private DevExpress.XtraEditors.CheckEdit LockManagerCheckEdit;
        private DevExpress.XtraEditors.CheckEdit SnapMirrorCheckEdit;
        private DevExpress.XtraEditors.CheckEdit ServiceExecutionCheckEdit;
        private DevExpress.XtraEditors.CheckEdit GenericCheckEdit;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;
    }
}
