using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using SDManagedInterfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using SDManagedResources;
using DevExpress.XtraTreeList.Nodes;
using System.Diagnostics;

namespace SnapDriveSnapIn
{
    public partial class SnapDriveDiskRootCtrl : UserControl, Microsoft.ManagementConsole.IFormViewControl
    {
        public bool bLayoutModified;
        // The TreeView's parent view object.
        private SnapDriveDiskRootView parentview;
        //node lookat scope
        private SnapDriveGenericNode scopeNode;
        //node progess bar
        RepositoryItemProgressBar repositoryItemProgressBar1 = null;
        RepositoryItemProgressBar repositoryItemProgressBar2 = null;

        bool bClearNodes = false;
        public bool bInitialized = false;
        public bool bCreateSnap = false;

        public event ResetIconDelegate ResetIconEvent;

        private TreeListNode snapOperationNode;
        private System.ComponentModel.IContainer components;

        DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private System.Windows.Forms.ImageList SmallImageList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
        //// <summary>
        //// style various page elements 
        //// </summary>
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;

        private DevExpress.XtraTab.XtraTabControl DiskRootTabControl;
        
        private DevExpress.XtraTab.XtraTabPage DiskDetailsTabPage;
        private DevExpress.XtraTab.XtraTabPage SnapshotTabPage;
        private DevExpress.XtraTreeList.TreeList DiskTreeList;
       
        private DevExpress.XtraTreeList.Columns.TreeListColumn VirtualDiskName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FilerName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FilerPath;

        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup DetailsGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlGroup DiskListGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.SplitterItem splitterItem1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn8;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn9;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn10;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn11;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn12;
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private DevExpress.XtraEditors.LabelControl HeaderLabel;
        private DevExpress.XtraLayout.LayoutControlGroup OverviewGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraGrid.Views.Grid.GridView snapGridView;
        private DevExpress.XtraGrid.GridControl snapGrid;
        DevExpress.XtraTab.XtraTabPage OperationStatusPage;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private GridControl gridControl1;
        private GridView gridView1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private GridControl gridControl2;
        private GridView gridView2;
        private GridControl DiskDetailsGrid;
        private GridView DiskDetailsView;
        private PanelControl panelControl2;
        private MarqueeProgressBarControl ProgressBarCtrl;
        private LabelControl RefreshLabel;

        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlGroup RefreshLayOutGroup;
        DevExpress.XtraTab.XtraTabPage SpaceReclaimStatusPage;
        private PanelControl OperationStatusPanel;
        private LabelControl labelProgressMessage;
        private ProgressBarControl progressBarControl;

        private OperationStatusControl operationStatusControl;

        private LabelControl LunCountLabel;
        private BarManager DiskBarManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu DiskPopUpMenu;

        // add the disklist columns
        private DevExpress.XtraTreeList.Columns.TreeListColumn LUNSize;
        private DevExpress.XtraTreeList.Columns.TreeListColumn BackedBySnapshotPath;
        private DevExpress.XtraTreeList.Columns.TreeListColumn SnapMirror;
        private DevExpress.XtraTreeList.Columns.TreeListColumn CSVDisk;
        private DevExpress.XtraTreeList.Columns.TreeListColumn DiskType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn DiskSerialNumber;
        private DevExpress.XtraTreeList.Columns.TreeListColumn ParitionType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn RestoreStatus;
        private DevExpress.XtraTreeList.Columns.TreeListColumn RdmFileName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn DataStoreName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn Description;
        private TreeListColumn MountPoint;
        private TreeListColumn VolumeName;

        public bool LayoutModified
        {
            get
            {
                return bLayoutModified;
            }
            set
            {
                bLayoutModified = value;
            }
        }

        public bool DiskRootMode
        {
            get
            {
                return bDiskRootMode;
            }

            set
            {
                bDiskRootMode = value;
                RefreshLayOutGroup.Expanded = bDiskRootMode;
            }
        }

        public OperationStatusControl OPStatusControl
        {
            get
            {
                return operationStatusControl;
            }
        }

        #region IFormViewControl Members

