/*
 * Hosts a storage browser for picking a LUN location: a tree of storage systems, a path editor,
 * and either a LUN name box in the create view or a clone name box in the select view.
 * InitializeControl must run first, because it sets the view type, server and parent page that
 * later calls and both background workers read. AddFiler and RemoveFiler keep the tree and path
 * editor in step. Focus changes in the tree and closing the path editor notify LunPathChangedEvent
 * subscribers. LUN list fetching and path expansion run on BackgroundWorker threads, and their
 * results return to the UI thread through BeginInvoke.
 */
namespace SnapDriveSnapIn
{
    #region USING
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.StyleFormatConditions;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.DXErrorProvider;

    using SDManagedResources;
    using SDManagedInterfaces;
    #endregion

    /// <summary>
    /// User control combining the filer tree view with path, LUN name and clone name editors; which
    /// editors survive depends on the ViewType given to InitializeControl.
    /// </summary>
    public class FilerBrowserCtrl : System.Windows.Forms.UserControl
    {
        #region VARIABLES

        /// <summary>
        /// Signature used to marshal a fetched file list from worker_DoWork back to UpdateUI on the
        /// UI thread.
        /// </summary>
        public delegate void UpdateUIDelegate(List<SDManagedInterfaces.FileInfo> pBuffer);
        /// <summary>
        /// Signature used to hand the last matched tree node from workerExpandPath_DoWork to
        /// ExpandPathUpdateUI on the UI thread.
        /// </summary>
        public delegate void ExpandPathDelegate(TreeListNode CurNode);
        /// <summary>
        /// Selects the behaviour of SelectedLunLocation, validation and error display; the code
        /// branches on SelectLUNView and CreateLUNView.
        /// </summary>
        public ViewType viewType;
        /// <summary>
        /// Server passed to InitializeControl; used for the LUN list lookup in
        /// IsStorageSystemPresent and to create the provisioning client in worker_DoWork.
        /// </summary>
        public SnapDriveServer server;
        /// <summary>
        /// delegate variable to hold references of the functions
        /// that have to be invoked when the selection changes in the
        /// UI
        /// </summary>
        private LunPathChanged ad;
        /// <summary>
        /// Caching this property to make sure
        /// that worker_DoWork, methods callback
        /// have the reference to the page object required.
        /// </summary>
        public WizardPageBase objParentPage;
        /// <summary>
        /// worker thread for fetching the lun storage info
        /// </summary>
        protected BackgroundWorker worker;
        /// <summary>
        /// flag used for determining whether path should
        /// be updated only when the text path changes
        /// </summary>
        bool bLunPathTextChanged = false;

        /// <summary>
        /// Worker that walks the tree toward a requested path; a new one is created on every
        /// ExpandPath call.
        /// </summary>
        protected BackgroundWorker workerExpandPath;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox filername;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ImageList imageList3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        public FilerBrowserTreeView filerBrowserTreeView1;
        public LunPathBrowseEditor LunPathTextBox;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn Type;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.TextEdit CloneNameTextBox;
        private DevExpress.XtraLayout.LayoutControlItem CloneNameControlItem;
        private DevExpress.XtraLayout.LayoutControlItem LunNameLayOutControlItem;
        private DevExpress.XtraEditors.MRUEdit LunNameTextBox;

        /// <summary>
        /// Starts unsignalled; workerExpandPath_DoWork resets it before each node expansion and
        /// then waits on it, so whoever signals it lets the walk go on to the next path segment.
        /// </summary>
        public AutoResetEvent autoEvent = new AutoResetEvent(false);

        /// <summary>
        /// Prefix that every volume path starts with; a path equal to it alone means no volume was
        /// chosen.
        /// </summary>
        public static string VOLDELIMITER = "/vol/";
        public static string VOL0 = "vol0";
        #endregion

        #region EVENTS

        /// <summary>
        /// event declaration
        /// </summary>
        public event LunPathChanged LunPathChangedEvent
        {
            // Synchronized locks the instance during add and remove, so handlers subscribed from
            // different threads are combined one at a time into the delegate chain.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ad += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ad -= value;
            }
        }


        #endregion

        #region CONSTRUCTION / DESTRUCTION

