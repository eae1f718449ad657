/*
 * A modal dialog collects a snapshot name and, when built with bIsSnapMirror, a checkbox choice
 * kept in m_bInitiateSnapMirUpdate. OK is the accept button and closes with DialogResult.OK,
 * unless the click handler finds the trimmed name invalid. In that case it resets DialogResult to
 * None to keep the form open and shows the error beside the text box. Callers read SnapName and
 * m_bInitiateSnapMirUpdate after an OK close.
 */
namespace SnapDriveSnapIn
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;

    public class SnapCreateForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Starts true in the constructor and holds its final value only after OK validates; it is
        /// forced false outside mirror mode.
        /// </summary>
        public bool m_bInitiateSnapMirUpdate;
        public bool m_bIsSnapMirror;
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton helpButton;
        private DevExpress.XtraEditors.SimpleButton NoButton;
        private DevExpress.XtraEditors.SimpleButton OKButton;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevExpress.XtraEditors.TextEdit SnapNameTextBox;
        private DevExpress.XtraEditors.CheckEdit InitiateSnapMirrorUpdateCheck;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;

        public SnapCreateForm(bool bIsSnapMirror)
        {
            InitializeComponent();
            
            this.m_bInitiateSnapMirUpdate = true;
            this.m_bIsSnapMirror = bIsSnapMirror;

            //get the Bitmap
            Color c = Color.FromArgb(0, 128, 128);
            // Pixels of color (0,128,128) in the bitmap become transparent before it is shown.
            System.Drawing.Bitmap pBitmapTemp = SDManagedResources.SDResourceAccessor.GetBitmap("CreateTheSnapShot_32");
            pBitmapTemp.MakeTransparent(c);
            pictureBox1.Image = pBitmapTemp;

            // The checkbox is shown, and pre-checked to match the initial true flag, only in
            // mirror mode.
            if (this.m_bIsSnapMirror)
            {
                this.InitiateSnapMirrorUpdateCheck.Checked = this.m_bInitiateSnapMirUpdate;
                this.InitiateSnapMirrorUpdateCheck.Visible = true;
            }
            else
            {
                this.InitiateSnapMirrorUpdateCheck.Visible = false;
            }
        }

        /// <summary>
        /// Reads and writes the text box directly, so the getter returns untrimmed text until OK
        /// writes the trimmed name back.
        /// </summary>
        public string SnapName
		{ 
			get
			{
				return this.SnapNameTextBox.Text;
			}

			set
			{			
				this.SnapNameTextBox.Text = value;
			}
		}

        private void helpButton_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, HelpConstants.GetHelpPathName(), HelpNavigator.Topic, HelpConstants.IDS_CREATE_VLD_SNAP_TOPIC);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
  
            string szSnapName = this.SnapName;
            try
            {
                // Leading and trailing spaces are removed before any check; for example "  snap1
                // " becomes "snap1" and is accepted.
                szSnapName = szSnapName.Trim();
                if (szSnapName.Length == 0)
                    throw new Exception(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_DLG_ERR_SNAPNAME_NOENTRY));
                
                // Rejects any of the nine characters / \ * : ? " < > | at any position.
                for (int i = 0; i != szSnapName.Length; ++i)
                {
                    if (szSnapName[i] == '/' || szSnapName[i] == '\\' || szSnapName[i] == '*' || szSnapName[i] == ':' || szSnapName[i] == '?' || szSnapName[i] == '"' || szSnapName[i] == '<' || szSnapName[i] == '>' || szSnapName[i] == '|')
                    {
                        throw new Exception(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_SNAPNAME_ERROR));
                    }
                }

                int length = szSnapName.Length;
                if (length > 0)
                {
                    // A name ending in a period, such as "snap1.", is rejected.
                    if (szSnapName[length - 1] == '.')
                    {
                        throw new Exception(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_SNAPNAME_PERIOD));
                    }

                    if (szSnapName[length - 1] == ' ')
                    {
                        throw new Exception(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_SNAPNAME_SPACE));
                    }
                }
            }
            catch (Exception ex)
            {
                // Setting DialogResult to None cancels the close that the OK button's
                // DialogResult.OK would cause, so the user can correct the name.
                ErrorProvider.SetError(this.SnapNameTextBox, ex.Message,DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                this.DialogResult = DialogResult.None;
                this.SnapNameTextBox.Focus();
                return;
            }

            // Writes the trimmed name back so callers read the cleaned value.
            this.SnapName = szSnapName;

            // Outside mirror mode the flag is forced false, whatever state the hidden checkbox is
            // in.
            if (this.m_bIsSnapMirror)
            {
                if (this.InitiateSnapMirrorUpdateCheck.Checked == true)
                {
                    this.m_bInitiateSnapMirUpdate = true;
                }
                else
                {
                    this.m_bInitiateSnapMirUpdate = false;
                }
            }
            else
            {
                this.m_bInitiateSnapMirUpdate = false;
            }
        }   

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// OK and NoButton carry DialogResult values and are the form's accept and cancel buttons,
        /// so Enter and Esc close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnapCreateForm));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.InitiateSnapMirrorUpdateCheck = new DevExpress.XtraEditors.CheckEdit();
            this.SnapNameTextBox = new DevExpress.XtraEditors.TextEdit();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.helpButton = new DevExpress.XtraEditors.SimpleButton();
            this.NoButton = new DevExpress.XtraEditors.SimpleButton();
            this.OKButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InitiateSnapMirrorUpdateCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapNameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.InitiateSnapMirrorUpdateCheck);
            this.panelControl1.Controls.Add(this.SnapNameTextBox);
            this.panelControl1.Controls.Add(this.pictureBox1);
            this.panelControl1.Controls.Add(this.helpButton);
            this.panelControl1.Controls.Add(this.NoButton);
            this.panelControl1.Controls.Add(this.OKButton);
            this.panelControl1.Controls.Add(this.labelControl1);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // InitiateSnapMirrorUpdateCheck
            // 
            resources.ApplyResources(this.InitiateSnapMirrorUpdateCheck, "InitiateSnapMirrorUpdateCheck");
            this.InitiateSnapMirrorUpdateCheck.Name = "InitiateSnapMirrorUpdateCheck";
            this.InitiateSnapMirrorUpdateCheck.Properties.Caption = resources.GetString("InitiateSnapMirrorUpdateCheck.Properties.Caption");
            // 
            // SnapNameTextBox
            // 
            resources.ApplyResources(this.SnapNameTextBox, "SnapNameTextBox");
            this.SnapNameTextBox.Name = "SnapNameTextBox";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // NoButton
            // 
            this.NoButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.NoButton, "NoButton");
            this.NoButton.Name = "NoButton";
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.LookAndFeel.SkinName = "iMaginary";
            this.OKButton.Name = "OKButton";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(391, 117);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl1;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(389, 115);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // SnapCreateForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.NoButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.SkinName = "iMaginary";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SnapCreateForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InitiateSnapMirrorUpdateCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SnapNameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
