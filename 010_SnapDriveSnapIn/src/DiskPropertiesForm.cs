/*
 * Shows a two-tab dialog for editing per-volume space reservation monitoring settings and
 * per-storage-system preferred IP addresses. Both sets of data are loaded from the server through
 * channel clients when the form is constructed. Space reservation edits are written straight into
 * the entries of spaceReservationBuffer as cells change. Preferred IP edits stay in the grid's
 * DataTable until save, when the rows are validated and collected into a new list. Two modified
 * flags and the Apply button track unsaved work, and SaveData clears them only after every server
 * call in the save succeeds. Both Apply and OK go through SaveData, and a failed save keeps the
 * dialog open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using SDManagedInterfaces;
using DevExpress.XtraEditors.Repository;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Loads its data in the constructor, so the server must be reachable before the form can be
    /// shown; exceptions from either load propagate out of the constructor.
    /// </summary>
    public class DiskPropertiesForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// SnapDrive Server object representing the current base node
        /// </summary>
        private SDManagedInterfaces.SnapDriveServer server;

        /// <summary>
        /// Buffer holding the original space reservation variables of the SD
        /// </summary>
        private SDManagedInterfaces.SpaceReservationSettings spaceReservationBuffer;
        /// <summary>
        /// Set by any space reservation edit, row delete, checkbox toggle or polling change.
        /// SaveData sends spaceReservationBuffer to the server only while this is true, and clears
        /// it only after a successful save.
        /// </summary>
        private bool bSpaceReservationModified = false;
        /// <summary>
        /// Set when a preferred IP cell changes to a valid new value or a filled row is deleted. It
        /// controls whether SaveData validates and uploads the preferred IP grid.
        /// </summary>
        private bool bPreferredIPModified = false;
        /// <summary>
        /// These strings are used both as DataTable column names and as grid field names, so every
        /// GetRowCellValue and FieldName comparison in the form depends on them matching the names
        /// used when the tables are built.
        /// </summary>
        private static string RateOfChange = "Rate of change";
        private static string Unit = "Unit";
        private static string ReserveAvailableThreshold = "Reserve available";
        private static string Alert = "Alert";
        private static string PreferredIPAddress = "Preferred IP Address";
        private static string StorageSystemName = "Storage System Name";
        private static string Volume = "Volume";
        /// <summary>
        /// True means monitoring is off: the grid and polling box are disabled and the polling
        /// period is forced to 0. The CheckedChanged handler toggles this flag rather than reading
        /// the checkbox, so the flag must start equal to the checkbox state.
        /// </summary>
        private bool bDisableMonitorSpaceReservation = false;
        /// <summary>
        /// Inclusive bounds of the IPv4 ranges that IsIPReservedIPv4 rejects. Each bound is
        /// converted to an int with the first octet most significant and compared numerically.
        /// </summary>
        private const string APIPAStart = "169.254.0.0";
        private const string APIPAEnd = "169.254.255.255";
        private const string UnspecifiedIPStart = "0.0.0.0";
        private const string UnspecifiedIPEnd = "0.255.255.255";
        private const string IPv4SubnetStart = "255.0.0.0";
        private const string IPv4SubnetEnd = "255.255.255.255";
        /// <summary>
        /// Becomes true at the end of the constructor. Until then the checkbox handler returns at
        /// once, so setting Checked during setup is not counted as a user change.
        /// </summary>
        private bool bInitialized;

        /// <summary>
        /// Backing table of the preferred IP grid, kept as a field so ValidateAllData can
        /// repopulate the view's columns from it.
        /// </summary>
        private System.Data.DataTable data;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.TextEdit MonitoringtextBox;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelSpaceReservation;
        private DevExpress.XtraGrid.GridControl SpaceReservationGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView SpaceReservationGridView;
        private DevExpress.XtraGrid.GridControl preferredIPAddressesGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView preferredIPAddressesView;
        private DevExpress.XtraEditors.LabelControl LabelMonitorTimeInterval;
        private DevExpress.XtraEditors.CheckEdit DisableMonitorSpaceReservationCheckBox;
        private DevExpress.XtraEditors.SimpleButton ApplyBtn;
        private DevExpress.XtraEditors.SimpleButton GoButton;
        private DevExpress.XtraEditors.SimpleButton CancelBtn;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        /// <summary>
        /// Form Constructor
        /// </summary>
        /// <param name="svr">SnapDrive server  object</param>
        public DiskPropertiesForm(SDManagedInterfaces.SnapDriveServer svr)
        {
            // The server must be set before the initializers below, which both create clients from
            // it.
            server = svr;
            InitializeComponent(); // initialize all the design components of the form
            // The default result is OK; GoButton_Click resets it to None when saving fails.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.xtraTabControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.xtraTabControl1.LookAndFeel.SkinName = "Liquid Sky";
            this.preferredIPAddressesView.OptionsView.EnableAppearanceEvenRow = true;
            this.preferredIPAddressesView.OptionsView.EnableAppearanceOddRow = true;
            this.preferredIPAddressesView.OptionsSelection.EnableAppearanceFocusedCell = false;
            

            // Builds and fills the preferred IP grid; a failure in the server call propagates out
            // of the constructor.
            InitializePreferredIPPropertyControl();
            this.SpaceReservationGridView.OptionsView.EnableAppearanceEvenRow = true;
            this.SpaceReservationGridView.OptionsView.EnableAppearanceOddRow = true;
            this.SpaceReservationGridView.OptionsSelection.EnableAppearanceFocusedCell = false;        
            // Both editor-level (ValidatingEditor) and row-level (ValidateRow) checks are wired
            // up. The editing events route into FindChangedSpaceReservationEntry, which updates
            // spaceReservationBuffer directly.
            this.SpaceReservationGridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(SpaceReservationGridView_ValidateRow);
            this.SpaceReservationGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.SpaceReservationGridView_ValidatingEditor);
            this.SpaceReservationGridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.SpaceReservationGridView_CellValueChanged);
            // The changing and changed events both call the same update. An edit is compared
            // against the stored entry while it is being typed and again on commit, and the second
            // call finds no difference for a value that is already stored.
            this.SpaceReservationGridView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.SpaceReservationGridView_CellValueChanging);
            this.SpaceReservationGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(SpaceReservationGridView_KeyDown);
            this.preferredIPAddressesView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.preferredIPAddressesView_ValidatingEditor);
            this.preferredIPAddressesView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(preferredIPAddressesView_ValidateRow);            
            this.preferredIPAddressesView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.preferredIPAddressesView_CellValueChanged);
            this.preferredIPAddressesView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.preferredIPAddressesView_CellValueChanging);
            this.preferredIPAddressesView.FocusedColumnChanged +=new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(preferredIPAddressesView_FocusedColumnChanged);            
           
            this.preferredIPAddressesView.KeyDown += new System.Windows.Forms.KeyEventHandler(preferredIPAddressesView_KeyDown);
            this.preferredIPAddressesView.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(preferredIPAddressesView_InvalidRowException);
            // Fills spaceReservationBuffer and the polling box from the server; it must run before
            // the polling text is read below.
            InitializeSpaceReservation();
            // The box now holds the polling period written by InitializeSpaceReservation. Zero or
            // a negative value starts the dialog with monitoring disabled; for example, 0 gives a
            // checked box and a disabled grid.
            int nPollingInterval = Convert.ToInt32(this.MonitoringtextBox.Text);
            if (nPollingInterval <= 0)
            {
                //disable space reservation monitoring.
                 bDisableMonitorSpaceReservation = true;
            }
            // Setting Checked raises CheckedChanged, but bInitialized is still false here, so the
            // handler ignores it and the flag is not toggled a second time.
            this.DisableMonitorSpaceReservationCheckBox.Checked = this.bDisableMonitorSpaceReservation;
            // Applies the enabled state to the controls and, when monitoring is disabled, forces
            // the polling period to 0 in both the text box and the buffer.
            UpdateMonitorStatus();
            // Apply starts disabled; only later edits turn it on.
            this.ApplyBtn.Enabled = false;
            // Set last so that every change made during construction is ignored by the checkbox
            // handler.
            this.bInitialized = true;
        }

        void SpaceReservationGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the focused row's settings from both the buffer and the grid. The
            // entry is found by matching the storage system and volume names.
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {// get the delete button press event
                DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                string szFilerName = (string)this.SpaceReservationGridView.GetRowCellValue(gridView.FocusedRowHandle, DiskPropertiesForm.StorageSystemName);
                string szVolumeName = (string)this.SpaceReservationGridView.GetRowCellValue(gridView.FocusedRowHandle, DiskPropertiesForm.Volume);
                // A row without both names cannot be matched to an entry, so nothing is removed.
                if (null == szFilerName || null == szVolumeName)
                    return;
                if (0 == szFilerName.Length || 0 == szVolumeName.Length)
                    return;
                SDManagedInterfaces.SpaceReservationSettingsEntry entry = null;
                int i =0;
                foreach (SDManagedInterfaces.SpaceReservationSettingsEntry _entry in this.spaceReservationBuffer.pEntries)
                {
                    if (_entry.filerName == szFilerName && _entry.volumeName == szVolumeName)
                    {
                        entry = _entry;
                        break;
                    }
                    i++;
                }
                // If no entry matches, the grid row is left in place as well.
                if (null == entry)
                    return;
                // Once removed from pEntries, the entry is absent from the list that SaveData
                // sends.
                this.spaceReservationBuffer.pEntries.Remove(entry);
                gridView.DeleteRow(gridView.FocusedRowHandle);
                this.bSpaceReservationModified = true;
                this.ApplyBtn.Enabled = true;
                
            }
        }

        void preferredIPAddressesView_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
        {
            // NoAction stops the grid from showing its own error dialog for a row that fails
            // ValidateRow; the column errors set there remain as the indication.
            e.ExceptionMode = ExceptionMode.NoAction;  
        }

        /// <summary>
        /// Validate against null
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void preferredIPAddressesView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {                        
            // Checks the row being left. The storage name and the IP are each tested together with
            // the other cell of the focused row, so a fully blank row passes while a half-filled
            // row fails.
            DevExpress.XtraGrid.Columns.GridColumn storageColumn = this.preferredIPAddressesView.Columns[DiskPropertiesForm.StorageSystemName];
            DevExpress.XtraGrid.Columns.GridColumn IPColumn = this.preferredIPAddressesView.Columns[DiskPropertiesForm.PreferredIPAddress];
            String szStorageSystemName = "";
            String szPreferredIP = "";
            try
            {
                // Cell values are cast to string. A failure is only traced, and any value not yet
                // read stays an empty string.
                szStorageSystemName = (string)this.preferredIPAddressesView.GetRowCellValue(e.RowHandle, storageColumn);
                szPreferredIP = (string)this.preferredIPAddressesView.GetRowCellValue(e.RowHandle, IPColumn);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
            }
            // A null storage name skips this check, while a null IP fails ValidatePreferredIPName.
            if (null != szStorageSystemName && !ValidateStorageSystemName(szStorageSystemName))
            {
                // With Valid set to false, the grid raises InvalidRowException, which the handler
                // above silences.
                e.Valid = false;
                this.preferredIPAddressesView.SetColumnError(storageColumn, SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_FILER_NAME_INCORRECT));
            }
            if (!ValidatePreferredIPName(szPreferredIP))
            {
                e.Valid = false;
                this.preferredIPAddressesView.SetColumnError(IPColumn, SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_IP_ADDRESS_INCORRECT));                
            }
        }  
      
        /// <summary>
        /// It is called when column focus is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void preferredIPAddressesView_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {            
        }
    
        /// <summary>
        /// To track data modification 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SpaceReservationGridView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Nothing is tracked until the settings have been loaded.
            if (null == spaceReservationBuffer)
                return;
            this.FindChangedSpaceReservationEntry(e);
        }

        /// <summary>
        /// Finds the modified preffered IP
        /// </summary>
        /// <param name="e">To Track the modified values</param>
        private void FindChangedPreferredIPEntry(DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            
            
            // A change marks the grid modified only if the new value passes the format check and
            // differs from the editor's old value. An invalid or unchanged value leaves the flag
            // as it was. When there is no old value, any change counts.
            if (e.Column.FieldName.Equals(DiskPropertiesForm.StorageSystemName))
            {
                String sValue = Convert.ToString(e.Value);
                String sOldValue = "";
                if (null != ((DevExpress.XtraGrid.Views.Grid.GridView)this.preferredIPAddressesView).ActiveEditor.OldEditValue)
                {
                    sOldValue = ((DevExpress.XtraGrid.Views.Grid.GridView)this.preferredIPAddressesView).ActiveEditor.OldEditValue.ToString();
                    if (IsStorageSystemValid(sValue))
                    {
                        if(!sValue.Equals(sOldValue))
                            bPreferredIPModified = true;
                    }                    
                }
                else
                {
                    bPreferredIPModified = true;
                }
            }
            // The same rule applies to the IP column: retyping an address with identical text does
            // not set the flag, while replacing it with another valid address does.
            if (e.Column.FieldName.Equals(DiskPropertiesForm.PreferredIPAddress))
            {
                String sValue = Convert.ToString(e.Value);
                String sOldValue="";
                if (null != ((DevExpress.XtraGrid.Views.Grid.GridView)this.preferredIPAddressesView).ActiveEditor.OldEditValue)
                {
                    sOldValue = ((DevExpress.XtraGrid.Views.Grid.GridView)this.preferredIPAddressesView).ActiveEditor.OldEditValue.ToString();
                    if (IsPreferredIPValid(sValue))
                    {
                        if(!sValue.Equals(sOldValue))
                            bPreferredIPModified = true;
                    }
                }
                else
                {
                    bPreferredIPModified = true;
                }
            }
            // The flag is never cleared here, so Apply stays enabled once any valid change has
            // been seen.
            if(bPreferredIPModified)
                this.ApplyBtn.Enabled = true;
        }

        /// <summary>
        /// To track data modification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void preferredIPAddressesView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Committed preferred IP edits are compared and tracked by FindChangedPreferredIPEntry.
        /// </summary>
        void preferredIPAddressesView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            this.FindChangedPreferredIPEntry(e);
        }

        /// <summary>
        /// Checks every preferred IP row before saving and throws on the first bad one, after
        /// moving focus to it; SaveData catches the exception and shows its message. Rows where
        /// both cells are empty are skipped, so the blank filler rows pass.
        /// </summary>
        private void ValidateAllData()
        {
            for (int i = 0; i < this.preferredIPAddressesView.RowCount; i++)
            {
                String szStorageSystemName="";
                String szPreferredIP="";
                try
                {
                    szStorageSystemName = (string)this.preferredIPAddressesView.GetRowCellValue(i, DiskPropertiesForm.StorageSystemName);
                    szPreferredIP = (string)this.preferredIPAddressesView.GetRowCellValue(i, DiskPropertiesForm.PreferredIPAddress);
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.Message);
                }
                // Null cells are skipped rather than treated as errors.
                if (null != szStorageSystemName && null != szPreferredIP)
                {
                    if (szStorageSystemName.Length == 0 && szPreferredIP.Length == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // The IP is checked before the storage name, so a row that is bad in both
                        // cells reports the IP message.
                        if (szPreferredIP.Length == 0 || !IsPreferredIPValid(szPreferredIP))
                        {
                            this.preferredIPAddressesView.PopulateColumns(data);
                            DevExpress.XtraGrid.Columns.GridColumn storageColumn = this.preferredIPAddressesView.Columns[DiskPropertiesForm.StorageSystemName];
                            this.preferredIPAddressesView.FocusedRowHandle = i;
                            this.preferredIPAddressesView.FocusedColumn = storageColumn;
                            preferredIPAddressesView.SelectCell(i, storageColumn);
                            throw new Exception(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_IP_ADDRESS_INCORRECT));
                        }
                        if (szStorageSystemName.Length == 0 || !IsStorageSystemValid(szStorageSystemName))
                        {
                            DevExpress.XtraGrid.Columns.GridColumn preferredIPColumn = this.preferredIPAddressesView.Columns[DiskPropertiesForm.PreferredIPAddress];
                            this.preferredIPAddressesView.FocusedRowHandle = i;
                            this.preferredIPAddressesView.FocusedColumn = preferredIPColumn;
                            preferredIPAddressesView.SelectCell(i, preferredIPColumn);
                            throw new Exception(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_FILER_NAME_INCORRECT));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is called when we validate the editor.
        /// Validate if the storage name is empty.
        /// Validate if ip is empty or if ip is null
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private bool ValidateStorageSystemName(String sValue)
        {
            bool bIsValid = true;
            String sStorageName = sValue;
            String sIP="";
            object w = this.preferredIPAddressesView.GetRowCellValue(this.preferredIPAddressesView.FocusedRowHandle, DiskPropertiesForm.PreferredIPAddress);
            if (null != w)
                sIP = w.ToString();
            // sIP cannot be null at this point, so only a null name returns false.
            if (null == sStorageName || null == sIP)
                return false;
            // A wholly blank row is allowed.
            if (sStorageName.Length == 0 && sIP.Length == 0)
                return bIsValid;
            else
            {
                if (0 == sStorageName.Length || !IsStorageSystemValid(sStorageName))
                    bIsValid = false;                 
            }
            return bIsValid;
        }

        /// <summary>
        /// Mirrors ValidateStorageSystemName for the IP cell. The name is read from the focused
        /// row, and a blank pair passes; otherwise the IP must be non-empty and pass
        /// IsPreferredIPValid. For example, name 'fs1' with IP '' fails.
        /// </summary>
        private bool ValidatePreferredIPName(String sValue)
        {            
            bool bIsValid = true;
            String sIP = sValue;
            String sStorageName = "";
            object w = this.preferredIPAddressesView.GetRowCellValue(this.preferredIPAddressesView.FocusedRowHandle, DiskPropertiesForm.StorageSystemName);
            if (null != w)
                sStorageName = w.ToString();
            if (null == sStorageName || null == sIP)
                return false;
            if (sStorageName.Length == 0 && sIP.Length == 0)
                return bIsValid;
            else
            {
                if (0 == sIP.Length || !IsPreferredIPValid(sIP))
                    bIsValid = false;                
            }
            return bIsValid;
        }

        /// <summary>
        /// Search for Duplicate storage system
        /// </summary>
        /// <param name="newValue">the modified value</param>
        /// <param name="columnname">the modified column name</param>
        /// <param name="RowNo">the modified row no</param>
        /// <returns></returns>
        private bool IsDuplicate(string newValue, string columnname, int RowNo)
        {
            // Compares trimmed text against the same column of every other row, case-sensitively
            // and ignoring empty cells. The edited row is excluded, so a value never conflicts
            // with itself. For example, 'fs1' and ' fs1 ' collide, but 'FS1' does not.
            bool IsDup = false;
            newValue = newValue.Trim();
            for (int i = 0; i < this.preferredIPAddressesView.RowCount; i++)
            {
                object currentValue = this.preferredIPAddressesView.GetRowCellValue(i, columnname);
                if ((currentValue != null) && (RowNo != i))
                {
                    string currentString = currentValue.ToString();
                    currentString = currentString.Trim();
                    if ((currentString.Length != 0) && (newValue == currentString))
                    {
                        IsDup = true;
                        break;
                    }
                }
            }
            return IsDup;
        }

        /// <summary>
        /// this method validates storage system name.
        /// </summary>
        /// <param name="sValue">the value to validate</param>
        /// <returns>true if valid. false if not valid</returns>
        private bool IsStorageSystemValid(String storageSystemName)
        {            
            // Empty input fails before the pattern is tried.
            bool bIsValid = true;
            if (storageSystemName.Length > 0)
                bIsValid = true;
            else
                bIsValid = false;
            if (bIsValid)
            {
                // The first character must be a letter or underscore, followed by letters, digits,
                // underscores or hyphens. So 'fs_01-a' passes, while '1fs', 'fs.local' and any
                // dotted IP fail.
                Regex re = new Regex("^[a-zA-Z_][a-zA-Z0-9_-]*$");
                bIsValid = re.IsMatch(storageSystemName);
            }           

            return bIsValid;
        }
        /// <summary>
        /// this method validates the preferred IP address.
        /// </summary>
        /// <param name="sValue">the value to validate</param>
        /// <returns>true if valid. false if not valid</returns>
        private bool IsPreferredIPValid(String preferredIP)
        {            
            // bIsValid only records whether the text is non-empty; an empty string also fails
            // TryParse, so it returns false either way.
            bool bIsValid = true;
            if (preferredIP.Length > 0)
                bIsValid = true;
            else
                bIsValid = false;
            

            IPAddress ipAddress = null;
            try
            {
                if (!IPAddress.TryParse(preferredIP, out ipAddress))
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("ISPreferedIPValid: Preferred IP address parse error");
                    return false;
                }

                String sIP = ipAddress.ToString();
                sIP = sIP.Trim();
                if (!sIP.Equals(preferredIP, StringComparison.OrdinalIgnoreCase))
                    return false;

                // Well-formed text is still rejected if it falls in a reserved range.
                if (IsIPReserved(ipAddress))
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("ISPreferedIPValid: Preferred IP address is reserved and cannot be assigned to the storage system");
                    return false;
                }
            }
            catch (Exception exception)
            {
                // Any exception during checking is logged and treated as invalid.
                GaldaLor.SnapManager.LogUtility.WriteLog("ISPreferedIPValid failed with error Message = " + exception.Message);
                return false;
            }
            return bIsValid;
        }

        /// <summary>
        /// IPv4 address to int32 converter
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        private static int IPStringToUint(string IP)
        {
            byte[] ip_address = IPAddress.Parse(IP).GetAddressBytes();
            return IPAddress.HostToNetworkOrder(BitConverter.ToInt32(ip_address, 0));
        }

        private bool IsIPReserved(IPAddress ip)
        {
            bool bIsReserved = false;
            // Only IPv4 and IPv6 are checked; any other address family is reported as not
            // reserved.
            switch (ip.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                    {
                        bIsReserved = IsIPReservedIPv4(ip);
                        break;
                    }
                case AddressFamily.InterNetworkV6:
                    {
                        bIsReserved = IsIPReservedIPv6(ip);
                        break;
                    }
            }
            return bIsReserved;
        }

        private bool IsIPReservedIPv4(IPAddress ip) 
        {
            GaldaLor.SnapManager.LogUtility.WriteLog ("IsIPReservedIPv4: Checking for Ipv4 reserved address ");
            bool bIsReserved = false;
            string usIP = ip.ToString();
            // Signed comparison works because each range lies within one sign half: 169.254/16 and
            // 255/8 are negative as ints, and 0/8 is non-negative. For example, 0xA9FE0A05 lies
            // between 0xA9FE0000 and 0xA9FEFFFF, so it is reserved.
            int nIP = IPStringToUint(usIP);
            if ((nIP >= IPStringToUint(APIPAStart)) && (nIP <= IPStringToUint(APIPAEnd)))
            {
                //IP address lies under APIPA Address Range
                bIsReserved = true;
            }
            else if ((nIP >= IPStringToUint(UnspecifiedIPStart)) && (nIP <= IPStringToUint(UnspecifiedIPEnd)))
            {
                //IP address lies under Unspecified Address Range
                bIsReserved = true;
            }
            else if (ip.Equals(IPAddress.Loopback))
            {
                bIsReserved = true;
            }
            else if ((nIP >= IPStringToUint(IPv4SubnetStart)) && (nIP <= IPStringToUint(IPv4SubnetEnd)))
            {
                // Covers every address whose first octet is 255, including the limited broadcast
                // address.
                bIsReserved = true;
            }
            return bIsReserved;
        }

        private bool IsIPReservedIPv6(IPAddress ip)
        {
            GaldaLor.SnapManager.LogUtility.WriteLog("IsIPReservedIPv6: Checking for Ipv6 reserved address ");

            bool bIsReserved = false;
            // Rejects ::1, the all-zero address (IPv6None), multicast addresses (ff00::/8) and
            // link-local addresses (fe80::/10).
            if (ip.Equals(IPAddress.IPv6Loopback))
            {
                bIsReserved = true;
            }
            else if (ip.Equals(IPAddress.IPv6None))
            {
                bIsReserved = true;
            }
            else if (ip.IsIPv6Multicast)
            {
                bIsReserved = true;
            }
            else if (ip.IsIPv6LinkLocal)
            {
                bIsReserved = true;
            }
            return bIsReserved;
        }  

        /// <summary>
        /// To validate grid view data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void preferredIPAddressesView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Runs before a typed value is committed; setting Valid to false keeps the editor open
            // with ErrorText shown. The checks run in sequence, and a later failing check
            // overwrites an earlier message, so a duplicate always reports the duplicate message.
            if (this.preferredIPAddressesView.FocusedColumn.FieldName.Equals(DiskPropertiesForm.StorageSystemName))
            {                
                // A null value skips the storage check.
                if (e.Value != null)
                {
                    if (!this.ValidateStorageSystemName(e.Value.ToString()))                    
                    {
                        e.Valid = false;
                        e.ErrorText = SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_FILER_NAME_INCORRECT);
                        
                    }
                }
            }
            if ((e.Value != null) && this.preferredIPAddressesView.FocusedColumn.FieldName.Equals(DiskPropertiesForm.PreferredIPAddress))
            {
                if (!this.ValidatePreferredIPName(e.Value.ToString()))
                {
                    e.Valid = false;
                    e.ErrorText = SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_IP_ADDRESS_INCORRECT);
                    
                }
            }
            // The duplicate check applies to whichever column is focused, so both storage names
            // and IPs must be unique across rows.
            if ((e.Value != null) && IsDuplicate(e.Value.ToString(), this.preferredIPAddressesView.FocusedColumn.FieldName, this.preferredIPAddressesView.FocusedRowHandle))
            {
                e.Valid = false;
                e.ErrorText = SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_INCORRECT_DATA_PREFERRED_IP);
            }
        }
     
        private void FindChangedSpaceReservationEntry(DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Maps an edit of the focused space reservation row back into its entry in
            // spaceReservationBuffer, converting the cell text to the entry's numeric or boolean
            // field. Empty text and failed conversions are logged or ignored, and the entry is
            // left unchanged.
            SDManagedInterfaces.SpaceReservationSettingsEntry updateEntry = null;
            if (null == spaceReservationBuffer)
                return;
            // The row is identified by its read-only storage system and volume cells, which match
            // the entry's filerName and volumeName.
            String rowFilerName = (string)this.SpaceReservationGridView.GetRowCellValue(this.SpaceReservationGridView.FocusedRowHandle, DiskPropertiesForm.StorageSystemName);
            String rowVolumeName = (string)this.SpaceReservationGridView.GetRowCellValue(this.SpaceReservationGridView.FocusedRowHandle, DiskPropertiesForm.Volume);
            int index = 0;
            foreach (SDManagedInterfaces.SpaceReservationSettingsEntry entry in spaceReservationBuffer.pEntries)
            {
                if (entry.filerName == rowFilerName && entry.volumeName == rowVolumeName)
                {
                    updateEntry = entry;
                    break;
                }
                index++;
            }
            if (null == updateEntry)
                return;
            // Threshold text is converted to a UInt32. Negative or non-numeric text throws, is
            // logged, and leaves the entry as it was.
            if (((DevExpress.XtraGrid.Views.Grid.GridView)this.SpaceReservationGridView).FocusedColumn.FieldName.Equals(DiskPropertiesForm.ReserveAvailableThreshold))
            {
                UInt32 nValue = 0; 
                try
                {
                    String szPercent = Convert.ToString(e.Value);
                    GaldaLor.SnapManager.LogUtility.WriteLog("Percentage value = " + szPercent);
                    if (null == szPercent || szPercent.Length == 0)
                        return;
                    nValue = Convert.ToUInt32(szPercent);                                        
                }
                catch (Exception ex)
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("Percentage value conversion thrown an excepion = " + ex.Message);
                    return;
                }
                if (updateEntry.threshold_for_reserve_available_percent != nValue)
                {
                    bSpaceReservationModified = true;
                    updateEntry.threshold_for_reserve_available_percent = nValue;
                }
            }
            // Rate text is combined with the row's current unit. For example, 5 with unit GB
            // stores 5 × 1073741824 = 5368709120 bytes.
            if (((DevExpress.XtraGrid.Views.Grid.GridView)this.SpaceReservationGridView).FocusedColumn.FieldName.Equals(DiskPropertiesForm.RateOfChange))
            {
                UInt64 nValue = 0; 
                try
                {
                    String szRateOfChange = Convert.ToString(e.Value);
                    GaldaLor.SnapManager.LogUtility.WriteLog("szRateOfChange value = " + szRateOfChange);
                    if (null == szRateOfChange || szRateOfChange.Length == 0)
                        return;
                    nValue = Convert.ToUInt64(szRateOfChange);                    
                }
                catch (Exception ex)
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("RateOfChange value conversion thrown an excepion = " + ex.Message);
                    return;
                }
                String sUnit = ((DevExpress.XtraGrid.Views.Grid.GridView)this.SpaceReservationGridView).GetRowCellValue(this.SpaceReservationGridView.FocusedRowHandle, DiskPropertiesForm.Unit).ToString();
                nValue = ConvertRateofChange(nValue, sUnit);
                if (updateEntry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes != nValue)
                {
                    bSpaceReservationModified = true;
                    updateEntry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes = nValue;  
                }
            }
            // Changing the unit re-reads the rate cell and recomputes the bytes with the new unit.
            // For example, rate 5 switched from GB to MB stores 5242880.
            if (((DevExpress.XtraGrid.Views.Grid.GridView)this.SpaceReservationGridView).FocusedColumn.FieldName.Equals(DiskPropertiesForm.Unit))
            {
                String szRateOfChange=
                    Convert.ToString(((DevExpress.XtraGrid.Views.Grid.GridView)this.SpaceReservationGridView).GetRowCellValue(this.SpaceReservationGridView.FocusedRowHandle, DiskPropertiesForm.RateOfChange));
                if (null == szRateOfChange || szRateOfChange.Length==0)
                    return;  
                UInt64 nValue=0;
                try
                {                    
                    nValue = Convert.ToUInt64(szRateOfChange);
                }
                catch (Exception ex)
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("RateOfChange value conversion thrown an excepion = " + ex.Message);
                    return;
                }
                String sUnit = Convert.ToString(e.Value);
                nValue = ConvertRateofChange(nValue,sUnit);
                if (updateEntry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes != nValue)
                {
                    bSpaceReservationModified = true;
                    updateEntry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes = nValue; 
                }                
            }
            if (((DevExpress.XtraGrid.Views.Grid.GridView)this.SpaceReservationGridView).FocusedColumn.FieldName.Equals(DiskPropertiesForm.Alert))
            {
                // The bool column's value arrives as text and is parsed back with
                // Convert.ToBoolean.
                String szValue = Convert.ToString(e.Value);
                bool bAlert = Convert.ToBoolean(szValue);
                if (updateEntry.trigger_if_no_space_for_snapshot != bAlert)
                {
                    bSpaceReservationModified = true;
                    updateEntry.trigger_if_no_space_for_snapshot = bAlert;  
                }
            }
            // Once the flag is set it stays set until a save. Each later edit therefore also
            // stores the entry back at the position found by the search and keeps Apply enabled.
            if(bSpaceReservationModified)
            {
                spaceReservationBuffer.pEntries[index] = updateEntry;
                this.ApplyBtn.Enabled = bSpaceReservationModified;
            }
        }

        /// <summary>
        /// To track data modification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpaceReservationGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
                FindChangedSpaceReservationEntry(e);                
        }

        /// <summary>
        /// To validate grid view data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpaceReservationGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // The threshold must parse as an integer from 0 to 100; '100' passes, while '101',
            // '-1', '' and '5.5' fail. Each failure is raised as an exception and turned into an
            // editor error in the catch.
            if (this.SpaceReservationGridView.FocusedColumn.FieldName.Equals(DiskPropertiesForm.ReserveAvailableThreshold))
            {
                string sPercentError = SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_INCORRECT_RESERVE_AVAIL_PERCENT);
                String sReserveAvailableThreshold = "";
                sReserveAvailableThreshold = e.Value.ToString();
                try
                {
                    if (null == sReserveAvailableThreshold || sReserveAvailableThreshold.Length == 0)
                        throw (new Exception(sPercentError));
                    int nPercentValue = Convert.ToInt32(sReserveAvailableThreshold);
                    if (nPercentValue > 100 || nPercentValue < 0)
                        throw (new Exception(sPercentError));
                }
                catch (Exception ex)
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("validating the reserver percentage thrown an exception reason = " + ex.Message);
                    e.Valid = false;
                    e.ErrorText=SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_INCORRECT_RESERVE_AVAIL_PERCENT);
                }
            }
            else if (this.SpaceReservationGridView.FocusedColumn.FieldName.Equals(DiskPropertiesForm.RateOfChange))
            {
                // Only the length of the rate is checked: empty text fails, and so does text
                // longer than 19 characters. The column's mask already allows digits only, and any
                // 19-digit number fits in a UInt64, whose maximum has 20 digits.
                try
                {
                    string sRateOfChangeThresholdError = SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_INCORRECT_RATE_OF_CHANGE);
                    String szRateOfChangeThreshold = "";
                    szRateOfChangeThreshold = e.Value.ToString();
                    if (null == szRateOfChangeThreshold || szRateOfChangeThreshold.Length == 0)
                        throw (new Exception(sRateOfChangeThresholdError));
                    if (szRateOfChangeThreshold.Length > 19)
                        throw (new Exception(sRateOfChangeThresholdError));                    
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    e.Valid = false;
                    e.ErrorText = SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_INCORRECT_RATE_OF_CHANGE);
                }
            }
        }

        /// <summary>
        /// Turns a byte count into either its unit label or its number in that unit, depending on
        /// bAppendValue; each row's rate and unit cells are filled by calling it twice. The largest
        /// unit that divides the value exactly is used: 3221225472 gives GB and 3, and 1610612736
        /// gives MB and 1536.
        /// </summary>
        private string IntToString(UInt64 value,Boolean bAppendValue)
        {
            UInt64 nMod=0;            
            // Units are binary: 2^40, 2^30 and 2^20 bytes.
            UInt64 MAX_TB =  0x10000000000;
            UInt64 MAX_GB =  0x40000000;
            UInt64 MAX_MB = 0x100000;            
            string szValue="Bytes";            

            if(value>=MAX_TB)
            {
                nMod = value % MAX_TB;
                if(0==nMod)
                {                    
                    szValue = "TB";
                    if (bAppendValue)
                    {
                        szValue = String.Format("{0}", (UInt64)(value / MAX_TB));
                    }    
                    return szValue;
                }
            }
            if(value>=MAX_GB)
            {
                nMod = value % MAX_GB;
                if(0==nMod)
                {
                    szValue = "GB";
                    if (bAppendValue)
                    {
                        szValue = String.Format("{0}", (UInt64)(value / MAX_GB));
                    }    
                    return szValue;
                }
            }
            if(value>=MAX_MB)
            {
                nMod = value % MAX_MB;
                if(0==nMod)
                {
                    szValue = "MB";
                    if (bAppendValue)
                    {
                        szValue = String.Format("{0}", (UInt64)(value / MAX_MB));
                    }    
                    return szValue;                    
                }
            }
            // Values that no unit divides evenly are shown in MB, rounded down with a minimum of
            // 1. For example, 500 bytes and 1572864 bytes both show as 1 MB, and only 0 shows as
            // 0.
            szValue = "MB";
            if (bAppendValue)
            {
                UInt64 lValue = 0;
                if (value > 0)
                {
                    lValue = (UInt64)(value / MAX_MB);
                    if (lValue == 0)
                        lValue = 1;

                }
                szValue = String.Format("{0}", lValue);
            }
            return szValue;            
        }

        private UInt64 ConvertRateofChange(UInt64 value, string sUnit)
        {
            // Multiplies by 1024, 1024^2, 1024^3 or 1024^4 for KB, MB, GB or TB. Any other unit
            // text, including an empty string, leaves the value in bytes. For example, 3 with 'MB'
            // gives 3145728.
            UInt64 changedValue = 0;            
            if(sUnit.Equals("KB"))
            {
                changedValue = value * 1024;
            }
            else if(sUnit.Equals("MB"))
            {
               changedValue = value * 1024 * 1024;
            }
            else if(sUnit.Equals("GB"))
            {
                changedValue = value * 1024 * 1024 * 1024;
            }
            else if(sUnit.Equals("TB"))
            {
               changedValue = value * 1024 * 1024 * 1024 * 1024;
            }
            else
            {
                changedValue = value;
            }
            return changedValue;
        }

        /// <summary>
        /// To validate grid view data. for Ex: to check if name is empty or not.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SpaceReservationGridView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            
        }

        /// <summary>
        /// Initialziing PreferredIP grid with values.
        /// </summary>
        private void InitializePreferredIPPropertyControl()
        {
            Cursor currentCursor = Cursor.Current;
            try
            {
                // Both columns use the default string type, so cells hold text, and blank rows use
                // empty strings rather than nulls.
                data = new System.Data.DataTable( "Details" );
                DataColumn col1 = new DataColumn(DiskPropertiesForm.StorageSystemName);
                col1.Caption = DiskPropertiesForm.StorageSystemName;
                data.Columns.Add(col1);
                DataColumn col2 = new DataColumn(DiskPropertiesForm.PreferredIPAddress);
                col2.Caption = DiskPropertiesForm.PreferredIPAddress;
                data.Columns.Add(col2);
                
                // A plain text editor item assigned to the IP column; only its Name is set.
                DevExpress.XtraEditors.Repository.RepositoryItemTextEdit ReadonlyEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                this.preferredIPAddressesGrid.RepositoryItems.Add(ReadonlyEdit);
                ReadonlyEdit.Name = "RepositoryItemTextEdit1";
                
                // Grid columns are created from the table, so their field names equal the column
                // names used everywhere else.
                this.preferredIPAddressesView.PopulateColumns(data);
                GridColumn StorageNameColumn = this.preferredIPAddressesView.Columns[DiskPropertiesForm.StorageSystemName];
                GridColumn PreferredIPColumn = this.preferredIPAddressesView.Columns[DiskPropertiesForm.PreferredIPAddress];
                PreferredIPColumn.ColumnEdit = ReadonlyEdit;                
                Cursor.Current = Cursors.WaitCursor;
                List<PreferredIPAddress> preferredIPAddress;
                // Update Tgt Grid.
                LUNProvisioningClientFactory.CreateInstance(server).channel.GetPreferredIP(out preferredIPAddress);
                if (null != preferredIPAddress)
                {
                    foreach (PreferredIPAddress entry in preferredIPAddress)
                    {
                        data.Rows.Add(new object[] { entry.szFilerName, entry.szIPAddress });
                    }
                }
                this.preferredIPAddressesGrid.DataSource = data;                
                //fill rest 25 rows.
                for (int i = 0; i < 25; i++ )
                {
                    // Blank rows give the user places to type new pairs; validation and SaveData
                    // skip rows whose cells are both empty.
                    data.Rows.Add(new object[]{"",""});
                }                              
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The cursor is restored whether or not the load succeeds.
                Cursor.Current = currentCursor;
            }
        }

        void preferredIPAddressesView_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes only rows with both cells filled; blank and half-filled rows stay.
            // The next save rebuilds the whole list from the remaining rows, so the removed pair
            // is not sent.
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {// get the delete button press event    
                DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                String storageName = (string)this.preferredIPAddressesView.GetRowCellValue(gridView.FocusedRowHandle, DiskPropertiesForm.StorageSystemName);
                String IP =(string)this.preferredIPAddressesView.GetRowCellValue(gridView.FocusedRowHandle, DiskPropertiesForm.PreferredIPAddress);
                if (null == storageName || null == IP)
                    return;
                if ((storageName.Length == 0) || (IP.Length == 0))
                    return; 
                gridView.DeleteRow(gridView.FocusedRowHandle);
                this.bPreferredIPModified = true;                
                this.ApplyBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Initializing the values of the Space Reservation Grid.
        /// </summary>
        private void InitializeSpaceReservation()
        {
            Cursor currentCursor = Cursor.Current;
            try
            {
                DataTable dataTable = new System.Data.DataTable("Details");
                DataColumn colFileName = new DataColumn(DiskPropertiesForm.StorageSystemName);
                colFileName.Caption = DiskPropertiesForm.StorageSystemName;
                // Storage system and volume are read-only because they are the key used to find
                // the matching entry in spaceReservationBuffer.
                colFileName.ReadOnly = true;
                dataTable.Columns.Add(colFileName);
                DataColumn colVolName = new DataColumn(DiskPropertiesForm.Volume);
                colVolName.Caption = DiskPropertiesForm.Volume;
                colVolName.ReadOnly = true;
                dataTable.Columns.Add(colVolName);

                DevExpress.XtraEditors.Repository.RepositoryItemTextEdit SlimesKRateOfChangeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                this.SpaceReservationGrid.RepositoryItems.Add(SlimesKRateOfChangeEdit);
                DevExpress.XtraEditors.Repository.RepositoryItemTextEdit LongIntegerRateOfChangeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                this.SpaceReservationGrid.RepositoryItems.Add(LongIntegerRateOfChangeEdit);
                // Limits the rate editor to between 0 and 19 digits.
                LongIntegerRateOfChangeEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                LongIntegerRateOfChangeEdit.Mask.EditMask = "[0-9]{0,19}";                
                
                DataColumn colThreshold = new DataColumn(DiskPropertiesForm.ReserveAvailableThreshold);
                colThreshold.Caption = DiskPropertiesForm.ReserveAvailableThreshold;
                colThreshold.ReadOnly = false;
                dataTable.Columns.Add(colThreshold);

                DataColumn colRate = new DataColumn(DiskPropertiesForm.RateOfChange);
                colRate.Caption = DiskPropertiesForm.RateOfChange;
                colRate.ReadOnly = false;
                dataTable.Columns.Add(colRate);

                DataColumn colUnit = new DataColumn(DiskPropertiesForm.Unit);
                colUnit.Caption = DiskPropertiesForm.Unit;
                colUnit.ReadOnly = false;
                dataTable.Columns.Add(colUnit);

                bool b=false;
                DataColumn colAlert = new DataColumn(DiskPropertiesForm.Alert);
                colAlert.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_ALERT_43");
                colAlert.ReadOnly = false;
                // Typed as bool, so the cell value is a boolean rather than text.
                colAlert.DataType = b.GetType();
                dataTable.Columns.Add(colAlert);

                DevExpress.XtraEditors.Repository.RepositoryItemComboBox unitCombo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
                // HideTextEditor makes the combo pick-only, so a chosen unit is always MB, GB or
                // TB.
                unitCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                this.SpaceReservationGrid.RepositoryItems.Add(unitCombo);

                ((DevExpress.XtraEditors.Repository.RepositoryItem)unitCombo).Name = "RepositoryItemTextEdit1";
                unitCombo.Items.Add("MB");
                unitCombo.Items.Add("GB");
                unitCombo.Items.Add("TB");

                this.SpaceReservationGridView.PopulateColumns(dataTable);                
                GridColumn colFileNameColumn = this.SpaceReservationGridView.Columns[DiskPropertiesForm.StorageSystemName];
                colFileNameColumn.OptionsColumn.AllowEdit = false;
                colFileNameColumn.ToolTip = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_STORAGE_242");                
                // Rows are grouped by storage system.
                colFileNameColumn.GroupIndex = 0;
                GridColumn colVolNameColumn = this.SpaceReservationGridView.Columns[DiskPropertiesForm.Volume];
                colVolNameColumn.OptionsColumn.AllowEdit = false;
                colVolNameColumn.ToolTip = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_STORAGE_243");
                GridColumn unitColumn = this.SpaceReservationGridView.Columns[DiskPropertiesForm.Unit];
                unitColumn.OptionsColumn.AllowEdit = true;
                unitColumn.ColumnEdit = unitCombo;
                GridColumn thresholdColumn = this.SpaceReservationGridView.Columns[DiskPropertiesForm.ReserveAvailableThreshold];
                thresholdColumn.OptionsColumn.AllowEdit = true;
                thresholdColumn.ToolTip = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_THRESHO_244");
                thresholdColumn.ColumnEdit = SlimesKRateOfChangeEdit;
                GridColumn rateColumn = this.SpaceReservationGridView.Columns[DiskPropertiesForm.RateOfChange];
                rateColumn.OptionsColumn.AllowEdit = true;
                rateColumn.ToolTip = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_THRESHO_245");                
                rateColumn.ColumnEdit = LongIntegerRateOfChangeEdit;                
                GridColumn colAlertColumn = this.SpaceReservationGridView.Columns[DiskPropertiesForm.Alert];
                colAlertColumn.OptionsColumn.AllowEdit = true;
                colAlertColumn.ToolTip = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_ALERTWH_44");
                Cursor.Current = Cursors.WaitCursor;
                // Update Tgt Grid.
                SDManagedInterfaces.SDResult result = SnapShotClientFactory.CreateInstance(server).channelspaceReservation.GetSpaceReservationMonitorSettings(out spaceReservationBuffer);
                SDResult.CheckSDResult(result);
                if (null != spaceReservationBuffer)
                {
                    // The polling box shows the server's period in minutes; 0 or less makes the
                    // constructor start with monitoring disabled.
                    this.MonitoringtextBox.Text = spaceReservationBuffer.polling_period_in_minutes.ToString();
                    bool bVolumeExists=false;
                    //Filling up space reservation entries with the current filer luns
                    if (null != server.Lunlist)
                    {   
                        foreach(VDInfo vd in server.Lunlist)
                        {
                            // The volume name is taken from the disk path: the first five
                            // characters are dropped and the text up to the next '/' is kept. For
                            // example, a remainder of 'volA/lun0' gives 'volA'; with no further
                            // '/', the whole remainder is used.
                            String sTemp = vd.szFilerDiskPath.Remove(0,5);
                            int nIndex = sTemp.IndexOf("/");
                            if(nIndex>=0)
                                sTemp = sTemp.Substring(0,nIndex);
                            bVolumeExists = false;
                            // Each LUN's storage system and volume is matched against the loaded
                            // entries, so a volume with several LUNs gets one entry.
                            foreach (SDManagedInterfaces.SpaceReservationSettingsEntry _entry in this.spaceReservationBuffer.pEntries)
                            {
                                if (vd.szFilerName == _entry.filerName && sTemp == _entry.volumeName)
                                {                                    
                                    bVolumeExists = true;
                                    break;
                                }                                
                            }
                            // Volumes with no stored settings get a zeroed entry so they appear in
                            // the grid. These entries are not marked modified, so they are sent
                            // only if something else changes.
                            if(false==bVolumeExists)
                            {
                                SDManagedInterfaces.SpaceReservationSettingsEntry _entry = new SDManagedInterfaces.SpaceReservationSettingsEntry();
                                _entry.filerName = vd.szFilerName;
                                _entry.volumeName = sTemp;
                                _entry.trigger_if_no_space_for_snapshot = false;
                                _entry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes = 0;
                                _entry.threshold_for_reserve_available_percent = 0;
                                spaceReservationBuffer.pEntries.Add(_entry);
                            }
                        }
                    }
                    // Each entry becomes one row, with the rate split into a number and a unit by
                    // IntToString. For example, 5368709120 bytes shows as 5 and GB.
                    foreach (SDManagedInterfaces.SpaceReservationSettingsEntry entry in this.spaceReservationBuffer.pEntries)
                    {
                        dataTable.Rows.Add(new object[] { entry.filerName, entry.volumeName, 
                            entry.threshold_for_reserve_available_percent.ToString(), 
                            IntToString(entry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes,true),
                            IntToString(entry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes,false), entry.trigger_if_no_space_for_snapshot });
                    }
                }
                this.SpaceReservationGrid.DataSource = dataTable;                
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {

        }

        private void xtraTabControl1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {

        }
 
        private void xtraTabControl1_SelectedPageChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
        {
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyBtn_Click(object sender, EventArgs e)
        {            
            // Saves without closing the dialog; on failure SaveData shows the error and Apply
            // stays enabled.
            this.SaveData();
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        private bool SaveData()
        {
            Cursor currentCursor = Cursor.Current;
            bool bSaved = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                //Save Polling Time information
                int nPollingTimeIntervalInMinutes = Convert.ToInt32(this.MonitoringtextBox.Text);
                // The polling period must be an integer from 0 to 10080. Non-numeric text throws
                // in Convert.ToInt32 and, like an out-of-range value, ends in the error message
                // below.
                if(nPollingTimeIntervalInMinutes < 0 || nPollingTimeIntervalInMinutes > 10080)
                {
                    this.MonitoringtextBox.Focus();
                    throw(new Exception(SDManagedResources.SDResourceAccessor.GetString (SDManagedResources.MessageConstants.IDS_DLG_ERR_DSKMON_INTERVAL_INVALID)));
                }
                // The space reservation settings are sent before the preferred IP rows are
                // checked. A preferred IP error can therefore leave the settings already sent
                // while both flags stay set and Apply stays enabled.
                if (this.bSpaceReservationModified)
                {
                    //User not entered any of the reservation variables it should be switched off
                    bool bValue = false;
                    foreach (SDManagedInterfaces.SpaceReservationSettingsEntry entry in this.spaceReservationBuffer.pEntries)
                    {
                        // Monitoring counts as in use if any entry has the alert on or a positive
                        // threshold; if every entry holds 0, 0 and false, polling is turned off.
                        if (entry.trigger_if_no_space_for_snapshot || entry.threshold_for_rateofchange_active_vs_recentsnapshot_bytes > 0 || entry.threshold_for_reserve_available_percent > 0)
                        {
                            bValue = true;
                        }
                    }
                    if (!bValue)
                    {
                        // The box and the buffer are both set to 0, so the display matches what is
                        // sent.
                        this.MonitoringtextBox.Text = "0";
                        spaceReservationBuffer.polling_period_in_minutes = 0;
                        DevExpress.XtraEditors.XtraMessageBoxEx.Show(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_POLLING_246"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    SDManagedInterfaces.SDResult result = SnapShotClientFactory.CreateInstance(server).channelspaceReservation.SetSpaceReservationMonitorSettings(spaceReservationBuffer);
                    SDResult.CheckSDResult(result);
                }
                if (this.bPreferredIPModified)
                {                                        
                    // Throws on the first invalid row; the exception lands in the catch below and
                    // stops the save before SetPreferredIP.
                    ValidateAllData();
                    List<PreferredIPAddress> preferredIPAddress = new List<PreferredIPAddress>();
                    for (int i = 0; i < this.preferredIPAddressesView.RowCount; i++)
                    {
                        String szStorageSystemName = (string)this.preferredIPAddressesView.GetRowCellValue(i, DiskPropertiesForm.StorageSystemName);
                        String szPreferredIP = (string)this.preferredIPAddressesView.GetRowCellValue(i, DiskPropertiesForm.PreferredIPAddress);
                        // Only rows with both cells filled are collected, and the whole list is
                        // sent, not just the changed rows.
                        if (szStorageSystemName != null && szPreferredIP != null && szStorageSystemName.Length != 0 && szPreferredIP.Length != 0)
                        {
                            PreferredIPAddress entry = new PreferredIPAddress();
                            entry.szIPAddress = szPreferredIP;
                            entry.szFilerName = szStorageSystemName;
                            preferredIPAddress.Add(entry);
                        }
                    }
                    LUNProvisioningClientFactory.CreateInstance(server).channel.SetPreferredIP(preferredIPAddress);
                }
                bSaved = true;
            }
            catch (Exception e)
            {
                // A handler object is created from the exception, while the message box shows the
                // exception's own text.
                SDManagedInterfaces.SDExceptionHandler handler = new SDManagedInterfaces.SDExceptionHandler(e);
                XtraMessageBox.Show(e.Message, GlobalConstants.SnapDriveCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Returning false makes GoButton_Click keep the dialog open; the finally block
                // still runs and restores the cursor.
                return false;
            }
            finally
            {
                // These flags are cleared only when the save succeeded, so Apply stays enabled
                // after a failure.
                if (bSaved && this.bSpaceReservationModified)
                {
                    // Apply is disabled after any successful save that had pending changes; a save
                    // with no flags set leaves Apply as it was.
                    this.bSpaceReservationModified = false;     
                    this.ApplyBtn.Enabled = false;
                }
                if(bSaved && this.bPreferredIPModified)
                {
                    this.bPreferredIPModified = false;
                    this.ApplyBtn.Enabled = false;
                }
                Cursor.Current = currentCursor;
            }
            return true;
        }

        private void preferredIPAddressesView_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
        }

        private void SpaceReservationGridView_RowCountChanged(object sender, System.EventArgs e)
        {
            
        }

        private void preferredIPAddressesView_RowCountChanged(object sender, System.EventArgs e)
        {
            
        }

        private void MonitorSpaceReservationCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if(false==this.bInitialized)
                return;
            // The flag is toggled rather than read from Checked, so it stays in step only while
            // every Checked change after construction passes through this handler.
            this.bDisableMonitorSpaceReservation = ! this.bDisableMonitorSpaceReservation;
            bSpaceReservationModified = true;
            UpdateMonitorStatus();
            if (bDisableMonitorSpaceReservation)
            {
                this.MonitoringtextBox.Text = "0";
                spaceReservationBuffer.polling_period_in_minutes = 0;                
            }
            else
            {
                // Re-enabling sets a fixed 30-minute period; for example, a loaded 60 that is
                // disabled and then re-enabled becomes 30.
                this.MonitoringtextBox.Text = "30";
                spaceReservationBuffer.polling_period_in_minutes = 30;
            }
            if (bSpaceReservationModified)
            {
                this.ApplyBtn.Enabled = bSpaceReservationModified;
            }
        }
        
        private void UpdateMonitorStatus()
        {
            // Keeps the editing controls in step with the flag. The checkbox itself is not
            // touched, so monitoring can be turned back on.
            labelSpaceReservation.Enabled = ! this.bDisableMonitorSpaceReservation;
            MonitoringtextBox.Enabled = ! this.bDisableMonitorSpaceReservation;
            SpaceReservationGrid.Enabled = ! this.bDisableMonitorSpaceReservation;
            LabelMonitorTimeInterval.Enabled = !this.bDisableMonitorSpaceReservation;
            if (bDisableMonitorSpaceReservation)
            {
                // Disabling always writes 0 to both the box and spaceReservationBuffer, so the
                // buffer must already be loaded.
                this.MonitoringtextBox.Text = "0";
                spaceReservationBuffer.polling_period_in_minutes = 0;
            }            
        }

        private void xtraTabControl1_Click(object sender, System.EventArgs e)
        {
            
        }

        private void MonitoringtextBox_Validated(object sender, System.EventArgs e)
        {
            // Runs only after Validating has passed, so the text here is a number from 0 to 10080.
            // Once any space reservation change is pending, the typed period is copied into the
            // buffer.
            int nPollingTimeIntervalInMinutes = Convert.ToInt32(this.MonitoringtextBox.Text);
            if (nPollingTimeIntervalInMinutes != spaceReservationBuffer.polling_period_in_minutes)
            {
                this.bSpaceReservationModified = true;
            }
            if (this.bSpaceReservationModified)
            {             
                spaceReservationBuffer.polling_period_in_minutes = nPollingTimeIntervalInMinutes;                
                this.ApplyBtn.Enabled = bSpaceReservationModified;
            }
        }

        private void MonitoringtextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // ValidateMonitorTime sets e.Cancel itself on failure, which keeps focus in the
                // box until the value is corrected.
                if (!this.ValidateMonitorTime(e))
                    return;
            }
            catch (Exception ex)
            {
                SDManagedInterfaces.SDExceptionHandler handler = new SDManagedInterfaces.SDExceptionHandler(ex);       
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validates monitor time whether the time is between the minimum and maximum value.
        /// If not validates
        /// </summary>
        /// <param name="e">Cancel object</param>
        /// <returns></returns>
        private bool ValidateMonitorTime(System.ComponentModel.CancelEventArgs e)
        {
            bool bSuccess = true;
            try
            {
                // Non-numeric text makes Convert.ToInt32 throw, which is handled the same way as
                // an out-of-range value.
                int nPollingTimeIntervalInMinutes = Convert.ToInt32(this.MonitoringtextBox.Text);
                if (nPollingTimeIntervalInMinutes < 0 || nPollingTimeIntervalInMinutes > 10080)
                {
                    this.MonitoringtextBox.Focus();
                    throw(new Exception(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_DLG_ERR_DSKMON_INTERVAL_INVALID)));
                }
                // Clears any earlier error icon once the value is valid.
                this.ErrorProvider.SetError(this.MonitoringtextBox, "");
            }
            catch (Exception ex)
            {
                SDManagedInterfaces.SDExceptionHandler handler = new SDManagedInterfaces.SDExceptionHandler(ex);
                // Shows the message carried by the handler's result beside the box as a critical
                // error.
                this.ErrorProvider.SetError(this.MonitoringtextBox, handler.sdResult._message, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                e.Cancel = true;
                bSuccess = false;
            }            
            return bSuccess;
        }

        /// <summary>
        /// Saves the settings if data is modified. Exits the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoButton_Click(object sender, System.EventArgs e)
        {
            // The button carries DialogResult OK from the designer, so the form closes after this
            // handler returns. SaveData saves only what the flags mark as changed.
            if (!this.SaveData())
            {
                // keep the dialog open when saving fails
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// releases the resource
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the error provider created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiskPropertiesForm));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.ApplyBtn = new DevExpress.XtraEditors.SimpleButton();
            this.GoButton = new DevExpress.XtraEditors.SimpleButton();
            this.CancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.LabelMonitorTimeInterval = new DevExpress.XtraEditors.LabelControl();
            this.DisableMonitorSpaceReservationCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.SpaceReservationGrid = new DevExpress.XtraGrid.GridControl();
            this.SpaceReservationGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelSpaceReservation = new DevExpress.XtraEditors.LabelControl();
            this.MonitoringtextBox = new DevExpress.XtraEditors.TextEdit();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.preferredIPAddressesGrid = new DevExpress.XtraGrid.GridControl();
            this.preferredIPAddressesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DisableMonitorSpaceReservationCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonitoringtextBox.Properties)).BeginInit();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preferredIPAddressesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preferredIPAddressesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.panelControl2);
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // panelControl2
            // 
            this.panelControl2.CausesValidation = false;
            this.panelControl2.Controls.Add(this.ApplyBtn);
            this.panelControl2.Controls.Add(this.GoButton);
            this.panelControl2.Controls.Add(this.CancelBtn);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // ApplyBtn
            // 
            this.ApplyBtn.ImageAlignment = DevExpress.Utils.HorzAlignment.Center;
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
            this.CancelBtn.CausesValidation = false;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.xtraTabControl1);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xtraTabControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.LookAndFeel.SkinName = "iMaginary";
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2});
            this.xtraTabControl1.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabControl1_SelectedPageChanging);
            this.xtraTabControl1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl1_SelectedPageChanged);
            this.xtraTabControl1.Click += new System.EventHandler(this.xtraTabControl1_Click);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.panelControl3);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.labelControl2);
            this.panelControl3.Controls.Add(this.LabelMonitorTimeInterval);
            this.panelControl3.Controls.Add(this.DisableMonitorSpaceReservationCheckBox);
            this.panelControl3.Controls.Add(this.SpaceReservationGrid);
            this.panelControl3.Controls.Add(this.labelSpaceReservation);
            this.panelControl3.Controls.Add(this.MonitoringtextBox);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // LabelMonitorTimeInterval
            // 
            this.LabelMonitorTimeInterval.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelMonitorTimeInterval.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.LabelMonitorTimeInterval, "LabelMonitorTimeInterval");
            this.LabelMonitorTimeInterval.Name = "LabelMonitorTimeInterval";
            // 
            // DisableMonitorSpaceReservationCheckBox
            // 
            resources.ApplyResources(this.DisableMonitorSpaceReservationCheckBox, "DisableMonitorSpaceReservationCheckBox");
            this.DisableMonitorSpaceReservationCheckBox.Name = "DisableMonitorSpaceReservationCheckBox";
            this.DisableMonitorSpaceReservationCheckBox.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.DisableMonitorSpaceReservationCheckBox.Properties.Appearance.Options.UseFont = true;
            this.DisableMonitorSpaceReservationCheckBox.Properties.Caption = resources.GetString("DisableMonitorSpaceReservationCheckBox.Properties.Caption");
            this.DisableMonitorSpaceReservationCheckBox.CheckedChanged += new System.EventHandler(this.MonitorSpaceReservationCheckBox_CheckedChanged);
            // 
            // SpaceReservationGrid
            // 
            resources.ApplyResources(this.SpaceReservationGrid, "SpaceReservationGrid");
            // 
            // SpaceReservationGrid.EmbeddedNavigator
            // 
            this.SpaceReservationGrid.EmbeddedNavigator.Name = "";
            this.SpaceReservationGrid.MainView = this.SpaceReservationGridView;
            this.SpaceReservationGrid.Name = "SpaceReservationGrid";
            this.SpaceReservationGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.SpaceReservationGridView});
            // 
            // SpaceReservationGridView
            // 
            this.SpaceReservationGridView.Appearance.EvenRow.BackColor = System.Drawing.Color.Transparent;
            this.SpaceReservationGridView.Appearance.EvenRow.BackColor2 = System.Drawing.Color.Transparent;
            this.SpaceReservationGridView.Appearance.EvenRow.BorderColor = System.Drawing.Color.White;
            this.SpaceReservationGridView.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.SpaceReservationGridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.SpaceReservationGridView.Appearance.EvenRow.Options.UseBorderColor = true;
            this.SpaceReservationGridView.Appearance.EvenRow.Options.UseFont = true;
            this.SpaceReservationGridView.Appearance.EvenRow.Options.UseForeColor = true;
            this.SpaceReservationGridView.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            this.SpaceReservationGridView.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.SpaceReservationGridView.Appearance.OddRow.Options.UseBackColor = true;
            this.SpaceReservationGridView.Appearance.OddRow.Options.UseFont = true;
            this.SpaceReservationGridView.Appearance.OddRow.Options.UseForeColor = true;
            this.SpaceReservationGridView.GridControl = this.SpaceReservationGrid;
            this.SpaceReservationGridView.Name = "SpaceReservationGridView";
            this.SpaceReservationGridView.RowCountChanged += new System.EventHandler(this.SpaceReservationGridView_RowCountChanged);
            // 
            // labelSpaceReservation
            // 
            this.labelSpaceReservation.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSpaceReservation.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelSpaceReservation, "labelSpaceReservation");
            this.labelSpaceReservation.Name = "labelSpaceReservation";
            // 
            // MonitoringtextBox
            // 
            resources.ApplyResources(this.MonitoringtextBox, "MonitoringtextBox");
            this.MonitoringtextBox.Name = "MonitoringtextBox";
            this.MonitoringtextBox.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.MonitoringtextBox.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.MonitoringtextBox.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.MonitoringtextBox.Properties.Mask.EditMask = resources.GetString("MonitoringtextBox.Properties.Mask.EditMask");
            this.MonitoringtextBox.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("MonitoringtextBox.Properties.Mask.MaskType")));
            this.MonitoringtextBox.Properties.MaxLength = 5;
            this.MonitoringtextBox.Validating += new System.ComponentModel.CancelEventHandler(this.MonitoringtextBox_Validating);
            this.MonitoringtextBox.Validated += new System.EventHandler(this.MonitoringtextBox_Validated);
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.labelControl3);
            this.xtraTabPage2.Controls.Add(this.preferredIPAddressesGrid);
            this.xtraTabPage2.Controls.Add(this.labelControl1);
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl3.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // preferredIPAddressesGrid
            // 
            resources.ApplyResources(this.preferredIPAddressesGrid, "preferredIPAddressesGrid");
            // 
            // preferredIPAddressesGrid.EmbeddedNavigator
            // 
            this.preferredIPAddressesGrid.EmbeddedNavigator.Name = "";
            this.preferredIPAddressesGrid.MainView = this.preferredIPAddressesView;
            this.preferredIPAddressesGrid.Name = "preferredIPAddressesGrid";
            this.preferredIPAddressesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.preferredIPAddressesView});
            // 
            // preferredIPAddressesView
            // 
            this.preferredIPAddressesView.Appearance.EvenRow.BackColor = System.Drawing.Color.Transparent;
            this.preferredIPAddressesView.Appearance.EvenRow.BackColor2 = System.Drawing.Color.Transparent;
            this.preferredIPAddressesView.Appearance.EvenRow.BorderColor = System.Drawing.Color.White;
            this.preferredIPAddressesView.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.preferredIPAddressesView.Appearance.EvenRow.Options.UseBackColor = true;
            this.preferredIPAddressesView.Appearance.EvenRow.Options.UseBorderColor = true;
            this.preferredIPAddressesView.Appearance.EvenRow.Options.UseFont = true;
            this.preferredIPAddressesView.Appearance.EvenRow.Options.UseForeColor = true;
            this.preferredIPAddressesView.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            this.preferredIPAddressesView.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.preferredIPAddressesView.Appearance.OddRow.Options.UseBackColor = true;
            this.preferredIPAddressesView.Appearance.OddRow.Options.UseFont = true;
            this.preferredIPAddressesView.Appearance.OddRow.Options.UseForeColor = true;
            this.preferredIPAddressesView.GridControl = this.preferredIPAddressesGrid;
            this.preferredIPAddressesView.Name = "preferredIPAddressesView";
            this.preferredIPAddressesView.OptionsView.ShowGroupPanel = false;
            this.preferredIPAddressesView.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.preferredIPAddressesView_InitNewRow);
            this.preferredIPAddressesView.RowCountChanged += new System.EventHandler(this.preferredIPAddressesView_RowCountChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(595, 396);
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
            this.layoutControlItem1.Size = new System.Drawing.Size(593, 352);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.panelControl2;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 352);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem2.Size = new System.Drawing.Size(593, 42);
            this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // DiskPropertiesForm
            // 
            this.AcceptButton = this.GoButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.SkinName = "iMaginary";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiskPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DisableMonitorSpaceReservationCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SpaceReservationGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonitoringtextBox.Properties)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preferredIPAddressesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preferredIPAddressesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

}