        void Microsoft.ManagementConsole.IFormViewControl.Initialize(Microsoft.ManagementConsole.FormView parentSelectionFormView)
        {
            Color backColor = Color.FromArgb(0, 128, 128);
            Bitmap bm = SDResourceAccessor.GetBitmap("SnapDriveServerLogo_32");
            bm.MakeTransparent(backColor);
            this.pictureEdit1.Image = (Image)bm;

            string handle = string.Format("0x{0:X}", Handle);
            LogUtility.WriteLog("SnapDriveDiskRootCtrl::Initialize called with value = " + handle);
            DiskDetailsTabPage = DiskRootTabControl.TabPages[0];
            SnapshotTabPage = DiskRootTabControl.TabPages[1];            
            OperationStatusPage = DiskRootTabControl.TabPages[2];
            SpaceReclaimStatusPage = DiskRootTabControl.TabPages[3];


            defaultLookAndFeel1.LookAndFeel.SkinName = "iMaginary";

            parentview = (SnapDriveDiskRootView)parentSelectionFormView;
            scopeNode = parentview.ScopeNode as SnapDriveGenericNode;
            
            // create few repository item for the progrss and status
            repositoryItemProgressBar1 = new RepositoryItemProgressBar();
            repositoryItemProgressBar2 = new RepositoryItemProgressBar();
            snapGridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(gridView2_CustomRowCellEdit);
            this.snapGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemProgressBar1, this.repositoryItemProgressBar2 });

                       // 
		    // repositoryItemProgressBar1
		    // 
		   
            repositoryItemProgressBar1.EndColor = System.Drawing.Color.Khaki;
		    repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            repositoryItemProgressBar1.StartColor = System.Drawing.Color.Chocolate;
		    repositoryItemProgressBar1.Minimum = 0;
		    repositoryItemProgressBar1.Maximum= 100;
            repositoryItemProgressBar1.PercentView = true;
		    // 
		    // repositoryItemProgressBar2
		    // 
		    repositoryItemProgressBar2.EndColor = System.Drawing.Color.Khaki;
		    repositoryItemProgressBar2.Name = "repositoryItemProgressBar2";
            repositoryItemProgressBar2.StartColor = System.Drawing.Color.Chocolate;
		    repositoryItemProgressBar2.Minimum = 0;
		    repositoryItemProgressBar2.Maximum= 100;
            repositoryItemProgressBar2.PercentView = true;

     
            repositoryItemProgressBar1.LookAndFeel.UseDefaultLookAndFeel = false;
            repositoryItemProgressBar1.LookAndFeel.SkinName = "Carame";
            repositoryItemProgressBar2.LookAndFeel.UseDefaultLookAndFeel = false;
            repositoryItemProgressBar2.LookAndFeel.SkinName = "Carame";
            DiskRootTabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            DiskRootTabControl.LookAndFeel.SkinName = "Liquid Sky";
            repositoryItemProgressBar1.ShowTitle = true;
            repositoryItemProgressBar2.ShowTitle = true;
            if (bDiskRootMode)
            {
                 HeaderLabel.Text = "LUNs mapped to the server " + scopeNode.server.ServerName + " are listed below. Expand the disk view to display the list of Snapshot copies.";
            }
            else
            {
                HeaderLabel.Text = "Expand the disk view to display the list of Snapshot copies.";
            }

            DiskDetailsView.OptionsView.EnableAppearanceEvenRow = true;
            DiskDetailsView.OptionsView.EnableAppearanceOddRow = true;
            snapGridView.OptionsView.EnableAppearanceEvenRow = true;
            snapGridView.OptionsView.EnableAppearanceOddRow = true;

