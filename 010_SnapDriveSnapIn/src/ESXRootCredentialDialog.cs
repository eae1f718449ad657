/*
 * Loads, edits and saves the VirtualCenter or ESX Server credentials of a SnapDrive server through
 * its virtual server management service. On load it fetches the stored address, user name and
 * password, shows a fixed mask instead of the real password, and sets the enable checkbox from
 * SnapDriveRegistryManager.ESXSettingsEnabled. The checkbox enables or disables the input
 * controls. On OK, a checked box leads to validating the inputs, building an https SDK URL from
 * the host and saving the credentials; an unchecked box deletes the stored configuration instead.
 * Every service call uses a new channel created from the server passed to the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class ESXRootCredentialDialog : XtraForm
    {
        private SnapDriveServer server;
        /// <summary>
        /// Holds the real stored password while the text box shows only the mask. It is sent on OK
        /// unless the user typed something other than the mask.
        /// </summary>
        private string strPassword;
        private IContainer components;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;
        private LabelControl lblIpAddress;
        private TextEdit txtIPAddress;
        private LabelControl lblPassword;
        private LabelControl lblUserName;
        private TextEdit txtPassword;
        private TextEdit txtUserName;
        private LabelControl label6;
        private CheckBox chkEnableESXSetting;

        public ESXRootCredentialDialog(SnapDriveServer svr)
        {
            server = svr;
            InitializeComponent();
        }

        private void ESXRootCredentialDialog_Load(object sender, EventArgs e)
        {
            try
            {
                UserCredentials vsAuthentication = null;
                SDResult result;

                IVirtualServerManagementService vmsService = VirtualServerManagementClientFactory.CreateInstance(server).channel;
                result = vmsService.GetVirtualServerAuthentication(out vsAuthentication);
                // On failure only the message is shown, so the checkbox and the controls keep the
                // state set in InitializeComponent.
                if (result.Failed())
                {
                  System.Windows.Forms.MessageBox.Show(result._message);
                }
                else if (vsAuthentication != null)
                {
                    // Populate the IPAddress, username and password text
                    if (vsAuthentication.szIPaddress != null)
                        txtIPAddress.Text = vsAuthentication.szIPaddress;
                    if (vsAuthentication.szUserName != null)
                        txtUserName.Text = vsAuthentication.szUserName;
                    if (vsAuthentication.szPassword != null)
                    {
                        //Populate the default password as 15 "*".
                        txtPassword.Text = CESXConstants.PASSWORDTEXT;
                        // The real password never enters the text box; if the mask is left
                        // untouched, btnOk_Click sends this value.
                        strPassword = vsAuthentication.szPassword;
                    }
                    // The checkbox follows the stored setting only when credentials came back;
                    // otherwise the branch below forces it off.
                    if (SnapDriveRegistryManager.ESXSettingsEnabled())
                    {
                        chkEnableESXSetting.Checked = true;
                        EnableUIControls();
                    }
                    else
                    {
                        chkEnableESXSetting.Checked = false;
                        DisableUIControls();
                    }
                }
                else
                {
                    // No stored credentials: the settings start unchecked and their inputs locked.
                    chkEnableESXSetting.Checked = false;
                    DisableUIControls();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
        }

        private void DisableUIControls()
        {
            txtIPAddress.Enabled = false;
            txtUserName.Enabled = false;
            txtPassword.Enabled = false;
            lblIpAddress.Enabled = false;
            lblUserName.Enabled = false;
            lblPassword.Enabled = false;
        }

        private void EnableUIControls()
        {
            txtIPAddress.Enabled = true;
            txtUserName.Enabled = true;
            txtPassword.Enabled = true;
            lblIpAddress.Enabled = true;
            lblUserName.Enabled = true;
            lblPassword.Enabled = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The previous cursor is saved so the finally block can restore it on every exit,
            // including the early returns after validation errors.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (chkEnableESXSetting.Checked)
                {
                    // A blank host is rejected. A host containing a colon that is not a valid IPv6
                    // address is also rejected, such as "esx01:443", because the port is appended
                    // later.
                    if (txtIPAddress.Text == "")
                    {
                        MessageBox.Show(CESXErrors.ESX_BLANKIPORNAME);
                        return;
                    }
                    else if (txtIPAddress.Text.Contains(":") && !IPAddresses.IsIPV6Address(txtIPAddress.Text))
                    {
                        XtraMessageBox.Show(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_IP_ADDRESS_INCORRECT));
                        return;
                    }

                    if (txtUserName.Text == "")
                    {
                        XtraMessageBox.Show(CESXErrors.ESX_BLANKUSERNAME);
                        return;
                    }
                    // If the box still holds exactly the mask, the password loaded earlier is
                    // kept. Any other text, even an empty string, replaces it.
                    if (!txtPassword.Text.Equals(CESXConstants.PASSWORDTEXT))
                    {
                        strPassword = txtPassword.Text;
                    }

                    string esxHost = txtIPAddress.Text;
                    // IPv6 literals need brackets in a URL so the port colon is unambiguous, e.g.
                    // fe80::1 becomes "[fe80::1]". Input that is already bracketed is left as
                    // typed.
                    if (IPAddresses.IsIPV6Address(esxHost) && !esxHost.StartsWith("["))
                    {
                        esxHost = "[" + esxHost + "]";
                    }
                    string esxPath = CESXConstants.ESX_HTTPS + esxHost + CESXConstants.ESX_NAMESPACE;
                    IVirtualServerManagementService vmsService = VirtualServerManagementClientFactory.CreateInstance(server).channel;
                    SDResult result = vmsService.SetVirtualServerAuthentication(esxPath, txtUserName.Text, strPassword);
                    // A failed save returns before Close, so the dialog stays open for correction;
                    // the finally block still restores the cursor.
                    if (result.Failed())
                    {
                        XtraMessageBox.Show(result._message);
                        return;
                    }
                }
                else
                {
                    // An unchecked box removes the stored VirtualCenter or ESX configuration
                    // rather than saving blank values.
                    IVirtualServerManagementService vmsService = VirtualServerManagementClientFactory.CreateInstance(server).channel;
                    SDResult result = vmsService.DeleteVSConfig();
                    if (result.Failed())
                    {
                        MessageBox.Show(result._message, "VirtualCenter or ESX server settings error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is only shown and then falls through to Close, unlike a failed
                // SDResult, which keeps the dialog open.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
            Close();
        }

        /// <summary>
        /// Keeps the input controls in step with the checkbox whenever the user toggles it. This
        /// includes the changes made during load.
        /// </summary>
        private void chkEnableESXSetting_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEnableESXSetting.Checked)
            {
                EnableUIControls();
            }
            else
            {
                DisableUIControls();
            }
        }

        /// <summary>
        /// Releases the designer container's components before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ESXRootCredentialDialog));
            btnOk = new SimpleButton();
            btnCancel = new SimpleButton();
            lblIpAddress = new LabelControl();
            lblPassword = new LabelControl();
            lblUserName = new LabelControl();
            label6 = new LabelControl();
            txtIPAddress = new TextEdit();
            txtPassword = new TextEdit();
            txtUserName = new TextEdit();
            chkEnableESXSetting = new CheckBox();
            ((ISupportInitialize)txtIPAddress.Properties).BeginInit();
            ((ISupportInitialize)txtPassword.Properties).BeginInit();
            ((ISupportInitialize)txtUserName.Properties).BeginInit();
            SuspendLayout();
            //
            // btnOk
            //
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.LookAndFeel.SkinName = "iMaginary";
            btnOk.Name = "btnOk";
            btnOk.Click += new EventHandler(btnOk_Click);
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.LookAndFeel.SkinName = "iMaginary";
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            //
            // lblIpAddress
            //
            lblIpAddress.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblIpAddress.Appearance.Options.UseFont = true;
            resources.ApplyResources(lblIpAddress, "lblIpAddress");
            lblIpAddress.Name = "lblIpAddress";
            //
            // lblPassword
            //
            lblPassword.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblPassword.Appearance.Options.UseFont = true;
            resources.ApplyResources(lblPassword, "lblPassword");
            lblPassword.Name = "lblPassword";
            //
            // lblUserName
            //
            lblUserName.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblUserName.Appearance.Options.UseFont = true;
            resources.ApplyResources(lblUserName, "lblUserName");
            lblUserName.Name = "lblUserName";
            lblUserName.Size = new Size(58, 13);
            //
            // label6
            //
            label6.Appearance.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label6.Appearance.Options.UseFont = true;
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            //
            // txtIPAddress
            //
            resources.ApplyResources(txtIPAddress, "txtIPAddress");
            txtIPAddress.Name = "txtIPAddress";
            //
            // txtPassword
            //
            resources.ApplyResources(txtPassword, "txtPassword");
            txtPassword.Name = "txtPassword";
            txtPassword.Properties.PasswordChar = '*';
            //
            // txtUserName
            //
            resources.ApplyResources(txtUserName, "txtUserName");
            txtUserName.Name = "txtUserName";
            //
            // chkEnableESXSetting
            //
            chkEnableESXSetting.AutoSize = true;
            chkEnableESXSetting.Location = new Point(15, 60);
            chkEnableESXSetting.Name = "chkEnableESXSetting";
            chkEnableESXSetting.Size = new Size(236, 17);
            chkEnableESXSetting.TabIndex = 20;
            chkEnableESXSetting.Text = "Enable VirtualCenter or ESX Server settings";
            chkEnableESXSetting.UseVisualStyleBackColor = true;
            chkEnableESXSetting.CheckedChanged += new EventHandler(chkEnableESXSetting_CheckedChanged);
            //
            // ESXRootCredentialDialog
            //
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            resources.ApplyResources(this, "$this");
            Controls.Add(label6);
            Controls.Add(lblIpAddress);
            Controls.Add(txtIPAddress);
            Controls.Add(lblPassword);
            Controls.Add(lblUserName);
            Controls.Add(txtPassword);
            Controls.Add(txtUserName);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(chkEnableESXSetting);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ESXRootCredentialDialog";
            ShowIcon = false;
            Load += new EventHandler(ESXRootCredentialDialog_Load);
            ((ISupportInitialize)txtIPAddress.Properties).EndInit();
            ((ISupportInitialize)txtPassword.Properties).EndInit();
            ((ISupportInitialize)txtUserName.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    public static class CESXConstants
    {
        /// <summary>
        /// Fifteen asterisks. btnOk_Click compares the password box against this exact text to
        /// detect an unchanged password.
        /// </summary>
        public static string PASSWORDTEXT = "***************";
        public static string ESX_HTTPS = "https://";
        /// <summary>
        /// Appended after the host, so the port and path are fixed and the host must not carry its
        /// own port.
        /// </summary>
        public static string ESX_NAMESPACE = ":443/sdk";
    }

    public static class CESXErrors
    {
        public static string ESX_BLANKIPORNAME = "VirtualCenter or Esx Server IP address / Name should not be empty";
        public static string ESX_BLANKPASSWORD = "VirtualCenter or Esx Server password should not be empty";
        public static string ESX_BLANKUSERNAME = "VirtualCenter or Esx Server user name should not be empty";
    }
}