        /// <summary>
        /// default constructor.
        /// is initializes the designer controls, hooks up the events required
        /// and sets the member data to emty initially.
        /// </summary>
		public FilerBrowserCtrl()
		{
			InitializeComponent();
            // The path editor closing and the tree focus change both lead to LunPathChangedEvent
            // notifications; a text change only marks the path as dirty.
            this.LunPathTextBox.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(LunPathTextBox_Closed);
            this.filerBrowserTreeView1.AfterFocusNode += new NodeEventHandler(filerBrowserTreeView1_AfterFocusNode);
            this.LunPathTextBox.TextChanged += new System.EventHandler(this.LunPathTextBox_TextChanged);

            // Both assignments go through the property setters to their backing fields.
            SelectedLunLocation = string.Empty;
            FilerName = string.Empty;
            // Keeps users from rearranging the layout items at run time.
            this.layoutControl1.AllowCustomizationMenu = false;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the image lists and the error provider that the designer creates.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region EVENTHANDLERS
        /// <summary>
        /// Marks the path as edited so the next entry into the LUN name box refetches the LUN list.
        /// </summary>
        private void LunPathTextBox_TextChanged(object sender, EventArgs e)
        {
            this.bLunPathTextChanged = true;
        }
        /// <summary>
        /// Closing the path editor always reports the current filer and location as selectable
        /// (true), whatever node type is involved.
        /// </summary>
        private void LunPathTextBox_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            if (ad != null)
            {
                ad(this.FilerName, this.SelectedLunLocation, true);
            }
        }
        /// <summary>
        /// handles the after focus node event for the filer browser treeview
        /// and updates the other controls based on the node selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void filerBrowserTreeView1_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // Only the select view sends notifications here: true when a LUN node gets focus,
            // false for any other node, so subscribers can enable or disable moving on.
            NodeType nodetype = this.filerBrowserTreeView1.TreeTypeSelected;