            DiskTreeList.OptionsSelection.EnableAppearanceFocusedRow = true;
            DiskTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            DiskTreeList.OptionsBehavior.Editable = false;
            DiskTreeList.OptionsView.ShowHorzLines = true;
            DiskTreeList.OptionsView.ShowVertLines = true;
            DiskDetailsView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.DiskDetailsView_ShowingEditor);
            // Disable controls visible on StatusBar
            DisableStatusBarControls();
            operationStatusControl.SetParent(OperationStatusPage);
            operationStatusControl.UserIgnoredError +=
                new ErrorDetailsClosed(operationStatusControl_UserIgnoredError);

            bInitialized = true;
            DiskBarManager.ItemClick += new ItemClickEventHandler(DiskBarManager_ItemClick);

            VirtualDiskName.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKIDE_103");
            VirtualDiskName.Width = 153;
            FilerName.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231");
            FilerName.Width = 110;
            FilerPath.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_PATH_358");
            FilerPath.Width = 220;
            VolumeName.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_VOLUMEN_341");
            VolumeName.Visible = true;
            VolumeName.Width = 153;
            LUNSize.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_LUNSIZE_349");
            LUNSize.Visible = true;

            //sort the items on the LUNSize by default
            LUNSize.SortOrder = SortOrder.Descending;
            LUNSize.Width = 74;
            MountPoint.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_MOUNTPO_348");
            MountPoint.Visible = false;
            BackedBySnapshotPath.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_BACKEDB_59");
            BackedBySnapshotPath.Visible = false;
            SnapMirror.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPMIR_494");
            SnapMirror.Visible = false;
            DiskType.Caption = VirtualDiskConstants.DiskType;
            DiskType.Visible = false;
            DiskSerialNumber.Caption = VirtualDiskConstants.DiskSerialNo;//called as luntype
            DiskSerialNumber.Visible = false;
            ParitionType.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_PARITIO_347");
            ParitionType.Visible = false;
            RestoreStatus.Caption = VirtualDiskConstants.RestoreStatus;
            RestoreStatus.Visible = false;
            RdmFileName.Caption = VirtualDiskConstants.RDMfileName;
            RdmFileName.Visible = false;
            DataStoreName.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DATASTO_495");
            DataStoreName.Visible = false;
            Description.Caption = VirtualDiskConstants.LunDescription;
            Description.Visible = false;
            CSVDisk.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CSVDIS_496");
            Description.Visible = false;

            //restoring the column formats
            SnapDriveServerManager m_SnapDriveServerManager = SnapDriveServerManager.GetUniqueInstance();
            SnapDriveServer localSdServer = m_SnapDriveServerManager.GetLocalSDServerInstance();
            if (localSdServer != null)
            {
                string oemName = "";
                if (localSdServer.OEMName == SnapDriveServer.GALDALOR_STR)
                {
                    oemName = SnapDriveServer.GaldaLorFullName;
                }
                else if (localSdServer.OEMName == SnapDriveServer.IBM_STR)
                {
                    oemName = SnapDriveServer.IBM_STR;
                }
                registryColumnLayoutPath = String.Format(registryColumnLayoutPath, oemName);
            }
            else
            {
               registryColumnLayoutPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\ObdaLin\\SnapDrive\\DiskListColumnLayout";
            }
            LogUtility.WriteLog("the registry path for the column format is " + registryColumnLayoutPath);

            RestoreControlLayOut();

            /*  Hide configure LUNS tree */
            OverviewGroup.ExpandButtonVisible = false;

            DiskTreeList.ColumnWidthChanged += new DevExpress.XtraTreeList.ColumnWidthChangedEventHandler(DiskTreeList_ColumnWidthChanged);
            DiskTreeList.EndSorting += new EventHandler(DiskTreeList_EndSorting);

            // default is no layout is modified
            LayoutModified = false;

            DiskDetailsView.OptionsSelection.EnableAppearanceHideSelection = false;
            DiskDetailsView.OptionsSelection.EnableAppearanceFocusedCell = false;
            DiskDetailsView.OptionsSelection.EnableAppearanceFocusedRow = false;
            DiskDetailsView.FocusRectStyle = DrawFocusRectStyle.None;
            DiskDetailsView.OptionsSelection.MultiSelect = true;
            DiskDetailsView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
            DiskDetailsView.OptionsSelection.InvertSelection = true;

            snapGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            snapGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            snapGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            snapGridView.FocusRectStyle = DrawFocusRectStyle.None;
            snapGridView.OptionsSelection.MultiSelect = true;
            snapGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
            snapGridView.OptionsSelection.InvertSelection = true;

            
    }

        #endregion

        private void DiskTreeList_EndSorting(object sender, EventArgs e)
        {
            Trace.WriteLine("DiskTreeList_EndSorting");
            LayoutModified = true;
        }

        private void DiskTreeList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            Trace.WriteLine("DiskTreeList_ColumnWidthChanged");
            LayoutModified = true;
        }

        private void DiskBarManager_ItemClick(object sender, ItemClickEventArgs e)
        {

            if (e.Item.Caption.CompareTo(ActionItemConstants.actionConnectSnapshot) == 0)
            {
                ConnectSnapshotTriggered();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionRestoreSnapshot) == 0)
            {
                RestoreSnapshotTriggered();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionRenameSnapshot) == 0)
            {
                RenameSnapshotTriggered();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionDeleteSnapshot) == 0)
            {
                DeleteSnapshotTriggered();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionSnapVaultUpdate) == 0)
            {
                SnapVaultUpdateTriggered();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionCreateSnapshot) == 0)
            {
                SnapshotCreateTriggered();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionUpdateSnapMirror) == 0)
            {
                SnapMirrorUpdateDelegator snapMirrorUpdateDelegator = new SnapMirrorUpdateDelegator(
                    scopeNode.server, new DiskOperation(SDOperationType.SnapMirrorUpdate,
                    GetSelectedDiskNode(), this.scopeNode.server.HostName));
                snapMirrorUpdateDelegator.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionDisconnectDisk) == 0)
            {
                DisconnectDelegator disconnectDelegator = new DisconnectDelegator(
                    scopeNode.server, new DiskOperation(SDOperationType.DiskDisconnect,
                    GetSelectedDiskNode(), this.scopeNode.server.HostName), false);
                disconnectDelegator.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionForceDisconnectDisk) == 0)
            {
                DisconnectDelegator disconnectDelegator = new DisconnectDelegator(
                    scopeNode.server, new DiskOperation(SDOperationType.DiskDisconnect,
                    GetSelectedDiskNode(), this.scopeNode.server.HostName), true);
                disconnectDelegator.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionDeleteDisk) == 0)
            {
                DiskDeleteDelegator diskDeleteDelegator = new DiskDeleteDelegator(
                    scopeNode.server, new DiskOperation(SDOperationType.DiskDelete,
                    GetSelectedDiskNode(), this.scopeNode.server.HostName));
                diskDeleteDelegator.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionExpandDisk) == 0)
            {
                DiskExpandDelegator diskExpandDelegator = new DiskExpandDelegator(
                    scopeNode.server, new DiskOperation(SDOperationType.DiskExpand,
                    GetSelectedDiskNode(), this.scopeNode.server.HostName), true);
                diskExpandDelegator.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionShrinkDisk) == 0)
            {
                DiskExpandDelegator diskExpandDelegator = new DiskExpandDelegator(
                    scopeNode.server, new DiskOperation(SDOperationType.DiskShrink,
                    GetSelectedDiskNode(), this.scopeNode.server.HostName), false);
                diskExpandDelegator.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionChangeDriveLetterAndPath) == 0)
            {
                ChangeDriveLetterDelegator changeDriveLetterDelegator = new ChangeDriveLetterDelegator(
                    scopeNode.server, new DiskOperation(SDOperationType.ChangeDriveLetterPath,
                    GetSelectedDiskNode(), this.scopeNode.server.HostName));
                changeDriveLetterDelegator.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionAddRemoveInitiator) == 0)
            {
                AddRemoveInitiatorDelegate addRemoveInitiatorDelegate = new AddRemoveInitiatorDelegate(
                    scopeNode.server, new PathManagementOperation(GetSelectedDiskNode(), this.scopeNode.server.HostName));
                addRemoveInitiatorDelegate.Start();
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionStartSpaceReclaimer) == 0) 
            {
                if ((string.Compare(e.Item.Caption, ActionItemConstants.actionStartSpaceReclaimer, true) == 0))
                {
                    SpaceReclaimerDelegator spaceReclaimer = new SpaceReclaimerDelegator(scopeNode.server,
                    new SpaceReclaimOperation(SDOperationStatus.OperationNotStarted, GetSelectedDiskNode(), this.scopeNode.server.HostName, 0, false));
                    spaceReclaimer.Start();
                }
            }
            else if (e.Item.Caption.CompareTo(ActionItemConstants.actionStopSpaceReclaimer) == 0) 
            {
                if ((string.Compare(e.Item.Caption, ActionItemConstants.actionStopSpaceReclaimer, true) == 0))
                {
                    SpaceReclaimerDelegator spaceReclaimer = new SpaceReclaimerDelegator(scopeNode.server,
                    new SpaceReclaimOperation(SDOperationStatus.OperationNotStarted, GetSelectedDiskNode(), this.scopeNode.server.HostName, 0, true));
                    spaceReclaimer.Start();
                }
            }
        }

        private void operationStatusControl_UserIgnoredError(SDOperation sdOperation)
        {
            //if disk create fails, remove the dummy disk created
            if (sdOperation is DiskCreateOperation)
            {
                DeleteDummyNode(true);
            }
            else if (sdOperation is DiskConnectOperation)
            {
                DeleteDummyNode(true);
            }
            else if (sdOperation is DiskOperation)
            {
                if (ResetIconEvent != null)
                {
                    ResetIconEvent();
                    ResetIconEvent = null;
                }
            }
            else if (sdOperation is SnapOperation)
            {
                TreeListNode treeNode = FindSnapListNode((SnapOperation)sdOperation);
                if (treeNode != null)
                {
                    TreeListNode parentNode = treeNode.ParentNode;
                    if (parentNode != null)
                    {
                        if (sdOperation.OperationType == SDOperationType.SnapCreate)
                        {
                            if (ResetIconEvent != null)
                            {
                                ResetIconEvent();
                                ResetIconEvent = null;
                            }
                            parentNode.Nodes.Remove(treeNode);
                        }
                        else
                        {
                            if (ResetIconEvent != null)
                            {
                                ResetIconEvent();
                                ResetIconEvent = null;
                            }
                        }
                    }
                }
            }
            scopeNode.CleanupFailedOperation(sdOperation);
        }

        private void DisableStatusBarControls()
        {
            DiskDetailsTabPage.PageVisible = false;
            SnapshotTabPage.PageVisible = false;
            OperationStatusPage.PageVisible = false;
            SpaceReclaimStatusPage.PageVisible = false;
            ProgressBarCtrl.Visible = false;
            ProgressBarCtrl.Hide();
        }

        private void DiskDetailsView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DiskDetailsView.FocusedColumn.FieldName.ToString()== "Value")
            {
                string key = (string)this.DiskDetailsView.GetRowCellValue(this.DiskDetailsView.FocusedRowHandle, "Key");
                if (key != "Description")
                {
                    e.Cancel = true;
                }
                else
                    e.Cancel = false;
            }
            else
            e.Cancel = true;
        }

        public TreeListNode GetDummyDiskNode()
        {
            TreeListNode foundDummyDiskNode = null;
            foreach (TreeListNode node in DiskTreeList.Nodes)
            {
                VDInfo vdInfo = (VDInfo)node.Tag;
                if (vdInfo != null)
                {
                    if (vdInfo.bInitialized == false)
                    {
                        foundDummyDiskNode = node;
                        break;
                    }
                }
            }
            return foundDummyDiskNode;
        }

        public delegate void DeleteDummyNodeDelegate(bool bFocusNextNode);
        public void DeleteDummyNode(bool bFocusNextNode)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DeleteDummyNodeDelegate(DeleteDummyNode), new object[] { bFocusNextNode });
                return;
            }
            if ((this.IsDisposed == true) || scopeNode.bViewClosed == true)
            {
                LogUtility.WriteLog("DeleteDummyNode:: Control already disposed");
                return;
            }

            
            TreeListNode foundDummyDiskNode = null;
            VDInfo vdInfo;
            foreach (TreeListNode node in DiskTreeList.Nodes)
            {
                vdInfo = (VDInfo)node.Tag;
                if (vdInfo.bInitialized == false)
                {
                    foundDummyDiskNode = node;
                    break;
                }
            }

            OperationStatusPage.PageVisible = false;
            if (foundDummyDiskNode != null)
            {
                DiskTreeList.Nodes.Remove(foundDummyDiskNode);
                if (bFocusNextNode == true)
                {
                    if ((DiskTreeList.Nodes.Count > 0) && (DiskTreeList.Nodes[0] != null))
                    {
                        DiskTreeList.FocusedNode = DiskTreeList.Nodes[0];
                        DiskTreeList.FocusedColumn = DiskTreeList.Columns[0];
                        DiskTreeList.SetFocusedNode(DiskTreeList.Nodes[0]);
                        SetDiskDetails((VDInfo)DiskTreeList.Nodes[0].Tag);
                    }
                }
            }
            // fix for the 719 [snapshot column entries for created LUNs]
            else
            {
                foreach (TreeListNode node1 in DiskTreeList.Nodes)
                {
                    foreach (TreeListNode subTreeNode in node1.Nodes)
                    {
                        if (subTreeNode.Expanded == true)
                        {
                            foreach (TreeListNode sourceTreeNode in subTreeNode.Nodes)
                            {
                                SnapTreeListNode tempTreeNode = (SnapTreeListNode)sourceTreeNode;
                                if (tempTreeNode != null)
                                {
                                    SnapSVCStat3 tempSnap = (SnapSVCStat3)tempTreeNode.Tag;
                                    if (tempSnap == null)
                                    {
                                        DevExpress.XtraTreeList.Columns.TreeListColumn rowNameColumn = DiskTreeList.Columns["VirtualDiskName"];
                                        string rowNameValue = (string)tempTreeNode.GetDisplayText(rowNameColumn);
                                        LogUtility.WriteLog("DeleteDummyNode deleted the entry for the snapshot = " + rowNameValue);
                                        subTreeNode.Nodes.Remove(tempTreeNode);
                                        return;
                                    }
                                }

                            }

                        }
                    }

                }
            }
        }
    }

 
}
