/*
 * Keeps a grid of transport protocol settings in step with the service. The constructor picks the
 * first protocol in the combo, then LoadProtocols fetches the settings into the protocols list and
 * refills protocolTable with one row per setting, in list order. Set, Delete and Test read the
 * editors or the focused row and hand their service work to RunServiceCall, which shows any
 * failure and reloads the list afterwards. The grid row index doubles as the index into protocols,
 * because sorting is turned off and rows are added in list order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Shows and edits the transport protocols the managed server uses to reach its storage
    /// systems: one setting per storage system, and a default setting for all others. Set adds
    /// the setting typed in (replacing the one of the same storage system), Delete removes the
    /// selected one and Test asks the service whether the storage system answers with it.
    /// </summary>
    public class TransportProtocolSettingsForm : XtraForm
    {
        /// <summary>
        /// Grid text for the setting named TransportProtocolConstants.DefaultProtocol; only
        /// LoadProtocols uses it, for display.
        /// </summary>
        private const string DefaultStorageSystemText = "(Default)";

        private SnapDriveServer server;
        /// <summary>
        /// Settings as last read from the service; deleteButton_Click and setButton_Click work
        /// against this copy, not a fresh read.
        /// </summary>
        private List<TransportProtocol> protocols;
        /// <summary>
        /// Backing table of the grid: storage system, protocol, port and user name, all as strings;
        /// no column holds a password.
        /// </summary>
        private DataTable protocolTable;

        private GridControl protocolGrid;
        private GridView protocolView;
        private LabelControl storageSystemLabel;
        private TextEdit storageSystemText;
        private LabelControl protocolLabel;
        private ComboBoxEdit protocolCombo;
        private LabelControl portLabel;
        private TextEdit portText;
        private LabelControl userNameLabel;
        private TextEdit userNameText;
        private LabelControl passwordLabel;
        private TextEdit passwordText;
        private SimpleButton setButton;
        private SimpleButton deleteButton;
        private SimpleButton testButton;
        private SimpleButton closeButton;

        public TransportProtocolSettingsForm(SnapDriveServer svr)
        {
            server = svr;
            InitializeComponent();
            // Index 0 is the RPC entry, the first one added in InitializeComponent, so the
            // selection handler sets the editors up for RPC before the form is shown.
            protocolCombo.SelectedIndex = 0;
            LoadProtocols();
        }

        private ITransportProtocolService Service
        {
            // CreateInstance is called on every access, so each service call in this form asks for
            // its own channel.
            get { return TransportProtocolClientFactory.CreateInstance(server).channel; }
        }

        private void LoadProtocols()
        {
            List<TransportProtocol> buffer;
            // The buffer reaches protocols only after CheckSDResult has returned.
            SDResult.CheckSDResult(Service.GetProtocolInfo(out buffer));
            protocols = buffer;

            protocolTable.Rows.Clear();
            foreach (TransportProtocol tp in protocols)
            {
                string szName = tp.name == TransportProtocolConstants.DefaultProtocol ? DefaultStorageSystemText : tp.name;
                // RPC settings show empty port and user name cells, matching ReadProtocol, which
                // reads those editors only for HTTP and HTTPS.
                bool bCredentials = tp.eType != M_EProtocolType.M_EPT_RPC;
                protocolTable.Rows.Add(szName, StringifyTransportProtocol.ProtocolType(tp),
                    bCredentials ? tp.port.ToString() : "", bCredentials ? tp.userName : "");
            }
            protocolGrid.RefreshDataSource();
        }

        private M_EProtocolType SelectedProtocolType
        {
            get
            {
                // Any text other than the HTTP or HTTPS label, including no selection at all,
                // counts as RPC.
                string szType = (string)protocolCombo.SelectedItem;
                if (szType == TransportProtocolConstants.ProtocolTypeHTTP)
                    return M_EProtocolType.M_EPT_HTTP;
                if (szType == TransportProtocolConstants.ProtocolTypeHTTPS)
                    return M_EProtocolType.M_EPT_HTTPS;
                return M_EProtocolType.M_EPT_RPC;
            }
        }

        private void protocolCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            M_EProtocolType eType = SelectedProtocolType;
            bool bCredentials = eType != M_EProtocolType.M_EPT_RPC;
            portText.Enabled = bCredentials;
            userNameText.Enabled = bCredentials;
            passwordText.Enabled = bCredentials;
            // Changing the protocol overwrites a typed port with that protocol's default port, or
            // clears it for RPC.
            if (eType == M_EProtocolType.M_EPT_HTTP)
                portText.Text = TransportProtocolConstants.ProtocolPortHTTP.ToString();
            else if (eType == M_EProtocolType.M_EPT_HTTPS)
                portText.Text = TransportProtocolConstants.ProtocolPortHTTPS.ToString();
            else
                portText.Text = "";
        }

        /// <summary>
        /// The setting typed in, or null (after telling the user) when it is incomplete.
        /// </summary>
        private TransportProtocol ReadProtocol(bool bNameRequired)
        {
            // A name of only spaces counts as empty.
            string szName = storageSystemText.Text.Trim();
            // Set passes false, so an empty name stands for the default setting; Test passes true,
            // so the default setting cannot be tested.
            if (szName.Length == 0 && bNameRequired)
            {
                XtraMessageBox.Show(SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_FILER_NAME_NOT_VALID), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                storageSystemText.Focus();
                return null;
            }

            TransportProtocol tp = new TransportProtocol();
            tp.name = szName.Length == 0 ? TransportProtocolConstants.DefaultProtocol : szName;
            tp.eType = SelectedProtocolType;
            if (tp.eType != M_EProtocolType.M_EPT_RPC)
            {
                ushort port;
                // ushort.TryParse rejects non-numbers and anything above 65535, and zero is
                // rejected separately: "70000" and "0" both fail, "8443" passes.
                if (!ushort.TryParse(portText.Text.Trim(), out port) || port == 0)
                {
                    XtraMessageBox.Show("Enter a port between 1 and 65535.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    portText.Focus();
                    return null;
                }
                tp.port = port;
                tp.userName = userNameText.Text.Trim();
                // The password is kept as typed, without trimming.
                tp.password = passwordText.Text;
            }
            return tp;
        }

        private void setButton_Click(object sender, EventArgs e)
        {
            TransportProtocol tp = ReadProtocol(false);
            // A null result means ReadProtocol has already shown its message.
            if (tp == null)
                return;
            RunServiceCall(delegate
            {
                // Names are compared ignoring case, so "FILER1" replaces a setting named "filer1";
                // the old setting is deleted before the new one is added.
                foreach (TransportProtocol existing in protocols)
                {
                    if (string.Compare(existing.name, tp.name, true) == 0)
                    {
                        SDResult.CheckSDResult(Service.DeleteProtocol(existing.name));
                        break;
                    }
                }
                SDResult.CheckSDResult(Service.AddProtocol(true, new List<TransportProtocol>(new TransportProtocol[] { tp })));
                // Reached only when neither service call in the delegate threw, so a failed Set
                // leaves the password in place for another try.
                passwordText.Text = "";
            });
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            // FocusedRowHandle is negative when no data row is focused; the bound check also
            // covers a grid that has not caught up with the list.
            int row = protocolView.FocusedRowHandle;
            if (row < 0 || row >= protocols.Count)
                return;
            string szName = protocols[row].name;
            RunServiceCall(delegate
            {
                SDResult.CheckSDResult(Service.DeleteProtocol(szName));
            });
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            TransportProtocol tp = ReadProtocol(true);
            if (tp == null)
                return;
            RunServiceCall(delegate
            {
                // tp is passed by ref, so the message shows the values as the service hands them
                // back.
                SDResult.CheckSDResult(Service.VerifyProtocol(ref tp));
                XtraMessageBox.Show("The storage system " + tp.name + " answered over " + StringifyTransportProtocol.ProtocolType(tp) + ".",
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            });
        }

        /// <summary>
        /// Runs a change against the service, shows its error if it fails, and lists the settings
        /// again either way.
        /// </summary>
        private void RunServiceCall(MethodInvoker call)
        {
            // Saved so the cursor is put back once both steps have run.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Each step has its own try, so a failing call still reloads the list, and a failing
            // reload shows its own message.
            foreach (MethodInvoker step in new MethodInvoker[] { call, LoadProtocols })
            {
                try
                {
                    step();
                }
                catch (Exception ex)
                {
                    // SDExceptionHandler turns the exception into the result whose message is
                    // shown.
                    XtraMessageBox.Show(new SDExceptionHandler(ex).sdResult._message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            Cursor.Current = currentCursor;
        }

        /// <summary>
        /// The table's columns are built before it becomes the grid's DataSource. The combo lists
        /// RPC, HTTP, HTTPS in that order, which is what makes index 0 RPC in the constructor.
        /// closeButton is the CancelButton and returns OK.
        /// </summary>
        private void InitializeComponent()
        {
            protocolTable = new DataTable();
            protocolTable.Columns.Add("Storage system", typeof(string));
            protocolTable.Columns.Add("Protocol", typeof(string));
            protocolTable.Columns.Add("Port", typeof(string));
            protocolTable.Columns.Add("User name", typeof(string));

            protocolGrid = new GridControl();
            protocolView = new GridView();
            storageSystemLabel = new LabelControl();
            storageSystemText = new TextEdit();
            protocolLabel = new LabelControl();
            protocolCombo = new ComboBoxEdit();
            portLabel = new LabelControl();
            portText = new TextEdit();
            userNameLabel = new LabelControl();
            userNameText = new TextEdit();
            passwordLabel = new LabelControl();
            passwordText = new TextEdit();
            setButton = new SimpleButton();
            deleteButton = new SimpleButton();
            testButton = new SimpleButton();
            closeButton = new SimpleButton();
            SuspendLayout();

            protocolGrid.Location = new Point(12, 12);
            protocolGrid.Size = new Size(460, 130);
            protocolGrid.MainView = protocolView;
            protocolGrid.DataSource = protocolTable;
            protocolGrid.TabIndex = 0;
            protocolView.OptionsBehavior.Editable = false;
            protocolView.OptionsCustomization.AllowSort = false;
            protocolView.OptionsView.ShowIndicator = false;

            storageSystemLabel.Location = new Point(12, 157);
            storageSystemLabel.Size = new Size(110, 16);
            storageSystemLabel.Text = "&Storage system:";
            storageSystemText.Location = new Point(128, 154);
            storageSystemText.Size = new Size(250, 20);
            storageSystemText.TabIndex = 1;

            protocolLabel.Location = new Point(12, 185);
            protocolLabel.Size = new Size(110, 16);
            protocolLabel.Text = "P&rotocol:";
            protocolCombo.Location = new Point(128, 182);
            protocolCombo.Size = new Size(120, 20);
            protocolCombo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            protocolCombo.Properties.Items.Add(TransportProtocolConstants.ProtocolTypeRPC);
            protocolCombo.Properties.Items.Add(TransportProtocolConstants.ProtocolTypeHTTP);
            protocolCombo.Properties.Items.Add(TransportProtocolConstants.ProtocolTypeHTTPS);
            protocolCombo.TabIndex = 2;
            protocolCombo.SelectedIndexChanged += new EventHandler(protocolCombo_SelectedIndexChanged);

            portLabel.Location = new Point(262, 185);
            portLabel.Size = new Size(40, 16);
            portLabel.Text = "P&ort:";
            portText.Location = new Point(308, 182);
            portText.Size = new Size(70, 20);
            portText.TabIndex = 3;

            userNameLabel.Location = new Point(12, 213);
            userNameLabel.Size = new Size(110, 16);
            userNameLabel.Text = "&User name:";
            userNameText.Location = new Point(128, 210);
            userNameText.Size = new Size(250, 20);
            userNameText.TabIndex = 4;

            passwordLabel.Location = new Point(12, 241);
            passwordLabel.Size = new Size(110, 16);
            passwordLabel.Text = "Pass&word:";
            passwordText.Location = new Point(128, 238);
            passwordText.Size = new Size(250, 20);
            passwordText.Properties.PasswordChar = '*';
            passwordText.TabIndex = 5;

            setButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            setButton.Location = new Point(392, 152);
            setButton.Size = new Size(80, 25);
            setButton.TabIndex = 6;
            setButton.Text = "S&et";
            setButton.Click += new EventHandler(setButton_Click);

            testButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            testButton.Location = new Point(392, 182);
            testButton.Size = new Size(80, 25);
            testButton.TabIndex = 7;
            testButton.Text = "&Test";
            testButton.Click += new EventHandler(testButton_Click);

            deleteButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            deleteButton.Location = new Point(392, 212);
            deleteButton.Size = new Size(80, 25);
            deleteButton.TabIndex = 8;
            deleteButton.Text = "&Delete";
            deleteButton.Click += new EventHandler(deleteButton_Click);

            closeButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Location = new Point(392, 276);
            closeButton.Size = new Size(80, 25);
            closeButton.TabIndex = 9;
            closeButton.Text = "Close";

            CancelButton = closeButton;
            ClientSize = new Size(484, 313);
            Controls.Add(protocolGrid);
            Controls.Add(storageSystemLabel);
            Controls.Add(storageSystemText);
            Controls.Add(protocolLabel);
            Controls.Add(protocolCombo);
            Controls.Add(portLabel);
            Controls.Add(portText);
            Controls.Add(userNameLabel);
            Controls.Add(userNameText);
            Controls.Add(passwordLabel);
            Controls.Add(passwordText);
            Controls.Add(setButton);
            Controls.Add(testButton);
            Controls.Add(deleteButton);
            Controls.Add(closeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_TRANSPO_371");
            ResumeLayout(false);
        }
    }
}
