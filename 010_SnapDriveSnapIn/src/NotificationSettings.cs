/*
 * Loads e-mail notification settings from a SnapDrive server through its LUN provisioning channel,
 * shows them in the dialog, and writes edited values back. The constructor fetches the settings
 * into vdNotificationInfo and SetNotificationInfo copies them into the controls. The e-mail
 * checkbox turns the SMTP and event groups on or off through EnableSmtpCtrl. The test-mail and OK
 * buttons both go through SaveToRegistry, which validates the server name and addresses, rebuilds
 * vdNotificationInfo from the controls and sends it to the server. The test flag decides only
 * which failure message is shown and what the caller does next.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraNavBar;
using DevExpress.XtraLayout;

using SDManagedInterfaces;
using SDManagedAdaptor;
using SDManagedResources;


namespace SnapDriveSnapIn
{
    public partial class NotificationSettings : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Holds the settings last read from the server, or the last set built by SaveToRegistry;
        /// stays null if reading failed.
        /// </summary>
        VDNotificationInfo vdNotificationInfo = null;
        /// <summary>
        /// Server handed to the provisioning client factory on each read or write; each call
        /// creates its own channel.
        /// </summary>
        SnapDriveServer server = null;
        public NotificationSettings(SnapDriveServer svr)
        {
            try
            {
                server = svr;
                InitializeComponent();
                // Pure white is made transparent in both caption bitmaps so their white background
                // does not show.
                Color KTransparentBmpColor = System.Drawing.Color.FromArgb(255, 255, 255);
                Bitmap paraBitmap = SDResourceAccessor.GetBitmap("event_parameters");
                paraBitmap.MakeTransparent(KTransparentBmpColor);
                // Replaces the caption image that InitializeComponent loaded from resources.
                EventParametersControlGroup.CaptionImage = paraBitmap;

                /* Default e-mail button */
                Bitmap EmailImage = SDResourceAccessor.GetBitmap("sendemail");
                EmailImage.MakeTransparent(KTransparentBmpColor);
                SendTestMailBtn.Image = EmailImage;

                // Overrides the resource caption; the ampersand makes the following letter the
                // keyboard mnemonic.
                AutoSupportCheckEdit.Properties.Caption = "Use storage system &autosupport";

                /* Get the notification info from Adaptor */
                ILUNProvisioningService vdAdaptor = LUNProvisioningClientFactory.CreateInstance(server).channel;
                // Fills vdNotificationInfo through an out parameter; if this throws,
                // SetNotificationInfo below is skipped and the controls keep their designer
                // defaults.
                vdAdaptor.GetNotificationInfo(out vdNotificationInfo);
            
                // Must run after InitializeComponent, because it writes to controls and relies on
                // the checkbox event handler being attached.
                SetNotificationInfo();    
            }
            catch (Exception e)
            {
                // Any failure while building the form is reported in a message box, but
                // construction still completes and the dialog can be shown.
                SDExceptionHandler localObj = new SDExceptionHandler(e);
                XtraMessageBox.Show(e.Message, GlobalConstants.SnapDriveCaption,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies vdNotificationInfo into the controls, or clears every checkbox and disables the
        /// SMTP and event groups when no settings were read.
        /// </summary>
        private void SetNotificationInfo()
        {
            /* Is data available */
            if (vdNotificationInfo != null)                        
            {                              
                /* SMTP Server name */
                if (null != (vdNotificationInfo.wszSMTPSever) &&
                    (vdNotificationInfo.wszSMTPSever.Length > 0))
                {
                    // Text fields are written only for non-null, non-empty values, so an empty
                    // server value leaves the designer text in place.
                    SMTPServertextEdit.Text = vdNotificationInfo.wszSMTPSever;
                }
                /* From */
                if (null != (vdNotificationInfo.wszFrom) &&
                     (vdNotificationInfo.wszFrom.Length > 0))
                {
                    EmailFromTextEdit.Text = vdNotificationInfo.wszFrom;
                }
                /* To */
                if (null != (vdNotificationInfo.wszTo) &&
                     (vdNotificationInfo.wszTo.Length > 0))
                {
                    EmailToTextEdit.Text = vdNotificationInfo.wszTo;
                }

                /* E-mail notification checkbox */
                EmailNotificationCheckBox.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bSend);
                /* Enable or disable controls */
                EnableSmtpCtrl(vdNotificationInfo.bSend);
                /* Auto support */
                AutoSupportCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bAutoSupport);
                // Each event category flag maps to its own checkbox; the mapping must match the
                // one SaveToRegistry uses when it writes the flags back.
                GenericCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bGenericEventCategory);
                ServiceExecutionCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bServiceExecutionStatusCategory);
                SnapMirrorCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bSnapMirrorEventCategory);
                VSSSupportCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bVSSSupportEventCategory);
                LockManagerCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bLockManagerEventCategory);
                VirtualDiskCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bVirtualDiskEventCategory);
                SnapshotCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bSnapshotEventCategory);
                SnapVaultCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bSnapVaultEventCategory);
                SpaceReservationCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bSpaceResMonitorEventCategory);
                QueuedSnapShotCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bQueuedSnapshotEventCategory);
                iSCSIFabricCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.biSCSIFabricEventCategory);
                SpaceReclamationCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bSpaceReclamationEventCategory);
                // The three message-type flags (information, error, warning) fill the event type
                // group.
                InformationCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bInfoMessages);
                ErrorCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bErrorMessages);
                WarningCheckEdit.Checked =
                                    Convert.ToBoolean(vdNotificationInfo.bWarningMessages);          
            }
            else
            {
                /* E-mail notification checkbox */
                EmailNotificationCheckBox.Checked = false;
                /* Enable or disable controls */
                EnableSmtpCtrl(false);
                /* Auto support */
                AutoSupportCheckEdit.Checked = false;
                // With no server data, every category and type checkbox is cleared.
                GenericCheckEdit.Checked = false;
                ServiceExecutionCheckEdit.Checked = false;
                SnapMirrorCheckEdit.Checked = false;
                VSSSupportCheckEdit.Checked = false;
                LockManagerCheckEdit.Checked = false;
                VirtualDiskCheckEdit.Checked = false;
                SnapshotCheckEdit.Checked = false;
                SnapVaultCheckEdit.Checked = false;
                SpaceReservationCheckEdit.Checked = false;
                QueuedSnapShotCheckEdit.Checked = false;
                iSCSIFabricCheckEdit.Checked = false;
                SpaceReclamationCheckEdit.Checked = false;
                InformationCheckEdit.Checked = false;
                ErrorCheckEdit.Checked = false;
                WarningCheckEdit.Checked = false;            
            }            
        }

        /// <summary>
        /// Enables or disables the e-mail settings and event parameter areas together; the auto
        /// support checkbox is in a separate panel and is not affected.
        /// </summary>
        void EnableSmtpCtrl(bool bEnable)
        {
            /* Email settings */
            EmailSettingscontrolGroup.Enabled = bEnable;
            /* Enable event parameters control */
            EventParametersControlGroup.Enabled = bEnable;
            /* Enable group box control */
            EventCategoryGroupControl.Enabled = bEnable;
            // The two group controls sit inside the event parameters layout group, but they are
            // set explicitly as well as through the group.
            EventTypeGroupControl.Enabled = bEnable;
        }

        /// <summary>
        /// Checks the SMTP server text only when notifications are being sent, and reports any
        /// problem through the error provider instead of throwing. With bSend false the field
        /// always passes and its error mark is cleared.
        /// </summary>
        bool ValidateSMTPServerName(Boolean bSend)
        {
            bool retVal = true;
            try
            {
                // An empty name is rejected; a name containing a colon is accepted only if it
                // parses as IPv6, so "mail:25" fails while an IPv6 literal such as "fe80::1" can
                // pass.
                if (bSend)
                {
                    if (SMTPServertextEdit.Text.Length == 0)
                    {
                        SMTPServertextEdit.Focus();
                        // The exception is thrown only to reach the catch below, which turns its
                        // message into a critical error icon on the field.
                        throw new System.Exception(SDResourceAccessor.GetString
                                   (MessageConstants.IDS_DLG_ERR_NOTIFY_SMTP));
                    }
                    else if (SMTPServertextEdit.Text.Length > 0 &&
                             SMTPServertextEdit.Text.Contains(":") &&
                             !IPAddresses.IsIPV6Address(SMTPServertextEdit.Text))
                    {
                        SMTPServertextEdit.Focus();
                        throw new System.Exception(SDResourceAccessor.GetString(MessageConstants.IDS_IP_ADDRESS_INCORRECT));
                    }
                }
                // Reached only when validation passed, so a stale error mark is removed.
                ErrorProvider.SetError(SMTPServertextEdit,"");
            }
            catch (System.Exception e1)
            {
                SDExceptionHandler localObj = new SDExceptionHandler(e1);
                // Uses the message as extracted by SDExceptionHandler rather than the raw
                // exception text.
                this.ErrorProvider.SetError(SMTPServertextEdit, localObj.sdResult._message, ErrorType.Critical);
                retVal = false;
                SMTPServertextEdit.Focus();
            }
            return retVal;

        }

        /// <summary>
        /// Keeps the dependent controls in step with the checkbox. Setting Checked in
        /// SetNotificationInfo also raises this event when the value actually changes.
        /// </summary>
        private void EmailNotificationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableSmtpCtrl(EmailNotificationCheckBox.Checked);
        }

        /// <summary>
        /// Validates the dialog, builds a new VDNotificationInfo from every control and sends it to
        /// the server with the bTest flag. Returns false on the first validation failure or on a
        /// server error. Validation runs in the order server, sender, recipient, and stops at the
        /// first field that fails, which then holds the focus and the error mark.
        /// </summary>
        bool  SaveToRegistry(Boolean bTest)
        {   
            // The cursor is restored in the finally block, which also runs on the early validation
            // returns.
            Cursor originalcursor = Cursor.Current;
            String sStmp = "";
            String swszFrom = "";
            String swszTo = "";
            Boolean bSend = false;
            bool retVal = true;

            //Clear error fields 
            this.ErrorProvider.SetError(EmailFromTextEdit, "");
            EmailFromTextEdit.Refresh();
            this.ErrorProvider.SetError(EmailToTextEdit, "");
            EmailToTextEdit.Refresh();
            this.ErrorProvider.SetError(SMTPServertextEdit, "");
            SMTPServertextEdit.Refresh();

            try
            {
                /* Read send mail notification value */
                if (Convert.ToBoolean(EmailNotificationCheckBox.Checked))
                {
                    bSend = true;
                }

                // ValidateSMTPServerName has already set the error mark and focus, so nothing is
                // shown here.
                if (!ValidateSMTPServerName(bSend))
                {
                    return false;
                }
                sStmp = SMTPServertextEdit.Text;
            
                //EmailFrom
                String wszErrorMsg = "";
                // Addresses are checked only when sending is enabled; with it off, any text, even
                // empty, is stored as is.
                if ((bSend) &&
                    (!ValidEmailAddress(EmailFromTextEdit.Text,out wszErrorMsg)))
                {
                    EmailFromTextEdit.Focus();
                    this.ErrorProvider.SetError(EmailFromTextEdit, wszErrorMsg);
                    return false;
                }
                swszFrom = EmailFromTextEdit.Text;

                //EmailTo
                if ((bSend) &&
                    (!ValidEmailAddress(EmailToTextEdit.Text,out wszErrorMsg)))
                {
                    EmailToTextEdit.Focus();
                    // Reuses wszErrorMsg, which ValidEmailAddress overwrote for the recipient
                    // check.
                    this.ErrorProvider.SetError(EmailToTextEdit, wszErrorMsg);
                    return false;
                }
                swszTo = EmailToTextEdit.Text;
                /* Read auto support checkbox state */
                Boolean bAutoSupport = false;
                if (Convert.ToBoolean(AutoSupportCheckEdit.Checked))
                {
                    bAutoSupport = true;
                }
                /* Read error events checkbox state */
                Boolean bError = false;
                if (Convert.ToBoolean(ErrorCheckEdit.Checked))
                {
                    bError = true;
                }
                /* Read the warning events checkbox state */
                Boolean bWarning = false;
                if (Convert.ToBoolean(WarningCheckEdit.Checked))
                {
                    bWarning = true;
                }
                /* Read the information events checkbox state */
                Boolean bInfo = false;
                if (Convert.ToBoolean(InformationCheckEdit.Checked))
                {
                    bInfo = true;
                }
                /* Read the Generic Category events checkbox state */
                Boolean bgenericCat = false;
                if (Convert.ToBoolean(GenericCheckEdit.Checked))
                {
                    bgenericCat = true;
                }
                /* Read the Service Execution Category events checkbox state */
                Boolean bSerExeCat = false;
                if (Convert.ToBoolean(ServiceExecutionCheckEdit.Checked))
                {
                    bSerExeCat = true;
                }
                /* Read the Lock Manager Category events checkbox state */
                Boolean bLockCat = false;
                if (Convert.ToBoolean(LockManagerCheckEdit.Checked))
                {
                    bLockCat = true;
                }
                /* Read the Space Reservation Category events checkbox state */
                Boolean bSpaceCat = false;
                if (Convert.ToBoolean(SpaceReservationCheckEdit.Checked))        
                {
                    bSpaceCat = true;
                }
                /* Read the Snapshot Category events checkbox state */
                Boolean bSnapshotCat = false;
                if (Convert.ToBoolean(SnapshotCheckEdit.Checked))
                {
                    bSnapshotCat = true;
                }
                /* Read the Virtual Disk Category events checkbox state */
                Boolean bVirtCat = false;
                if (Convert.ToBoolean(VirtualDiskCheckEdit.Checked))
                {
                    bVirtCat = true;
                }
                /* Read the Queued Snapshot Category events checkbox state */
                Boolean bMartialSnapshotCat = false;
                if (Convert.ToBoolean(QueuedSnapShotCheckEdit.Checked))
                {
                    bMartialSnapshotCat = true;
                }
                /* Read the Snap Mirror Category events checkbox state */
                Boolean bSnapMirrorCat = false;
                if (Convert.ToBoolean(SnapMirrorCheckEdit.Checked))
                {
                    bSnapMirrorCat = true;
                }
                /* Read the iSCSI Fabric Category events checkbox state */
                Boolean biSCSIFabricCat = false;
                if (Convert.ToBoolean(iSCSIFabricCheckEdit.Checked))
                {
                    biSCSIFabricCat = true;
                }
                /* Read the VSS Support checkbox state */
                Boolean bVSSSuppCat = false;
                if (Convert.ToBoolean(VSSSupportCheckEdit.Checked))
                {
                    bVSSSuppCat = true;
                }
                /* Read the Snap Vault Category events checkbox state */
                Boolean bSnapVaultCat = false;
                if (Convert.ToBoolean(SnapVaultCheckEdit.Checked))
                {
                    bSnapVaultCat = true;
                }
                /* Read the Space Reclamation Category events checkbox state */
                Boolean bSpaceReclamationCat = false;
                if (Convert.ToBoolean(SpaceReclamationCheckEdit.Checked))
                {
                    bSpaceReclamationCat = true;
                }
                /* Set all the information into the struct */
                vdNotificationInfo = new VDNotificationInfo();
                vdNotificationInfo.wszSMTPSever= sStmp;
                vdNotificationInfo.wszFrom = swszFrom;
                vdNotificationInfo.wszTo = swszTo ;
                vdNotificationInfo.bAutoSupport= bAutoSupport;
                vdNotificationInfo.bErrorMessages= bError;
                vdNotificationInfo.bWarningMessages= bWarning;
                vdNotificationInfo.bInfoMessages= bInfo;
                vdNotificationInfo.bSend= bSend;
                vdNotificationInfo.bServiceExecutionStatusCategory = bSerExeCat;
                vdNotificationInfo.bGenericEventCategory= bgenericCat;
                vdNotificationInfo.bLockManagerEventCategory = bLockCat;
                vdNotificationInfo.bSpaceResMonitorEventCategory = bSpaceCat;
                vdNotificationInfo.bSnapshotEventCategory = bSnapshotCat;
                vdNotificationInfo.bVirtualDiskEventCategory = bVirtCat;
                // bMartialSnapshotCat holds the state of the queued snapshot checkbox.
                vdNotificationInfo.bQueuedSnapshotEventCategory = bMartialSnapshotCat;
                vdNotificationInfo.bSnapMirrorEventCategory = bSnapMirrorCat;
                vdNotificationInfo.biSCSIFabricEventCategory = biSCSIFabricCat;
                vdNotificationInfo.bVSSSupportEventCategory = bVSSSuppCat;
                vdNotificationInfo.bSnapVaultEventCategory= bSnapVaultCat;
                vdNotificationInfo.bSpaceReclamationEventCategory= bSpaceReclamationCat;
                try
                {
                    // The wait cursor covers only the server call, not the validation above it.
                    Cursor.Current = Cursors.WaitCursor;
                    ILUNProvisioningService vdAdaptor = LUNProvisioningClientFactory.CreateInstance(server).channel;
                    // The same call serves both the test mail and the real save; only bTest
                    // differs.
                    vdAdaptor.SetNotificationInfo(vdNotificationInfo, bTest);
                }
                catch(Exception localexp)
                {
                    SDExceptionHandler localObj = new SDExceptionHandler(localexp);
                    // The failure message names either the test mail or the notification setup,
                    // and the server's message is appended to it.
                    if (bTest)
                    {
                        XtraMessageBox.Show(MessageConstructor.
                            ConstructErrorString(MessageConstants.IDS_DLG_ERR_NOTIFY_TEST,
                                localObj.sdResult._message), GlobalConstants.SnapDriveCaption,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                    else
                    {
                        XtraMessageBox.Show(MessageConstructor.
                                ConstructErrorString(MessageConstants.IDS_DLG_ERR_NOTIFY_SETUP,
                                    localObj.sdResult._message), GlobalConstants.SnapDriveCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    retVal = false;
                    return retVal;
                }
            }
            catch (System.Exception localException)
            {
                // Catches anything thrown outside the server call and shows its raw message.
                XtraMessageBox.Show(localException.Message, GlobalConstants.SnapDriveCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                retVal = false;
            }
            finally
            {
                Cursor.Current = originalcursor;
            }
            return retVal;
        }
    
        public Boolean ValidEmailAddress(String emailAddress, out String errorMessage)
        {
            if (emailAddress.Length == 0)
            {
                // An empty address gets a resource message, unlike the format error below, whose
                // text is written out in the code.
                errorMessage = SDResourceAccessor.GetString
                            ("IDS_SNAPDRIVESNAPIN_NOTIFICA_EMAILAD_126");
                return false;
            }

            if (emailAddress.IndexOf("@") > -1)
            {
                // The search starts at the at sign itself, which is never a dot, so this test only
                // asks whether any dot follows it.
                if (emailAddress.IndexOf(".", emailAddress.IndexOf("@")) > emailAddress.IndexOf("@"))
                {
                    errorMessage = "";
                    return true;
                }
            }

            errorMessage = "e-mail address must be valid e-mail address format.\nFor example 'someone@example.com' ";
            return false;
        }    
        

        /****************************************************************
         * BUTTON EVENTS
         ***************************************************************/
        private void SendTestMailBtn_Click(object sender,EventArgs e)
        {
            
            // A success message appears only when validation and the server call both succeed;
            // failures have already been reported inside SaveToRegistry.
            if (SaveToRegistry(true))
            {

                String testMail = SDResourceAccessor.GetString(
                                         MessageConstants.IDS_DLG_TESTMAIL_OK);
                XtraMessageBox.Show(testMail, this.Text, 
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }       

        private void AutoSupportCheckEdit_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// GoButton carries DialogResult.OK, so the form closes after this handler unless the
        /// result is reset.
        /// </summary>
        private void GoButton_Click(object sender, EventArgs e)
        {
            if (true == SaveToRegistry(false))
                return;
            // A failed save sets the result back to None, so the dialog stays open with the error
            // still shown.
            DialogResult = DialogResult.None;
        }
       
        private void labelControl4_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the notification help topic. ApplyBtn is also the form's AcceptButton, so pressing
        /// Enter runs this handler as well.
        /// </summary>
        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, HelpConstants.GetHelpPathName(), 
                                HelpNavigator.Topic,HelpConstants.IDS_NOTIFICATION_VLD_TOPIC);
        }

    }

}
