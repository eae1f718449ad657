/*
 * Shows and edits the space reservation monitoring settings of a storage server inside a
 * management console property page, plus static helpers for IP addresses and igroup selection. The
 * control builds a five-column DataTable, fills it from the server's current settings when it is
 * created, and binds it to a grid beside a polling-period text box. Any edit sets the owning
 * page's Dirty flag. On Apply or OK the page first calls CanApplyChanges, which checks the input
 * and copies the table into the settings field; only if that succeeds does it call UpdateData,
 * which sends those settings to the server and clears Dirty only on success.
 */
using System;
using System.Text;
using System.Data;
using System.Net;

using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace SnapDriveSnapIn
{

    /// <summary>
    /// Control for defining space reservation monitoring properties
    /// </summary>
    public class SpaceReservationPropertyControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Parent Management Console Host who has UI Handle
        /// </summary>
        private SpaceReservationPropertyPage spaceReservationPropertyPage;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.TextEdit MonitoringtextBox;
        private System.Windows.Forms.Label MonitoringTimeLabel;
        private DevExpress.XtraGrid.GridControl SpaceReservationGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView SpaceReservationGridView;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        /// <summary>
        /// Outgoing settings only: CanApplyChanges rebuilds this from the grid and UpdateData sends
        /// it. The values loaded from the server are never stored here.
        /// </summary>
        SDManagedInterfaces.SpaceReservationSettings settings = new SDManagedInterfaces.SpaceReservationSettings();
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit editRateOfChange = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit editReserverAvailableThreshold = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();

        /// <summary>
        /// Initialize the space reservation property control
        /// </summary>        
        public SpaceReservationPropertyControl(SpaceReservationPropertyPage parentPropertyPage)
        {

            // Must run first, because the lines below configure the grid view and text box that it
            // creates.
            InitializeComponent();
            settings.pEntries = new System.Collections.Generic.List<SDManagedInterfaces.SpaceReservationSettingsEntry>();
            // Must be set before InitializeSpaceReservation, which reaches the server through this
            // page's scopeNode.
            this.spaceReservationPropertyPage = parentPropertyPage;
            this.SpaceReservationGridView.OptionsView.EnableAppearanceEvenRow = true;
            this.SpaceReservationGridView.OptionsView.EnableAppearanceOddRow = true;
            this.SpaceReservationGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            // These replace the instances made by the field initializers. The handlers below and
            // the grid columns set up in InitializeSpaceReservation all use these new instances.
            editRateOfChange = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            editReserverAvailableThreshold = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            editReserverAvailableThreshold.EditValueChanged +=new EventHandler(editReserverAvailableThreshold_EditValueChanged);
            editReserverAvailableThreshold.Validating +=new System.ComponentModel.CancelEventHandler(editReserverAvailableThreshold_Validating);
            editRateOfChange.Validating += new System.ComponentModel.CancelEventHandler(editRateOfChange_Validating);
            editRateOfChange.EditValueChanged +=new EventHandler(editRateOfChange_EditValueChanged);
                       
            // Loads the grid and the polling text before the change handlers below are attached,
            // so filling in the server's values does not mark the page dirty.
            InitializeSpaceReservation();
            // The polling text box reuses the rate-of-change handler, which only sets Dirty.
            this.MonitoringtextBox.EditValueChanged += new EventHandler(editRateOfChange_EditValueChanged);
            this.SpaceReservationGridView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(SpaceReservationGridView_CellValueChanging);
        }

        /// <summary>
        /// Any cell edit marks the page dirty so that OnApply will validate and save it.
        /// </summary>
        private void SpaceReservationGridView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            this.spaceReservationPropertyPage.Dirty = true;
        }

        /// <summary>
        /// Rejects a rate-of-change cell value that is not a non-negative Int32. A cancelled
        /// Validating keeps the editor active until the value is corrected.
        /// </summary>
        private void editRateOfChange_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraEditors.TextEdit editRateOfChange = sender as DevExpress.XtraEditors.TextEdit;
            int iRateOfChange = 0;
            try
            {
                // Convert.ToInt32 returns 0 for a null value and throws for text that is not a
                // number. On a throw the edit is cancelled without a message.
                iRateOfChange = Convert.ToInt32(editRateOfChange.EditValue);
            }
            catch (Exception exception)
            {
                e.Cancel = true;
                return;
            }
            // Only negative values get a message here. The upper bound is Int32.MaxValue, even
            // though CanApplyChanges later stores the value as UInt64.
            if (iRateOfChange < 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_INCORRECT_RATE_OF_CHANGE));
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Same pattern as the rate-of-change check, but the value is a percentage.
        /// </summary>
        private void editReserverAvailableThreshold_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraEditors.TextEdit editReserverAvailableThreshold = sender as DevExpress.XtraEditors.TextEdit;
            int reserverAvailableThreshold = 0;
            try
            {
                reserverAvailableThreshold = Convert.ToInt32(editReserverAvailableThreshold.EditValue);
            }
            catch (Exception exception)
            {
                e.Cancel = true;
                return;
            }
            // Accepts 0 through 100 inclusive. For example, 100 passes, while 101 or -1 shows the
            // message and cancels the edit.
            if (reserverAvailableThreshold > 100 || reserverAvailableThreshold < 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_INCORRECT_RESERVE_AVAIL_PERCENT));
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Shared by the rate-of-change editor and the polling text box. It only marks the page
        /// dirty.
        /// </summary>
        private void editRateOfChange_EditValueChanged(object sender, EventArgs e)
        {
            this.spaceReservationPropertyPage.Dirty = true;
        }

        private void editReserverAvailableThreshold_EditValueChanged(object sender, EventArgs e)
        {
            this.spaceReservationPropertyPage.Dirty = true;
        }

        /// <summary>
        /// Builds the table schema, attaches the cell editors, fetches the current settings from
        /// the server and binds the result to the grid.
        /// </summary>
        private void InitializeSpaceReservation()
        {
            DataTable table = new DataTable("Details");

            // Column names act as keys: the grid lookups below and the row reads in
            // CanApplyChanges use these exact strings, while Caption holds the displayed text.
            DataColumn columnStorageSystem = new DataColumn("Storage System");
            columnStorageSystem.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_STORAGE_357");
            // Storage system and volume identify the row, so they stay read-only in the table and
            // are also made non-editable in the grid.
            columnStorageSystem.ReadOnly = true;
            table.Columns.Add(columnStorageSystem);

            DataColumn columnVolume = new DataColumn("Volume");
            columnVolume.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SPACERES_VOLUME_387"); //IDS_SNAPDRIVESNAPIN_SPACERES_VOLUME_387
            columnVolume.ReadOnly = true;
            table.Columns.Add(columnVolume);

            DataColumn columnReserveAvailableThreshold = new DataColumn("ReserveAvailable Threshold");
            columnReserveAvailableThreshold.Caption = "ReserveAvailable Threshold";
            columnReserveAvailableThreshold.ReadOnly = false;
            table.Columns.Add(columnReserveAvailableThreshold);

            DataColumn columnRateOfChange = new DataColumn("Rate of Change in Bytes");
            columnRateOfChange.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SPACERES_RATEOFC_388");//IDS_SNAPDRIVESNAPIN_SPACERES_RATEOFC_388
            columnRateOfChange.ReadOnly = false;
            table.Columns.Add(columnRateOfChange);

            Boolean enabled = false;
            DataColumn columnAlert = new DataColumn("Alert when there is no space to create snapshot");
            columnAlert.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SPACERES_ALERT_42");//IDS_SNAPDRIVESNAPIN_SPACERES_ALERT_42
            columnAlert.ReadOnly = false;
            // Only this column is typed, as Boolean. The others keep DataColumn's default string
            // type, which is why CanApplyChanges casts them to String.
            columnAlert.DataType = enabled.GetType();
            table.Columns.Add(columnAlert);

            // Creates a grid column for each table column, so the lookups by name below depend on
            // this call.
            this.SpaceReservationGridView.PopulateColumns(table);

            GridColumn col1 = SpaceReservationGridView.Columns["Storage System"];
            col1.OptionsColumn.AllowEdit = false;

            GridColumn col2 = SpaceReservationGridView.Columns["Volume"];
            col2.OptionsColumn.AllowEdit = false;

            GridColumn col3 = SpaceReservationGridView.Columns["ReserveAvailable Threshold"];
            // Routes edits of this column through the percentage validator and the dirty handler.
            col3.ColumnEdit = editReserverAvailableThreshold;

            GridColumn col4 = SpaceReservationGridView.Columns["Rate of Change in Bytes"];
            col4.ColumnEdit = editRateOfChange;

            GridColumn col5 = SpaceReservationGridView.Columns["Alert"];
           
            SDManagedInterfaces.SpaceReservationSettings spacereservationsettings;
            // A client factory is created for the page's server, and the current settings are read
            // through its space reservation channel.
            SDManagedInterfaces.SnapShotClientFactory SnapShotClientFactory = SDManagedInterfaces.SnapShotClientFactory.CreateInstance(spaceReservationPropertyPage.scopeNode.server);
            (SnapShotClientFactory.channelspaceReservation as SDManagedInterfaces.ISpaceReservationsMonitorService).GetSpaceReservationMonitorSettings(out spacereservationsettings);
            // When no settings come back, the grid stays empty and the polling text box keeps its
            // designer value.
            if (null != spacereservationsettings)
            {
                this.MonitoringtextBox.Text = spacereservationsettings.polling_period_in_minutes.ToString();
                foreach(SDManagedInterfaces.SpaceReservationSettingsEntry sevEntry in spacereservationsettings.pEntries )
                {
                    // Numeric thresholds go in as strings to match the untyped columns. The alert
                    // flag stays a Boolean.
                    table.Rows.Add(new Object[] { sevEntry.filerName, sevEntry.volumeName, sevEntry.threshold_for_reserve_available_percent.ToString(),
                        sevEntry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes.ToString(), sevEntry.trigger_if_no_space_for_snapshot });
                }               
            }
            
            // Binding happens after the rows are added, so the grid shows the whole table at once.
            this.SpaceReservationGrid.DataSource = table;              
        }

        /// <summary>
        /// Only clears the page's Dirty flag. The grid and polling text are not reloaded, and the
        /// parameter is not used.
        /// </summary>
        public void RefreshData(SnapDriveDiskRootNode scopeNode)
        {        
            this.spaceReservationPropertyPage.Dirty = false;
        }
        /// <summary>
        /// Sends the settings field, which CanApplyChanges must have filled first, to the page's
        /// own server. The scopeNode parameter is not used.
        /// </summary>
        public void UpdateData(SnapDriveDiskRootNode scopeNode)
        {
            try
            {
                SDManagedInterfaces.SDResult sdResult;
                SDManagedInterfaces.SnapShotClientFactory SnapShotClientFactory = SDManagedInterfaces.SnapShotClientFactory.CreateInstance(spaceReservationPropertyPage.scopeNode.server);
                sdResult = (SnapShotClientFactory.channelspaceReservation as SDManagedInterfaces.ISpaceReservationsMonitorService).SetSpaceReservationMonitorSettings(settings);
                // Turns a failure result into an exception, so it ends in the catch below and
                // Dirty stays set.
                SDManagedInterfaces.SDResult.CheckSDResult(sdResult);
            }
            catch (Exception exception)
            {
                // Errors from the call or from CheckSDResult are shown to the user, and the dirty
                // flag stays set so the caller can tell the save did not succeed.
                DevExpress.XtraEditors.XtraMessageBox.Show(exception.Message);
                return;
            }           
            // Reached only on success. OnApply reads this flag to decide whether the save worked.
            this.spaceReservationPropertyPage.Dirty = false;
        }

        /// <summary>
        /// Validates the polling period and copies every grid row into the settings field. It
        /// returns false, after showing a message, on any invalid input.
        /// </summary>
        public bool CanApplyChanges()
        {
            bool result = true;
            try
            {
                if (MonitoringtextBox.Text.Length == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_DLG_ERR_DSKMON_INTERVAL_NOENTRY));
                    this.MonitoringtextBox.Focus();
                    return false;
                }
                int iMon = 0;
                // Non-numeric text throws here and is reported through the catch block with the
                // exception message.
                iMon = Convert.ToInt32(MonitoringtextBox.Text);
                // The upper limit is one week in minutes: 7 * 24 * 60 = 10080. For example, 10080
                // is accepted and 10081 is rejected.
                if (iMon < 0 || iMon > (7 * 24 * 60))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_DLG_ERR_DSKMON_INTERVAL_INVALID));
                    this.MonitoringtextBox.Focus();
                    return false;
                }

                // Stored before the rows are read, so a later row error still leaves this value
                // set, but the method then returns false.
                settings.polling_period_in_minutes = iMon;

                // Clearing first keeps repeated Apply calls from piling up duplicate entries.
                settings.pEntries.Clear();
                // Refreshes the grid's link to the DataTable before the rows are read back.
                this.SpaceReservationGrid.RefreshDataSource();
                DataTable table = (DataTable)this.SpaceReservationGrid.DataSource;                
                foreach(DataRow row in table.Rows)
                {
                    // These casts fail for a DBNull cell, and the exception is caught below.
                    String filerName = (String)row["Storage System"];
                    String volume = (String)row["Volume"];
                    String reserveAvaThreshold = (String)row["ReserveAvailable Threshold"];
                    String rateOf =(String)row["Rate of Change in Bytes"];
                    Boolean alert = (Boolean)row["Alert when there is no space to create snapshot"];
                    SDManagedInterfaces.SpaceReservationSettingsEntry setting = new SDManagedInterfaces.SpaceReservationSettingsEntry();
                    setting.filerName = filerName;
                    setting.volumeName = volume;
                    // Throws for a negative or non-numeric string, for example "-5", which the
                    // cell validators may not have caught. The catch then reports it and returns
                    // false.
                    setting.threshold_for_reserve_available_percent = Convert.ToUInt32(reserveAvaThreshold);
                    setting.threshold_for_rateofchange_active_vs_recentsnapshot_bytes = Convert.ToUInt64(rateOf);
                    setting.trigger_if_no_space_for_snapshot = alert;

                    settings.pEntries.Add(setting);
                }                                   
            }
            catch (Exception exception)
            {               
                // Any failure in parsing or conversion is shown to the user. The settings may be
                // left partly rebuilt, but OnApply does not call UpdateData when the result is
                // false.
                DevExpress.XtraEditors.XtraMessageBox.Show(exception.Message);
                result = false;
            }
            return result; 
        }

        /// <summary>
        /// Wired up in InitializeComponent. Unlike CanApplyChanges, it uses TryParse, so empty or
        /// non-numeric text gets the same range message instead of an exception.
        /// </summary>
        private void MonitoringtextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int iMon = 0;
            if (!int.TryParse(MonitoringtextBox.Text, out iMon) || iMon < 0 || iMon > (7 * 24 * 60))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_DLG_ERR_DSKMON_INTERVAL_INVALID));
                this.MonitoringtextBox.Focus();
                e.Cancel = true;
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpaceReservationPropertyControl));
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.label1 = new System.Windows.Forms.Label();
            this.MonitoringtextBox = new DevExpress.XtraEditors.TextEdit();
            this.MonitoringTimeLabel = new System.Windows.Forms.Label();
            this.SpaceReservationGrid = new DevExpress.XtraGrid.GridControl();
            this.SpaceReservationGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MonitoringtextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl3;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(587, 292);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.label1);
            this.panelControl3.Controls.Add(this.MonitoringtextBox);
            this.panelControl3.Controls.Add(this.MonitoringTimeLabel);
            this.panelControl3.Controls.Add(this.SpaceReservationGrid);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // MonitoringtextBox
            // 
            resources.ApplyResources(this.MonitoringtextBox, "MonitoringtextBox");
            this.MonitoringtextBox.Name = "MonitoringtextBox";
            this.MonitoringtextBox.Validating += new System.ComponentModel.CancelEventHandler(this.MonitoringtextBox_Validating);
            // 
            // MonitoringTimeLabel
            // 
            resources.ApplyResources(this.MonitoringTimeLabel, "MonitoringTimeLabel");
            this.MonitoringTimeLabel.Name = "MonitoringTimeLabel";
            // 
            // SpaceReservationGrid
            // 
            // 
            // SpaceReservationGrid.EmbeddedNavigator
            // 
            this.SpaceReservationGrid.EmbeddedNavigator.Name = "";
            resources.ApplyResources(this.SpaceReservationGrid, "SpaceReservationGrid");
            this.SpaceReservationGrid.MainView = this.SpaceReservationGridView;
            this.SpaceReservationGrid.Name = "SpaceReservationGrid";
            this.SpaceReservationGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.SpaceReservationGridView});
            // 
            // SpaceReservationGridView
            // 
            this.SpaceReservationGridView.GridControl = this.SpaceReservationGrid;
            this.SpaceReservationGridView.Name = "SpaceReservationGridView";
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.panelControl3);
            this.layoutControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(589, 294);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // SpaceReservationPropertyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.layoutControl1);
            this.Name = "SpaceReservationPropertyControl";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MonitoringtextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        /// <summary>
        /// Releases the designer components container before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

    }


    /// <summary>
    /// Property Page for space reservation monitoring
    /// </summary>
    public class SpaceReservationPropertyPage : Microsoft.ManagementConsole.PropertyPage
    {
        /// <summary>
        /// UI for space reservation properties
        /// </summary>
        private SpaceReservationPropertyControl spaceReservationPropertyControl;

        /// <summary>
        /// Node which launched the Property Dialog.
        /// </summary>
        public SnapDriveDiskRootNode scopeNode;

        /// <summary>
        /// Initialize a new instance of the <see cref="SpaceReservationPropertyPage"/> class.
        /// </summary>
        /// <param name="parentScopeNode">Scope Node that Launched Property Page.</param>
        public SpaceReservationPropertyPage(SnapDriveDiskRootNode parentScopeNode)
        {
            // Must be set before the control is created, because the control's constructor reads
            // scopeNode.server to load the settings.
            this.scopeNode = parentScopeNode;                        
            this.Title = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_SPACERE_248");//IDS_SNAPDRIVESNAPIN_DISKPROP_SPACERE_248

            this.spaceReservationPropertyControl = new SpaceReservationPropertyControl(this);
            this.Control = this.spaceReservationPropertyControl;
        }

        /// <summary>
        /// Called immediately before the console displays the page.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Clears Dirty before the page is shown.
            this.spaceReservationPropertyControl.RefreshData(this.scopeNode);
        }

        /// <summary>
        /// Called when the applicable actions are carried out by the user.
        /// </summary>
        protected override bool OnApply()
        {
            // A clean page returns true without contacting the server. A dirty page must pass
            // CanApplyChanges and then have UpdateData clear Dirty; otherwise false keeps the
            // dialog open.
            if (base.Dirty)
            {
                if (this.spaceReservationPropertyControl.CanApplyChanges())
                {
                    this.spaceReservationPropertyControl.UpdateData(this.scopeNode);
                    // UpdateData leaves Dirty set when the server call fails, so a dirty page here
                    // means the save did not happen.
                    if (base.Dirty)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
         
            return true;
        }

        /// <summary>
        /// Called when the applicable actions are carried out by the user.
        /// </summary>
        protected override bool OnOK()
        {
            // OK follows the same validate-and-save path, so a failed save also blocks closing.
            return this.OnApply();
        }

        /// <summary>
        /// Called when the cancel button is carried out by the user.
        /// </summary>
        protected override bool QueryCancel()
        {
            // Cancel is never refused, even when there are unsaved edits.
            return true;
        }

        /// <summary>
        /// Called when the cancel button is carried out by the user.
        /// </summary>
        protected override void OnCancel()
        {
            // Clears the Dirty flag. Edited values are not reverted in the control.
            this.spaceReservationPropertyControl.RefreshData(this.scopeNode);
        }

        /// <summary>
        /// Called when the property page is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
        }

    }

    /// <summary>
    /// Static helpers that format, classify and compare IP addresses. Failures are logged and
    /// reported as false or eAF_NONE rather than thrown.
    /// </summary>
    internal class IPAddresses
    {
        public static string GetIPAddress(long ipAddress)
        {
            return(ipAddress & 0xFF) + "." + ((ipAddress>>8) & 0xFF) + "." + ((ipAddress>>16) & 0xFF) + "." + ((ipAddress>>24) & 0xFF);
        }
        /// <summary>
        /// Returns whether strName parses as an IPv4 or IPv6 address and reports the family through
        /// eAF_Type.
        /// </summary>
        public static bool IsIpAddress(string strName,ref SDManagedInterfaces.M_EAFType eAF_Type)
        {
            // Reset before any check, so empty or unparsable input leaves the output as eAF_NONE.
            eAF_Type = SDManagedInterfaces.M_EAFType.eAF_NONE;
            bool bIp = false;
            // strName must not be null, because its Length is read outside the try block.
            if (0 >= strName.Length)
                return bIp;
            IPAddress ipAdd = null ;
            try 
            {
                ipAdd= IPAddress.Parse (strName);
                // AddressFamily and ProtocolFamily use the same enum member names, so their string
                // forms match for each family.
                if (ipAdd.AddressFamily.ToString()== System.Net.Sockets.ProtocolFamily.InterNetworkV6.ToString())
                {
                    bIp = true;
                    eAF_Type= SDManagedInterfaces.M_EAFType.eAF_INET6;
                }
                else if (ipAdd.AddressFamily.ToString()== System.Net.Sockets.ProtocolFamily.InterNetwork.ToString())
                {
                    bIp = true;
                    eAF_Type = SDManagedInterfaces.M_EAFType.eAF_INET;
                }
            }
            catch (Exception e)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("IsIpAddress failed with error Message = " + e.Message);
            }
            return bIp ;
        }
        /// <summary>
        /// Like IsIpAddress, but it only reports whether the text parses as an IPv6 address.
        /// </summary>
        public static bool IsIPV6Address(string strName)
        {
            bool bIp = false;
            if (0 >= strName.Length)
                return bIp;
            IPAddress ipAdd = null ;
            try 
            {
                ipAdd= IPAddress.Parse (strName);
                if (ipAdd.AddressFamily.ToString()== System.Net.Sockets.ProtocolFamily.InterNetworkV6.ToString())
                {
                    bIp = true;
                }
            }
            catch (Exception e)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("IsIPV6Address failed with error Message = " + e.Message);
            }
            return bIp ;
        }
        /// <summary>
        /// Combines the families of the local host's addresses from DNS into one value: eAF_NONE,
        /// eAF_INET, eAF_INET6 or eAF_BOTH.
        /// </summary>
        public static  SDManagedInterfaces.M_EAFType GetHostAFType()
        {
            SDManagedInterfaces.M_EAFType m_EAFType = SDManagedInterfaces.M_EAFType.eAF_NONE;
            try 
            {
                string hostName = Dns.GetHostName() ;
                IPHostEntry hostEntry = Dns.GetHostEntry(hostName);
                IPAddress[] ipAdd = hostEntry.AddressList ;
                foreach(IPAddress ip in ipAdd)
                {
                    // Loopback addresses are skipped by their text form, so they never affect the
                    // result.
                    if( (0!=ip.ToString().CompareTo("127.0.0.1")) && (0 != ip.ToString().CompareTo("::1")))
                    {
                        if (ip.AddressFamily.ToString()== System.Net.Sockets.ProtocolFamily.InterNetworkV6.ToString())
                        {
                            if (((SDManagedInterfaces.M_EAFType.eAF_NONE == m_EAFType)) ||
                                (SDManagedInterfaces.M_EAFType.eAF_INET6 == m_EAFType))
                            {
                                m_EAFType = SDManagedInterfaces.M_EAFType.eAF_INET6;
                            }
                            else
                            {
                                m_EAFType = SDManagedInterfaces.M_EAFType.eAF_BOTH;
                            }
                        }
                        else if(ip.AddressFamily.ToString() == System.Net.Sockets.ProtocolFamily.InterNetwork.ToString())
                        {
                            if (((SDManagedInterfaces.M_EAFType.eAF_NONE == m_EAFType)) ||
                                (SDManagedInterfaces.M_EAFType.eAF_INET == m_EAFType))
                            {
                                m_EAFType = SDManagedInterfaces.M_EAFType.eAF_INET;
                            }
                            else
                            {
                                m_EAFType = SDManagedInterfaces.M_EAFType.eAF_BOTH;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A DNS failure is logged and the family gathered so far is returned, which is
                // eAF_NONE if the lookup itself fails.
                GaldaLor.SnapManager.LogUtility.WriteLog("GetHostAFType failed with error Message = " + e.Message);
            }
            return m_EAFType;
        }
        /// <summary>
        /// Returns false if either string is empty or fails to parse.
        /// </summary>
        public static bool IsIPSame(string strIP1,string strIP2)
        {
            bool bFlag = false ;
            if ((0 >= strIP1.Length) || (0 >= strIP2.Length))
                return bFlag;
            IPAddress ipAdd1 = null ;
            IPAddress ipAdd2 = null ;
            
            try 
            {
                ipAdd1= IPAddress.Parse (strIP1);
                ipAdd2 = IPAddress.Parse(strIP2);
                // Compares parsed addresses rather than text, so "::1" and "0:0:0:0:0:0:0:1" are
                // treated as the same.
                return (ipAdd1.Equals(ipAdd2));
            }
            catch (Exception e)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("IsIPSame failed with error Message = " + e.Message);
            }
            return bFlag;
        }
    }
    #region Igroups

    /// <summary>
    /// Helper class to select the Igroups.
    /// </summary>
    internal class IGroupsHelpers
    {
        /// <summary>
        /// Filter the Igroups based on the given Initiators list and populate the List item for the Igroups applicable
        /// </summary>
        /// <param name="initiatorsList"></param>
        /// <param name="iGroupInfoList"></param>
        /// <param name="bGuestOS"></param>
        /// <param name="iGroupListItemsList"></param>
        public static void FilterIGroupsBySelectedInitiators(System.Collections.Generic.List<string> initiatorsList,
            System.Collections.Generic.List<SDManagedInterfaces.IGroupInformation> iGroupInfoList,
            bool bGuestOS, bool bIsSharedDisk, bool bIsEsxEnabled, ref System.Collections.Generic.List<IGroupListItem>
            iGroupListItemsList)
        {
            // The output list is always rebuilt from scratch. Each igroup that is added starts
            // unchecked.
            iGroupListItemsList.Clear();
            bool bPrepopulateConnectDisk = false;
            for (int indexIG = 0; indexIG < iGroupInfoList.Count; indexIG++)
            {
                // For each igroup, "all" means every initiator of the igroup appears in
                // initiatorsList, and "some" means at least one does. An igroup with no initiators
                // keeps "all" true.
                bool bContainsAllInitiatorsFlag = true;
                bool bContainSomeInitiatorFlag = false;
                int iMatchCount = 0;
                for (int indexArray1 = 0; indexArray1 < iGroupInfoList[indexIG].initiatorsArr.Count; indexArray1++)
                {
                    bool bInitiatorBelongsFlag = false;
                    // Shared FCP igroups on ESX use exact matching instead: the igroup is counted
                    // only when both lists have the same length, and each case-insensitive pair
                    // that matches increments iMatchCount.
                    if (bIsEsxEnabled && (true == bIsSharedDisk) && (iGroupInfoList[indexIG].eIGroupType == SDManagedInterfaces.M_EInitiatorGroupType.eIGroupType_FCP)) // ESX changes
                    {
                        if (initiatorsList.Count == iGroupInfoList[indexIG].initiatorsArr.Count)
                        {
                            for (int indexArray2 = 0; indexArray2 < initiatorsList.Count; indexArray2++)
                            {
                                // ESX changes to only pre-populate iGroup IQN list if it matches exactly.
                                if (string.Compare(iGroupInfoList[indexIG].initiatorsArr[indexArray1].szName, initiatorsList[indexArray2], true) == 0)
                                {
                                    bInitiatorBelongsFlag = true;
                                    bContainSomeInitiatorFlag = true;
                                    iMatchCount++;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int indexArray2 = 0; indexArray2 < initiatorsList.Count; indexArray2++)
                        {
                            // Name comparison ignores case.
                            if (string.Compare(iGroupInfoList[indexIG].initiatorsArr[indexArray1].szName, initiatorsList[indexArray2], true) == 0)
                            {
                                bInitiatorBelongsFlag = true;
                                bContainSomeInitiatorFlag = true;
                                break;
                            }
                        }//end of inner for

                        if (false == bInitiatorBelongsFlag)
                        {
                            bContainsAllInitiatorsFlag = false;
                        }//end of if
                    }//end of else
                }// end of for

                // ESX shared FCP igroups are added only when every selected initiator was matched.
                // For example, igroup {A,B} with list {a,b} gives 2 matches and is added, while
                // {A,C} gives 1 and is not.
                if (bIsEsxEnabled && (true == bIsSharedDisk) && (iGroupInfoList[indexIG].eIGroupType == SDManagedInterfaces.M_EInitiatorGroupType.eIGroupType_FCP)) // ESX changes
                {
                    if (iMatchCount == initiatorsList.Count)
                    {                        
                         bPrepopulateConnectDisk = true;
                         if (bPrepopulateConnectDisk)  // populate all for ESX case
                         {
                               IGroupListItem igroupListItem = new IGroupListItem();
                               igroupListItem.eIGroupCheckStatus = ECheckStatus.eNotChecked;
                               igroupListItem.iGroupInfo = iGroupInfoList[indexIG];
                               iGroupListItemsList.Add(igroupListItem);
                           }   
                    }
                }
                                
                else if (bContainsAllInitiatorsFlag || (bContainSomeInitiatorFlag && (bGuestOS || SDManagedInterfaces.WmiHyperV.IsVirtualMachine())))
                {//if list contains some initiators and guest os is true populate items into igroup selection window,
                    //To make an igroup unusable for the connect operation 
                    //populate igroup selection page with some matching initiators.

                    IGroupListItem igroupListItem = new IGroupListItem();
                    // Reached when the igroup is a subset of the list, or when it has a partial
                    // match on a guest OS or a Hyper-V virtual machine.
                    igroupListItem.eIGroupCheckStatus = ECheckStatus.eNotChecked;
                    igroupListItem.iGroupInfo = iGroupInfoList[indexIG];
                    iGroupListItemsList.Add(igroupListItem);
                }//end of if
            }//end of outer for
        }//end of fn

        /// <summary>
        /// Returns true if the Given Igroup list contains all the Initiator list
        /// </summary>
        /// <param name="selectedInitiatorsList"></param>
        /// <param name="IGroupListItemsList"></param>
        /// <returns></returns>
        public static bool IGroupsHaveAllSelectedInitiators(System.Collections.Generic.List<string> selectedInitiatorsList,
            System.Collections.Generic.List<IGroupListItem> IGroupListItemsList)
        {
            // Returns true only if every selected initiator is found, ignoring case, in at least
            // one checked igroup. An empty selection returns false because bRetVal starts false.
            bool bRetVal = false;
            for (int initiatorIndex = 0; initiatorIndex < selectedInitiatorsList.Count; initiatorIndex++)
            {
                // Reset for each initiator, so the final value reflects the last initiator that
                // was examined.
                bRetVal = false;
                for (int IgporItemIndex = 0; IgporItemIndex < IGroupListItemsList.Count; IgporItemIndex++)
                {
                    // Unchecked igroups are ignored. For example, with selection {A,B}, checked
                    // {A} and checked {B} give true, but unchecking {B} gives false.
                    if (ECheckStatus.eChecked == IGroupListItemsList[IgporItemIndex].eIGroupCheckStatus)
                    {
                        for (int initiatorIgrpIndex = 0; initiatorIgrpIndex < IGroupListItemsList[IgporItemIndex].iGroupInfo.initiatorsArr.Count; initiatorIgrpIndex++)
                        {
                            if (string.Compare(selectedInitiatorsList[initiatorIndex],
                                IGroupListItemsList[IgporItemIndex].iGroupInfo.initiatorsArr[initiatorIgrpIndex].szName, true) == 0)
                            {
                                bRetVal = true;
                                break;
                            }//end of if
                        }//end of inner for

                        if (bRetVal)
                        {
                            break;
                        }
                    }
                }//end of outer for
                // Stops at the first initiator that no checked igroup holds, and returns false.
                if (!bRetVal)
                {
                    break;
                }
            }//end of initiatorslist for
            return bRetVal;
        }

    }

    #endregion Igroups
}