            if (viewType == ViewType.SelectLUNView)
            {
                if (nodetype == NodeType.e_LunNode)
                {
                    if (ad != null)
                    {
                        ad(this.FilerName, this.SelectedLunLocation, true);
                    }
                }
                else
                {
                    if (ad != null)
                    {
                        ad(this.FilerName, this.SelectedLunLocation, false);
                    }
                }
            }
        }
        #endregion
        #endregion
        #region PROPERTIES
        /// <summary>
        /// read only property. returns the server object associated
        /// with the current control
        /// </summary>
        public SnapDriveServer Server
        {
            get
            {
                return this.server;
            }
        }

        private string szselectedLunLocation = string.Empty;
        /// <summary>
        /// property to hold the selected lun path.
        /// called from control client and when populating the lun path textbox
        /// if and when a node is selected.
        /// </summary>
        public string SelectedLunLocation
        {
            get
            {
                // Views other than select and create fall through with an empty path.
                string szPath = "";
                // In the select view the getter returns whatever was last stored through the
                // setter, SetVolumePath or the reset methods.
                if (viewType == ViewType.SelectLUNView)
                {
                    szPath = szselectedLunLocation;
                }
                else if (viewType == ViewType.CreateLUNView)
                {
                    //lun create view
                    string sfilerlunpath = "";
                    // The create view ignores the stored field and builds the full path from the
                    // path editor plus the LUN name box.
                    sfilerlunpath = this.LunPathTextBox.LunPathSelected;
                    if (sfilerlunpath != null && sfilerlunpath != string.Empty)
                    {
                        int index = sfilerlunpath.LastIndexOf("/");
                        if (index != -1)
                        {
                            // A path that already ends in a slash gets no extra one: "/vol/vol1/"
                            // with name "lun0" gives "/vol/vol1/lun0", and "/vol/vol1/qt1" with
                            // "lun0" gives "/vol/vol1/qt1/lun0". A path with no slash at all
                            // leaves the result empty.
                            if ((index + 1) == sfilerlunpath.Length)
                            {
                                szPath = sfilerlunpath + this.LunNameTextBox.Text;
                            }
                            else
                            {
                                szPath = sfilerlunpath + "/" + this.LunNameTextBox.Text;
                            }
                        }
                    }
                    else
                    {
                        szPath = string.Empty;
                    }
                }
                Trace.WriteLine("final location = " + szPath);

                return szPath;
            }
            set
            {
                this.szselectedLunLocation = value;
            }
        }
        /// <summary>
        /// holds a string containing the filer name corresponding to the current file spec selected
        /// </summary>
        private string szSelectedFiler = string.Empty;
        public string FilerName
        {
            get
            {
                return this.szSelectedFiler;
            }
            set
            {
                this.szSelectedFiler = value;
            }
        }
        /// <summary>
        /// holds the clone name set in the textbox
        /// </summary>
        private string szCloneName = string.Empty;
        public string CloneName
        {
            get
            {
                // Recomputed from the text box on every read; text made only of spaces yields an
                // empty string.
                szCloneName = this.CloneNameTextBox.Text.Trim().Length == 0 ? "" : CloneNameTextBox.Text.Trim();
                return szCloneName;
            }
            set
            {
                this.szCloneName = value;
            }
        }
        #endregion
        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Case-insensitive search for a storage system name, first among the filer names of the
        /// server's LUN list and then among the entries of the shared StorageSystemManager
        /// instance. Returns true on the first match and false when neither source has the name or
        /// both are null.
        /// </summary>
        public bool IsStorageSystemPresent(string sFilerName)
        {
            bool bpresent = false;

            List<SDManagedInterfaces.VDInfo> pVdInfoBuf = this.server.Lunlist;
            if (pVdInfoBuf != null)
            {
                foreach (SDManagedInterfaces.VDInfo curvd in pVdInfoBuf)
                {
                    if (string.Compare(curvd.szFilerName, sFilerName, true) == 0)
                    {
                        bpresent = true;
                        break;
                    }
                }
            }

            if (bpresent == true)
            {
                return true;
            }

            StorageSystemManager ssm = StorageSystemManager.GetUniqueInstance();
            if (ssm != null)
            {
                if (ssm.storageSystemList != null)
                {
                    foreach (DictionaryEntry selement in ssm.storageSystemList)
                    {
                        // Each dictionary value is cast to StorageSystem, so the list must hold
                        // only that type.
                        StorageSystem sstorage = (StorageSystem)selement.Value;
                        if (string.Compare(sstorage.StorageSystemName, sFilerName, true) == 0)
                        {
                            bpresent = true;
                            break;
                        }
                    }
                }
            }

            return bpresent;
        }
        public void EnableCloneText(bool val)
        {
            this.CloneNameTextBox.Enabled = val;
        }
        public void EnableLunPath(bool val)
        {
            this.LunPathTextBox.Enabled = val;
        }
        public void EnableTreeView(bool val)
        {
            this.filerBrowserTreeView1.Enabled = val;
        }
        /// <summary>
        /// populates the LunNameTextBox combobox
        /// with the luns on the selected path in LunPathTextBox.
        /// </summary>
        /// <param name="sbase"></param>
        private void UpdateLunList(string sbase)
        {
            // LUN lists matter only when creating a LUN; there is no LUN name box in the select
            // view.
            if (viewType != ViewType.CreateLUNView)
                return;

            // Nothing to fetch until a filer has been chosen through SetFilerName.
            if ((FilerName != null) && (FilerName == String.Empty))
                return;

            // A non-null worker means a fetch is still running; UpdateUI sets it back to null, so
            // only one fetch runs at a time.
            if (worker != null)
                return;
            this.LunNameTextBox.Properties.Items.Clear();

            // Disabled here and re-enabled in UpdateUI's finally block, so the page stays locked
            // until the list arrives.
            objParentPage.DisableControls();

            GaldaLor.SnapManager.LogUtility.WriteLog("Creating worker thread for fetching lun list");
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            // The selected path is the worker argument; worker_DoWork reads it from e.Argument.
            worker.RunWorkerAsync(sbase);
        }


        /// <summary>
        /// Runs on the worker thread. It splits the selected path into a volume name and a
        /// slash-terminated directory, asks the provisioning service for that directory's file
        /// list, and posts the result to UpdateUI unless the parent page was cancelled.
        /// </summary>
        public void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<SDManagedInterfaces.FileInfo> pFileInfoBuffer = null;

            try
            {
                string spath = (string)e.Argument;
                // For "/vol/vol1/qt1" the volume is "vol1".
                string svolumeName = GetRootVolumeName(spath);
                string qname = spath;
                if (qname != null && qname != String.Empty)
                {
                    int index = qname.LastIndexOf("/");
                    if (index != -1)
                    {
                        // Makes sure the directory ends in a slash: "/vol/vol1/qt1" becomes
                        // "/vol/vol1/qt1/"; a string with no slash is passed unchanged.
                        if ((index + 1) != qname.Length)
                            qname = qname + "/";
                    }
                }

                //get the marshal hndle
                SDManagedInterfaces.ILUNProvisioningService filer = SDManagedInterfaces.LUNProvisioningClientFactory.CreateInstance(this.server).channel;

                // pFileInfoBuffer stays null if this call throws, and UpdateUI treats a null
                // buffer as nothing to add.
                filer.GetFileList(this.FilerName, svolumeName, qname, out pFileInfoBuffer);
            }
            catch (Exception ex)
            {
                SDManagedInterfaces.SDExceptionHandler error = new SDManagedInterfaces.SDExceptionHandler(ex);
                string szMsg = "SnapDrive could not retrieve the storage system data because of the following error\n";
                szMsg += error.sdResult._message;
                GaldaLor.SnapManager.LogUtility.WriteLog("FilerBrowserCtrl:worker_DoWork failed with error:" + szMsg);
                this.LunNameTextBox.Properties.Items.Clear();

               
                XtraMessageBoxEx.Show(szMsg, SDManagedResources.SDResourceAccessor.GetString
						("IDS_SNAPDRIVESNAPIN_FILERBRO_STORAGE_287"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The finally block posts even after a failure, so UpdateUI still runs its cleanup
                // and re-enables the page.
                if (objParentPage.Cancelled == false)
                {
                    object[] arguments = new object[] { pFileInfoBuffer };
                    // BeginInvoke queues UpdateUI on the control's UI thread without waiting for
                    // it.
                    BeginInvoke(new UpdateUIDelegate(UpdateUI), arguments);
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread. It adds every entry whose type is LUN to the name box's
        /// drop-down, skipping "." and "..". Its finally block re-enables the page and clears
        /// worker so the next fetch can start.
        /// </summary>
        private void UpdateUI(List<SDManagedInterfaces.FileInfo> pFileInfoBuffer)
        {
            try
            {
                if (pFileInfoBuffer == null)
                {
                    return;
                }

                foreach (SDManagedInterfaces.FileInfo fileinfo in pFileInfoBuffer)
                {
                    if (fileinfo.name != "." && fileinfo.name != ".." &&
                        SDManagedInterfaces.M_FileType.e_LUN == fileinfo.filetype)
                    {
                        this.LunNameTextBox.Properties.Items.Add(fileinfo.name);
                    }

                }
                if (pFileInfoBuffer != null)
                {

                    // The buffer is emptied once its names have been copied into the drop-down.
                    pFileInfoBuffer.Clear();
                }

            }
            catch (Exception ex)
            {
                SDManagedInterfaces.SDExceptionHandler error = new SDManagedInterfaces.SDExceptionHandler(ex);
                GaldaLor.SnapManager.LogUtility.WriteLog("UpdateUI failed with error Message:" + error.sdResult._message);
                this.LunNameTextBox.Properties.Items.Clear();
            }
            finally
            {
                objParentPage.EnableControls();
                this.LunNameTextBox.Focus();
                this.LunNameTextBox.Focus();
                // Clearing this is what allows UpdateLunList to start another fetch.
                worker = null;
            }
        }
        /// <summary>
        /// initializes the control
        /// </summary>
        /// <param name="svr"></param>
        /// <param name="type"></param>
        /// <param name="page"></param>
        public void InitializeControl(SDManagedInterfaces.SnapDriveServer svr, ViewType type, object page)
        {
            // Resets the selection state so a reused control starts with no filer and no location.
            SelectedLunLocation = string.Empty;
            FilerName = string.Empty;

            viewType = type;
            this.server = svr;

            // The tree view gets a reference back to this control before any filers are added.
            filerBrowserTreeView1.InitializeTreeView(this);

            // objParentPage is only set when page is a WizardPageBase; the workers, UpdateUI and
            // ExpandPath all call into it.
            if (page is WizardPageBase)
            {
                objParentPage = (WizardPageBase)page;
            }
            // The editor this view does not use is hidden, detached and disposed. Afterwards
            // LunNameTextBox no longer exists in the select view, which is why the LUN name error
            // methods and RemoveFiler act on it only in the create view.
            if (type == ViewType.SelectLUNView)
            {
                // simply hide the lun name text box
                LunNameTextBox.Visible = false;
                LunNameLayOutControlItem.Dispose();
                LunNameTextBox.Parent = null;
                LunNameTextBox.Dispose();
            }
            if (type == ViewType.CreateLUNView)
            {
                CloneNameTextBox.Visible = false;
                CloneNameControlItem.Dispose();
                CloneNameTextBox.Parent = null;
                CloneNameTextBox.Dispose();
            }

            // The path editor is initialized last, after the unused editor has been removed.
            this.LunPathTextBox.InitializeControl(this);

        }
        /// <summary>
        /// adds a filer to both the treeview and lun path combobox.
        /// </summary>
        /// <param name="sFilerName"></param>
        public void AddFiler(string sFilerName, List<SDManagedInterfaces.VolumeInfo> pBuffer)
        {
            // Duplicates are found by comparing the top-level nodes' "Name" column text with an
            // exact, case-sensitive match.
            DevExpress.XtraTreeList.Columns.TreeListColumn colhierName = this.filerBrowserTreeView1.Columns["Name"];
            // searrch for a duplciate node
            bool bduplicate = false;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode filerNode in this.filerBrowserTreeView1.Nodes)
            {
                if (sFilerName == filerNode.GetDisplayText(colhierName))
                {
                    bduplicate = true;
                }
            }
            // A new filer is added to both the path editor and the tree together, which keeps
            // their filer lists in step.
            if (!bduplicate)
            {
                this.LunPathTextBox.AddFilerNode(sFilerName, pBuffer);
                this.filerBrowserTreeView1.AddFilerNode(sFilerName, pBuffer);
            }
        }
        /// <summary>
        /// clears errors if any corresponding to lunpath
        /// </summary>
        public void ClearLunPathError()
        {
            this.LunPathTextBox.ClearError();
        }

        /// <summary>
        /// sets errors for lunpath if any
        /// </summary>
        /// <param name="szErrorText"></param>
        public void SetLunPathError(string szErrorText)
        {
            this.LunPathTextBox.SetError(szErrorText);
        }
        public void SetLunNameError(string szErrorText)
        {
            if (viewType == ViewType.CreateLUNView)
            {
                // Marks the LUN name box with a critical error icon and tooltip.
                this.ErrorProvider.SetError(this.LunNameTextBox, szErrorText, ErrorType.Critical);
                //Workaround: The LunNameTextBox is enabled initially.Changing the LunName will
                //set the LunNameTextBox dirty. Sometimes the focus moves to the LunNameTextBox
                //when Next buton in Create lun wizard is clicked.
                this.LunNameTextBox.Focus();
            }
        }
        public void ClearLunNameError()
        {
            if (viewType == ViewType.CreateLUNView)
            {
                // An empty message removes the error from the box.
                this.ErrorProvider.SetError(this.LunNameTextBox, "");
                this.LunNameTextBox.Refresh(); //display of error hangs without refesh. 
            }
        }

        /// <summary>
        /// sets the filer name
        /// </summary>
        /// <param name="filername"></param>
        public void SetFilerName(string filername)
        {
            // The name is trimmed before it is stored, and any errors left from the previous filer
            // are cleared.
            this.FilerName = filername.Trim();
            this.ClearLunPathError();
            this.ClearLunNameError();
            Trace.WriteLine("SetFilerName called and filer = " + filername);
        }
        /// <summary>
        /// removes a filer node from the lun path and treeview on removing a storage system.
        /// </summary>
        public void RemoveFiler()
        {
            // Both views drop their filer node, and then the text, errors, LUN names and selection
            // are reset to the empty state.
            this.filerBrowserTreeView1.RemoveFilerNode();
            this.LunPathTextBox.RemoveFilerNode();

            this.LunPathTextBox.Text = string.Empty;
            this.ClearLunPathError();
            if (viewType == ViewType.CreateLUNView)
            {
                this.ClearLunNameError();
                // The drop-down holds names fetched for the removed filer.
                this.LunNameTextBox.Properties.Items.Clear();
            }
            FilerName = string.Empty;
            SelectedLunLocation = string.Empty;
        }
        public void SetVolumePath(string volpath, bool bLunPathTextBox)
        {
            // Stores the trimmed path as the selected location; when bLunPathTextBox is true the
            // path editor is also set to it.
            SelectedLunLocation = volpath.Trim();
            if (bLunPathTextBox)
            {
                LunPathTextBox.LunPathSelected = volpath.Trim();
            }
            ClearLunPathError();
            ClearLunNameError();
            Trace.WriteLine("SetFilerNameAndVolumePath called and volpath = " + volpath);
        }

        /// <summary>
        /// validates if the lun name and location supplied as valid or not
        /// throws exceptions and sets them accordingly
        /// </summary>
        /// 
        public void ValidateLunPath()
        {
            // Each failed check focuses the offending editor and throws a LunPathException. The
            // catch marks the matching editor with the message and rethrows, so the caller both
            // sees the error on screen and can stop its own flow.
            try
            {
                string slunpath = "";

                slunpath = this.LunPathTextBox.Text.Trim();

                if (slunpath == string.Empty)
                {
                    //sets the lun path error 
                    LunPathTextBox.Focus();

                    //set the exception thrown and handled
                    throw new LunPathException(
                        SDResourceAccessor.GetString(
                        SDManagedResources.MessageConstants.IDS_LUN_PATH_NOT_VALID),
                        LunPathExceptionType.LunPathException);
                }


                // In the create view this value includes the LUN name, so the checks below see the
                // full LUN path.
                string spath = SelectedLunLocation.Trim();
                Trace.WriteLine("path selected = " + spath);
                /// should not be blank
                if (spath.Length == 0)
                {
                    //sets the lun path error 
                    LunPathTextBox.Focus();
                    //set the exception thrown and handled
                    throw new LunPathException(
                        SDResourceAccessor.GetString(
                        SDManagedResources.MessageConstants.IDS_LUN_PATH_NOT_VALID),
                        LunPathExceptionType.LunPathException);
                }
                if (viewType == ViewType.CreateLUNView)
                {
                    // Compared case-insensitively: "/VOL/" also counts as a bare prefix with no
                    // volume.
                    if (string.Compare(spath, FilerBrowserCtrl.VOLDELIMITER, true) == 0)
                    {
                        //sets the lun path error 
                        LunPathTextBox.Focus();
                        //set the exception thrown and handled
                        throw new LunPathException(
                            SDResourceAccessor.GetString(
                            SDManagedResources.MessageConstants.IDS_LUN_CREATE_SELECT_VOLUME_QTREE_LOCATION),
                            LunPathExceptionType.LunPathException);
                    }
                }
                else if (viewType == ViewType.SelectLUNView)
                {
                    if (string.Compare(spath, FilerBrowserCtrl.VOLDELIMITER, true) == 0)
                    {
                        //sets the lun path error 
                        LunPathTextBox.Focus();
                        //set the exception thrown and handled
                        throw new LunPathException(
                            SDResourceAccessor.GetString(
                            SDManagedResources.MessageConstants.IDS_LUN_CONNECT_SELECT_VOLUME_QTREE_LOCATION),
                            LunPathExceptionType.LunPathException);
                    }
                }

                // Counts slashes: "/vol/vol1/lun0" has three and passes, while "/vol/vol1" has two
                // and is rejected.
                int slashcount = 0;
                char slash = '/';
                for (int n = 0; n < spath.Length; n++)
                {
                    if (spath[n] == slash)
                    {
                        slashcount++;
                    }
                }
                //should be of the format "/vol/volx/qt/lx" at least
                if (slashcount < 3)
                {
                    //sets the lun path error 
                    LunPathTextBox.Focus();
                    //set the exception thrown and handled
                    throw new LunPathException(
                        SDResourceAccessor.GetString(
                        SDManagedResources.MessageConstants.IDS_LUN_PATH_NOT_VALID),
                        LunPathExceptionType.LunPathException);
                }

                if (viewType == ViewType.CreateLUNView)
                {
                    // With the name box empty, the create view's location is the bare directory,
                    // such as "/vol/vol1/", which has three slashes and passes the count, so this
                    // check is the one that catches the missing name.
                    string slunname = "";
                    slunname = this.LunNameTextBox.Text.Trim();
                    if (slunname == string.Empty)
                    {
                        this.LunNameTextBox.Focus();
                        throw new LunPathException(
                            SDManagedResources.SDResourceAccessor.GetString(
                            SDManagedResources.MessageConstants.IDS_LUN_NAME_NOT_VALID),
                            LunPathExceptionType.LunNameException);
                    }
                }
            }
            catch (LunPathException ex)
            {
                // The exception type decides which editor gets the error mark.
                if (ex._exceptionType == LunPathExceptionType.LunNameException)
                {
                    SetLunNameError(ex.Message);
                }
                else if (ex._exceptionType == LunPathExceptionType.LunPathException)
                {
                    SetLunPathError(ex.Message);
                }
                throw ex;
            }
            //rethrow if something is thrown from the wild!!
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region LAYOUT CONTROL EVENT HANDLING
        /// <summary>
        /// Refetches the LUN list only when the path text changed since the last fetch; the flag is
        /// cleared whether or not a fetch started.
        /// </summary>
        private void LunNameTextBox_Enter(object sender, System.EventArgs e)
        {
            //populate the updated list
            if (bLunPathTextChanged == true)
                UpdateLunList(LunPathTextBox.LunPathSelected);
            //reset the dirty flag
            bLunPathTextChanged = false;
        }

        #endregion
        #region HELPER FUNCTIONS
        /// <summary>
        /// Drops the first five characters, the length of "/vol/", when the path contains that
        /// prefix, then keeps everything up to the next slash. For "/vol/vol1/qt1" that gives
        /// "vol1"; for "vol1" it returns "vol1" unchanged.
        /// </summary>
        public string GetRootVolumeName(string spath)
        {
            string volume;
            string s = spath;
            if (spath.Contains("/vol/"))
            {
                s = spath.Remove(0, 5);
            }
            int index = s.IndexOf("/", 0);
            if (index != -1)
            {
                volume = s.Substring(0, index);
            }
            else
            {
                volume = s;
            }
            Trace.WriteLine("svolume name = " + volume);
            return volume;
        }
       
        #endregion
        #region Expand Path
        /// <summary>
        /// Starts a background walk that opens the tree along a filer and path. It returns true as
        /// soon as the worker is started, not when the walk ends, and marks the parent page as busy
        /// expanding.
        /// </summary>
        public bool ExpandPath(string filer, string path)
        {
            Dictionary<string, object> ExpandPathArgs = new Dictionary<string, object>();
            ExpandPathArgs.Add("Filer", filer);
            ExpandPathArgs.Add("Path", path);
            LogUtility.WriteLog("Creating Expand thread");
            workerExpandPath = new BackgroundWorker();
            workerExpandPath.DoWork += new DoWorkEventHandler(workerExpandPath_DoWork);
            workerExpandPath.RunWorkerAsync(ExpandPathArgs);
            // objParentPage must be set by InitializeControl before this call.
            objParentPage.ExpandRunning = true;
            return true;
        }

        /// <summary>
        /// Runs on the worker thread and touches tree nodes through Invoke. It finds the filer's
        /// top node, then follows the path one segment at a time, expanding each matched node and
        /// waiting before it looks at that node's children. The node reached last is handed to
        /// ExpandPathUpdateUI.
        /// </summary>
        public void workerExpandPath_DoWork(object sender, DoWorkEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode curNode = null;
            try
            {
                Dictionary<string, object> ExpandPathArgs = (Dictionary<string, object>)e.Argument;
                String filer = Convert.ToString(ExpandPathArgs["Filer"]);
                String path = Convert.ToString(ExpandPathArgs["Path"]);
                LogUtility.WriteLog("Inside workerExpandPath_DoWork");

                // Starts an unbound load on the UI thread; the matching EndUnboundLoad is in
                // ExpandPathUpdateUI.
                Invoke((MethodInvoker)delegate { filerBrowserTreeView1.BeginUnboundLoad(); });

                DevExpress.XtraTreeList.Columns.TreeListColumn colhierName = filerBrowserTreeView1.Columns["Name"];
                bool bDup = false;
                DevExpress.XtraTreeList.Nodes.TreeListNode topNode = null;
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode filerNode in this.filerBrowserTreeView1.Nodes)
                {
                    if (filer == filerNode.GetDisplayText(colhierName))
                    {
                        topNode = filerNode;
                        bDup = true;
                        break;
                    }
                }

                // For an unknown filer curNode stays null, and the finally block still posts the
                // UI update, which focuses nothing.
                if (!bDup)
                {
                    return;
                }
                curNode = topNode;
                // Invoke blocks the worker until the UI thread has expanded the node.
                Invoke((MethodInvoker)delegate { curNode.Expanded = true; });

                path = path.Trim();
                //Remove "/vol/" from the start
                if (path.Substring(0, FilerBrowserCtrl.VOLDELIMITER.Length) == FilerBrowserCtrl.VOLDELIMITER)
                {
                    path = path.Substring(FilerBrowserCtrl.VOLDELIMITER.Length);
                }
                LogUtility.WriteLog("Path :" + path);
                // For "/vol/vol1/qt1/lun0" the loop sees "vol1", "qt1" and "lun0" in turn; an
                // empty segment, such as the one made by a double slash, ends the walk.
                while (path.Length > 0)
                {
                    int pos = path.IndexOf("/", 0);

                    string partPath;
                    if (pos != -1)
                    {
                        partPath = path.Substring(0, pos);
                        path = path.Substring(pos + 1);
                    }
                    else
                    {
                        partPath = path;
                        path = "";
                    }
                    if (partPath.Length <= 0)
                        break;
                    bool bDupChild = false;
                    LogUtility.WriteLog("partPath is:" + partPath);
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in curNode.Nodes)
                    {
                        // Cancelling the page stops the child search, and the segment then counts
                        // as not found.
                        if (objParentPage.Cancelled == true)
                        {
                            break;
                        }
                        if (partPath == node.GetDisplayText(colhierName))
                        {
                            curNode = node;
                            autoEvent.Reset();
                            // A node is expanded only when more segments follow and it has
                            // children; the last segment is matched but left collapsed.
                            if ((path.Length > 0) && (curNode.HasChildren))
                            {
                                Invoke((MethodInvoker)delegate { curNode.Expanded = true; });
                                // The wait ends when autoEvent is signalled through its public
                                // field or after 600000 ms (ten minutes), whichever comes first.
                                autoEvent.WaitOne(600000, false);
                            }
                            bDupChild = true;
                            break;
                        }
                    }
                    // A segment with no matching child ends the walk, leaving curNode on the
                    // deepest node matched so far.
                    if (!bDupChild)
                    {
                        return;
                    }
                }
               
            }
            catch (Exception ex)
            {
                LogUtility.WriteLog(ex.Message);
                LogUtility.WriteLog(ex.StackTrace);
            }
            finally
            {
                // On cancellation nothing is posted and ExpandRunning is left as it was.
                if (objParentPage.Cancelled == false)
                {
                    objParentPage.ExpandRunning = false;
                    object[] arguments = new object[] { curNode };
                    BeginInvoke(new ExpandPathDelegate(ExpandPathUpdateUI), arguments);
                }
                LogUtility.WriteLog("workerExpandPath_DoWork completed");
            }
        }

        /// <summary>
        /// Runs on the UI thread. It focuses the node the walk reached, if any, closes the unbound
        /// load opened by the worker, and always re-enables the parent page.
        /// </summary>
        private void ExpandPathUpdateUI(DevExpress.XtraTreeList.Nodes.TreeListNode CurNode)
        {
            try
            {
                LogUtility.WriteLog("Inside ExpandPathUpdateUI");
                if (CurNode != null)
                {
                    // Setting the focused node raises AfterFocusNode, so in the select view
                    // subscribers are notified about the node that was reached.
                    filerBrowserTreeView1.FocusedNode = CurNode;
                }
                filerBrowserTreeView1.EndUnboundLoad();
            }
            catch (Exception ex)
            {
                LogUtility.WriteLog(ex.Message);
                LogUtility.WriteLog(ex.StackTrace);
            }
            finally
            {
                objParentPage.EnableControls();
                LogUtility.WriteLog("ExpandPathUpdateUI completed");
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Designer layout: a 507-wide group stacks the tree (height 327) above the path editor at
        /// 327, the LUN name box at 357 and the clone name box at 387, each 30 high. The LUN name
        /// box's Enter handler is wired here and the other handlers in the constructor. The error
        /// provider is bound to this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilerBrowserCtrl));
            this.filername = new System.Windows.Forms.TextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.filerBrowserTreeView1 = new FilerBrowserTreeView();
            this.Type = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.LunNameLayOutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.LunNameTextBox = new DevExpress.XtraEditors.MRUEdit();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.LunPathTextBox = new LunPathBrowseEditor();
            this.CloneNameTextBox = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.CloneNameControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filerBrowserTreeView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LunNameLayOutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LunNameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LunPathTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloneNameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloneNameControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // filername
            // 
            resources.ApplyResources(this.filername, "filername");
            this.filername.Name = "filername";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "iconVendor.ico");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList2.Images.SetKeyName(0, "iconVendor.ico");
            this.imageList2.Images.SetKeyName(1, "");
            this.imageList2.Images.SetKeyName(2, "");
            this.imageList2.Images.SetKeyName(3, "");
            // 
            // imageList3
            // 
            this.imageList3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList3.ImageStream")));
            this.imageList3.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList3.Images.SetKeyName(0, "iconVendor.ico");
            this.imageList3.Images.SetKeyName(1, "");
            this.imageList3.Images.SetKeyName(2, "");
            this.imageList3.Images.SetKeyName(3, "");
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.LunNameLayOutControlItem,
            this.layoutControlItem2,
            this.CloneNameControlItem});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(507, 417);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.filerBrowserTreeView1;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(507, 327);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // filerBrowserTreeView1
            // 
            this.filerBrowserTreeView1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.filerBrowserTreeView1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.Type});
            this.filerBrowserTreeView1.FilerBrowser = null;
            resources.ApplyResources(this.filerBrowserTreeView1, "filerBrowserTreeView1");
            this.filerBrowserTreeView1.Name = "filerBrowserTreeView1";
            this.filerBrowserTreeView1.OptionsBehavior.Editable = false;
            this.filerBrowserTreeView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            // 
            // Type
            // 
            resources.ApplyResources(this.Type, "Type");
            this.Type.FieldName = "Type";
            this.Type.Name = "Type";
            // 
            // LunNameLayOutControlItem
            // 
            this.LunNameLayOutControlItem.AppearanceItemCaption.Font = ((System.Drawing.Font)(resources.GetObject("LunNameLayOutControlItem.AppearanceItemCaption.Font")));
            this.LunNameLayOutControlItem.AppearanceItemCaption.Options.UseFont = true;
            this.LunNameLayOutControlItem.Control = this.LunNameTextBox;
            resources.ApplyResources(this.LunNameLayOutControlItem, "LunNameLayOutControlItem");
            this.LunNameLayOutControlItem.Location = new System.Drawing.Point(0, 357);
            this.LunNameLayOutControlItem.MaxSize = new System.Drawing.Size(0, 30);
            this.LunNameLayOutControlItem.MinSize = new System.Drawing.Size(162, 30);
            this.LunNameLayOutControlItem.Name = "LunNameLayOutControlItem";
            this.LunNameLayOutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.LunNameLayOutControlItem.Size = new System.Drawing.Size(507, 30);
            this.LunNameLayOutControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.LunNameLayOutControlItem.TextSize = new System.Drawing.Size(91, 14);
            // 
            // LunNameTextBox
            // 
            resources.ApplyResources(this.LunNameTextBox, "LunNameTextBox");
            this.LunNameTextBox.Name = "LunNameTextBox";
            this.LunNameTextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("LunNameTextBox.Properties.Buttons"))))});
            this.LunNameTextBox.StyleController = this.layoutControl1;
            this.LunNameTextBox.Enter += new System.EventHandler(this.LunNameTextBox_Enter);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.LunNameTextBox);
            this.layoutControl1.Controls.Add(this.LunPathTextBox);
            this.layoutControl1.Controls.Add(this.filerBrowserTreeView1);
            this.layoutControl1.Controls.Add(this.CloneNameTextBox);
            this.layoutControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(604, 204, 250, 350);
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // LunPathTextBox
            // 
            resources.ApplyResources(this.LunPathTextBox, "LunPathTextBox");
            this.LunPathTextBox.LunPathSelected = "";
            this.LunPathTextBox.Name = "LunPathTextBox";
            this.LunPathTextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("LunPathTextBox.Properties.Buttons"))))});
            this.LunPathTextBox.Properties.Sorted = true;
            this.LunPathTextBox.StyleController = this.layoutControl1;
            this.LunPathTextBox.Tag = "";
            // 
            // CloneNameTextBox
            // 
            resources.ApplyResources(this.CloneNameTextBox, "CloneNameTextBox");
            this.CloneNameTextBox.Name = "CloneNameTextBox";
            this.CloneNameTextBox.StyleController = this.layoutControl1;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.AppearanceItemCaption.Font = ((System.Drawing.Font)(resources.GetObject("layoutControlItem2.AppearanceItemCaption.Font")));
            this.layoutControlItem2.AppearanceItemCaption.Options.UseFont = true;
            this.layoutControlItem2.Control = this.LunPathTextBox;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 327);
            this.layoutControlItem2.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem2.MinSize = new System.Drawing.Size(75, 30);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem2.Size = new System.Drawing.Size(507, 30);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(91, 14);
            // 
            // CloneNameControlItem
            // 
            this.CloneNameControlItem.AppearanceItemCaption.Font = ((System.Drawing.Font)(resources.GetObject("CloneNameControlItem.AppearanceItemCaption.Font")));
            this.CloneNameControlItem.AppearanceItemCaption.Options.UseFont = true;
            this.CloneNameControlItem.Control = this.CloneNameTextBox;
            resources.ApplyResources(this.CloneNameControlItem, "CloneNameControlItem");
            this.CloneNameControlItem.Location = new System.Drawing.Point(0, 387);
            this.CloneNameControlItem.MaxSize = new System.Drawing.Size(0, 30);
            this.CloneNameControlItem.MinSize = new System.Drawing.Size(156, 30);
            this.CloneNameControlItem.Name = "CloneNameControlItem";
            this.CloneNameControlItem.OptionsToolTip.ToolTip = resources.GetString("resource.ToolTip");
            this.CloneNameControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.CloneNameControlItem.Size = new System.Drawing.Size(507, 30);
            this.CloneNameControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.CloneNameControlItem.TextSize = new System.Drawing.Size(91, 14);
            this.CloneNameControlItem.TextToControlDistance = 4;
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // FilerBrowserCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "FilerBrowserCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filerBrowserTreeView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LunNameLayOutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LunNameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LunPathTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloneNameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloneNameControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
