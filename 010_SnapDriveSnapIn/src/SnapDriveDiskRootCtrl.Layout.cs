/*
 * Builds the disk view in one pass: a layout control stacks the header, the refresh line and the
 * disk tree above a splitter and the tabs. The controls' focus, expand, sort and menu events are
 * wired to this control's handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Microsoft.ManagementConsole;
using LayoutPadding = DevExpress.XtraLayout.Utils.Padding;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Creation and layout of the disk view's controls: a header with the logo, the refresh status
    /// line, the disk tree (disks, their snapshot lists and snapshots) and, below a splitter, the
    /// tabs for disk details, snapshot details, operation status and space reclamation. The disk
    /// tree's popup menu takes its images from the control's image list.
    /// </summary>
    public partial class SnapDriveDiskRootCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// The handlers that put back the icons of nodes whose operation failed; run and cleared
        /// once the user dismisses the error.
        /// </summary>
        private ResetIconDelegate ao
        {
            // Reads and writes ResetIconEvent itself, so assigning through ao replaces all of its
            // handlers at once.
            get { return ResetIconEvent; }
            set { ResetIconEvent = value; }
        }

        /// <summary>
        /// BeginInit and SuspendLayout come first and EndInit and ResumeLayout last, so the layout
        /// is worked out once, with the final sizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SmallImageList = new System.Windows.Forms.ImageList(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.layoutControl1 = new LayoutControl();
            this.pictureEdit1 = new PictureEdit();
            this.HeaderLabel = new LabelControl();
            this.panelControl2 = new PanelControl();
            this.RefreshLabel = new LabelControl();
            this.ProgressBarCtrl = new MarqueeProgressBarControl();
            this.LunCountLabel = new LabelControl();
            this.DiskTreeList = new TreeList();
            this.VirtualDiskName = new TreeListColumn();
            this.FilerName = new TreeListColumn();
            this.FilerPath = new TreeListColumn();
            this.LUNSize = new TreeListColumn();
            this.VolumeName = new TreeListColumn();
            this.MountPoint = new TreeListColumn();
            this.BackedBySnapshotPath = new TreeListColumn();
            this.SnapMirror = new TreeListColumn();
            this.DiskType = new TreeListColumn();
            this.DiskSerialNumber = new TreeListColumn();
            this.ParitionType = new TreeListColumn();
            this.RestoreStatus = new TreeListColumn();
            this.RdmFileName = new TreeListColumn();
            this.DataStoreName = new TreeListColumn();
            this.Description = new TreeListColumn();
            this.CSVDisk = new TreeListColumn();
            this.DiskRootTabControl = new XtraTabControl();
            this.DiskDetailsTabPage = new XtraTabPage();
            this.DiskDetailsGrid = new GridControl();
            this.DiskDetailsView = new GridView();
            this.SnapshotTabPage = new XtraTabPage();
            this.snapGrid = new GridControl();
            this.snapGridView = new GridView();
            this.OperationStatusPage = new XtraTabPage();
            this.operationStatusControl = new OperationStatusControl();
            this.SpaceReclaimStatusPage = new XtraTabPage();
            this.OperationStatusPanel = new PanelControl();
            this.labelProgressMessage = new LabelControl();
            this.progressBarControl = new ProgressBarControl();
            this.layoutControlGroup1 = new LayoutControlGroup();
            this.OverviewGroup = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem4 = new LayoutControlItem();
            this.emptySpaceItem1 = new EmptySpaceItem();
            this.RefreshLayOutGroup = new LayoutControlGroup();
            this.layoutControlItem6 = new LayoutControlItem();
            this.emptySpaceItem2 = new EmptySpaceItem();
            this.DiskListGroup = new LayoutControlGroup();
            this.layoutControlItem2 = new LayoutControlItem();
            this.splitterItem1 = new SplitterItem();
            this.DetailsGroup = new LayoutControlGroup();
            this.layoutControlItem3 = new LayoutControlItem();
            this.DiskBarManager = new BarManager(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.DiskPopUpMenu = new PopupMenu(this.components);
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.DiskTreeList)).BeginInit();
            ((ISupportInitialize)(this.DiskRootTabControl)).BeginInit();
            this.DiskRootTabControl.SuspendLayout();
            ((ISupportInitialize)(this.DiskDetailsGrid)).BeginInit();
            ((ISupportInitialize)(this.DiskDetailsView)).BeginInit();
            ((ISupportInitialize)(this.snapGrid)).BeginInit();
            ((ISupportInitialize)(this.snapGridView)).BeginInit();
            ((ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((ISupportInitialize)(this.OperationStatusPanel)).BeginInit();
            this.OperationStatusPanel.SuspendLayout();
            ((ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((ISupportInitialize)(this.OverviewGroup)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((ISupportInitialize)(this.RefreshLayOutGroup)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((ISupportInitialize)(this.DiskListGroup)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((ISupportInitialize)(this.splitterItem1)).BeginInit();
            ((ISupportInitialize)(this.DetailsGroup)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            this.SuspendLayout();
            // 
            // SmallImageList
            // 
            this.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.SmallImageList.ImageSize = new Size(16, 16);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.pictureEdit1);
            this.layoutControl1.Controls.Add(this.HeaderLabel);
            this.layoutControl1.Controls.Add(this.panelControl2);
            this.layoutControl1.Controls.Add(this.DiskTreeList);
            this.layoutControl1.Controls.Add(this.DiskRootTabControl);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new Size(800, 600);
            this.layoutControl1.TabIndex = 0;
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Size = new Size(40, 40);
            this.pictureEdit1.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // HeaderLabel
            // 
            this.HeaderLabel.AutoSize = false;
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.Size = new Size(650, 40);
            this.HeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.RefreshLabel);
            this.panelControl2.Controls.Add(this.ProgressBarCtrl);
            this.panelControl2.Controls.Add(this.LunCountLabel);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new Size(500, 26);
            // 
            // RefreshLabel
            // 
            this.RefreshLabel.AutoSize = false;
            this.RefreshLabel.Dock = DockStyle.Fill;
            this.RefreshLabel.Name = "RefreshLabel";
            this.RefreshLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ProgressBarCtrl
            // 
            this.ProgressBarCtrl.Dock = DockStyle.Left;
            this.ProgressBarCtrl.Name = "ProgressBarCtrl";
            this.ProgressBarCtrl.Size = new Size(200, 26);
            // 
            // LunCountLabel
            // 
            this.LunCountLabel.AutoSize = false;
            this.LunCountLabel.Dock = DockStyle.Right;
            this.LunCountLabel.Name = "LunCountLabel";
            this.LunCountLabel.Size = new Size(150, 26);
            this.LunCountLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // DiskTreeList columns: the cells of a disk row are appended in this order
            // (field names as UpdateDiskTreeNode sets the cells, names as the lookups by name use)
            // 
            this.VirtualDiskName.FieldName = "Disk Identification";
            this.VirtualDiskName.Name = "VirtualDiskName";
            this.FilerName.FieldName = "Storage System";
            this.FilerName.Name = "FilerName";
            this.FilerPath.FieldName = "Path";
            this.FilerPath.Name = "FilerPath";
            this.LUNSize.FieldName = "LUN Size";
            this.LUNSize.Name = "LUNSize";
            this.VolumeName.FieldName = "VolumeName";
            this.VolumeName.Name = "VolumeName";
            this.MountPoint.FieldName = "Mount Point";
            this.MountPoint.Name = "MountPoint";
            this.BackedBySnapshotPath.FieldName = "Backed By Snapshot Path";
            this.BackedBySnapshotPath.Name = "BackedBySnapshotPath";
            this.SnapMirror.FieldName = "SnapMirror";
            this.SnapMirror.Name = "SnapMirror";
            this.DiskType.FieldName = "Disk Type";
            this.DiskType.Name = "DiskType";
            this.DiskSerialNumber.FieldName = "Disk Serial Number";
            this.DiskSerialNumber.Name = "DiskSerialNumber";
            this.ParitionType.FieldName = "Partition Type";
            this.ParitionType.Name = "ParitionType";
            this.RestoreStatus.FieldName = "Restore Status";
            this.RestoreStatus.Name = "RestoreStatus";
            this.RdmFileName.FieldName = "RDM File Name";
            this.RdmFileName.Name = "RdmFileName";
            this.DataStoreName.FieldName = "DataStore Name";
            this.DataStoreName.Name = "DataStoreName";
            this.Description.FieldName = "Description";
            this.Description.Name = "Description";
            this.CSVDisk.FieldName = "CSV Disk";
            this.CSVDisk.Name = "CSVDisk";
            this.CSVDisk.Visible = false;
            // 
            // DiskTreeList
            // 
            this.DiskTreeList.Columns.AddRange(new TreeListColumn[] {
            this.VirtualDiskName,
            this.FilerName,
            this.FilerPath,
            this.LUNSize,
            this.VolumeName,
            this.MountPoint,
            this.BackedBySnapshotPath,
            this.SnapMirror,
            this.DiskType,
            this.DiskSerialNumber,
            this.ParitionType,
            this.RestoreStatus,
            this.RdmFileName,
            this.DataStoreName,
            this.Description,
            this.CSVDisk});
            this.DiskTreeList.Name = "DiskTreeList";
            this.DiskTreeList.Size = new Size(790, 200);
            this.DiskTreeList.TabIndex = 0;
            this.DiskTreeList.CreateCustomNode += new CreateCustomNodeEventHandler(this.treeList1_CreateCustomNode);
            this.DiskTreeList.BeforeFocusNode += new BeforeFocusNodeEventHandler(this.treeList1_BeforeFocusNode);
            this.DiskTreeList.BeforeExpand += new BeforeExpandEventHandler(this.DiskTreeList_BeforeExpand);
            this.DiskTreeList.CompareNodeValues += new CompareNodeValuesEventHandler(this.DiskTreeList_CompareNodeValues);
            this.DiskTreeList.ShowTreeListMenu += new TreeListMenuEventHandler(this.DiskTreeList_ShowTreeListMenu);
            this.DiskTreeList.ShowCustomizationForm += new EventHandler(this.DiskTreeList_ShowCustomizationForm);
            this.DiskTreeList.HideCustomizationForm += new EventHandler(this.DiskTreeList_HideCustomizationForm);
            this.DiskTreeList.Enter += new EventHandler(this.DiskTreeList_Enter);
            this.DiskTreeList.MouseClick += new MouseEventHandler(this.DiskTreeList_MouseClick);
            this.DiskTreeList.MouseUp += new MouseEventHandler(this.DiskTreeList_MouseUp);
            // 
            // DiskRootTabControl: the four pages the view shows (taken by index in Initialize)
            // 
            this.DiskRootTabControl.Name = "DiskRootTabControl";
            this.DiskRootTabControl.Size = new Size(790, 290);
            this.DiskRootTabControl.TabIndex = 1;
            this.DiskRootTabControl.TabPages.AddRange(new XtraTabPage[] {
            this.DiskDetailsTabPage,
            this.SnapshotTabPage,
            this.OperationStatusPage,
            this.SpaceReclaimStatusPage});
            this.DiskRootTabControl.Enter += new EventHandler(this.DiskRootTabControl_Enter);
            // 
            // DiskDetailsTabPage
            // 
            this.DiskDetailsTabPage.Controls.Add(this.DiskDetailsGrid);
            this.DiskDetailsTabPage.Name = "DiskDetailsTabPage";
            this.DiskDetailsTabPage.Text = "Disk Details";
            // 
            // DiskDetailsGrid
            // 
            this.DiskDetailsGrid.Dock = DockStyle.Fill;
            this.DiskDetailsGrid.MainView = this.DiskDetailsView;
            this.DiskDetailsGrid.Name = "DiskDetailsGrid";
            this.DiskDetailsGrid.ViewCollection.Add(this.DiskDetailsView);
            this.DiskDetailsGrid.Enter += new EventHandler(this.DiskDetailsGrid_Enter);
            // 
            // DiskDetailsView
            // 
            this.DiskDetailsView.GridControl = this.DiskDetailsGrid;
            this.DiskDetailsView.Name = "DiskDetailsView";
            this.DiskDetailsView.OptionsView.ShowColumnHeaders = false;
            this.DiskDetailsView.OptionsView.ShowGroupPanel = false;
            this.DiskDetailsView.OptionsView.ShowIndicator = false;
            // 
            // SnapshotTabPage
            // 
            this.SnapshotTabPage.Controls.Add(this.snapGrid);
            this.SnapshotTabPage.Name = "SnapshotTabPage";
            this.SnapshotTabPage.Text = "Snapshot Details";
            // 
            // snapGrid
            // 
            this.snapGrid.Dock = DockStyle.Fill;
            this.snapGrid.MainView = this.snapGridView;
            this.snapGrid.Name = "snapGrid";
            this.snapGrid.ViewCollection.Add(this.snapGridView);
            this.snapGrid.Enter += new EventHandler(this.snapGrid_Enter);
            // 
            // snapGridView
            // 
            this.snapGridView.GridControl = this.snapGrid;
            this.snapGridView.Name = "snapGridView";
            this.snapGridView.OptionsView.ShowColumnHeaders = false;
            this.snapGridView.OptionsView.ShowGroupPanel = false;
            this.snapGridView.OptionsView.ShowIndicator = false;
            // 
            // OperationStatusPage
            // 
            this.OperationStatusPage.Controls.Add(this.operationStatusControl);
            this.OperationStatusPage.Name = "OperationStatusPage";
            this.OperationStatusPage.Text = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_OPERATI_428");
            // 
            // operationStatusControl
            // 
            this.operationStatusControl.Dock = DockStyle.Fill;
            this.operationStatusControl.Name = "operationStatusControl";
            this.operationStatusControl.Enter += new EventHandler(this.operationStatusControl_Enter);
            // 
            // SpaceReclaimStatusPage
            // 
            this.SpaceReclaimStatusPage.Controls.Add(this.OperationStatusPanel);
            this.SpaceReclaimStatusPage.Name = "SpaceReclaimStatusPage";
            this.SpaceReclaimStatusPage.Text = "Space Reclamation";
            // 
            // OperationStatusPanel
            // 
            this.OperationStatusPanel.Controls.Add(this.progressBarControl);
            this.OperationStatusPanel.Controls.Add(this.labelProgressMessage);
            this.OperationStatusPanel.Dock = DockStyle.Fill;
            this.OperationStatusPanel.Name = "OperationStatusPanel";
            this.OperationStatusPanel.Padding = new System.Windows.Forms.Padding(10);
            this.OperationStatusPanel.Enter += new EventHandler(this.OperationStatusPanel_Enter);
            // 
            // labelProgressMessage
            // 
            this.labelProgressMessage.AutoSize = false;
            this.labelProgressMessage.Dock = DockStyle.Top;
            this.labelProgressMessage.Name = "labelProgressMessage";
            this.labelProgressMessage.Size = new Size(500, 30);
            // 
            // progressBarControl
            // 
            this.progressBarControl.Dock = DockStyle.Top;
            this.progressBarControl.Name = "progressBarControl";
            this.progressBarControl.Size = new Size(500, 20);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] {
            this.OverviewGroup,
            this.RefreshLayOutGroup,
            this.DiskListGroup,
            this.splitterItem1,
            this.DetailsGroup});
            this.layoutControlGroup1.Location = new Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new Size(800, 600);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // OverviewGroup: logo and header text
            // 
            this.OverviewGroup.GroupBordersVisible = false;
            this.OverviewGroup.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem4,
            this.emptySpaceItem1});
            this.OverviewGroup.Location = new Point(0, 0);
            this.OverviewGroup.Name = "OverviewGroup";
            this.OverviewGroup.Size = new Size(800, 48);
            this.OverviewGroup.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.pictureEdit1;
            this.layoutControlItem1.Location = new Point(0, 0);
            this.layoutControlItem1.MaxSize = new Size(48, 48);
            this.layoutControlItem1.MinSize = new Size(48, 48);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new Size(48, 48);
            this.layoutControlItem1.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.HeaderLabel;
            this.layoutControlItem4.Location = new Point(48, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new Size(652, 48);
            this.layoutControlItem4.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.Location = new Point(700, 0);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new Size(100, 48);
            // 
            // RefreshLayOutGroup: progress of the disk list refresh, last refresh time, LUN count
            // 
            this.RefreshLayOutGroup.GroupBordersVisible = false;
            this.RefreshLayOutGroup.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem6,
            this.emptySpaceItem2});
            this.RefreshLayOutGroup.Location = new Point(0, 48);
            this.RefreshLayOutGroup.Name = "RefreshLayOutGroup";
            this.RefreshLayOutGroup.Size = new Size(800, 30);
            this.RefreshLayOutGroup.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.panelControl2;
            this.layoutControlItem6.Location = new Point(0, 0);
            this.layoutControlItem6.MaxSize = new Size(0, 30);
            this.layoutControlItem6.MinSize = new Size(100, 30);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new Size(600, 30);
            this.layoutControlItem6.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem6.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.Location = new Point(600, 0);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new Size(200, 30);
            // 
            // DiskListGroup
            // 
            this.DiskListGroup.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem2});
            this.DiskListGroup.Location = new Point(0, 78);
            this.DiskListGroup.Name = "DiskListGroup";
            this.DiskListGroup.Size = new Size(800, 212);
            this.DiskListGroup.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.DiskTreeList;
            this.layoutControlItem2.Location = new Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new Size(794, 206);
            this.layoutControlItem2.TextVisible = false;
            // 
            // splitterItem1
            // 
            this.splitterItem1.Location = new Point(0, 290);
            this.splitterItem1.Name = "splitterItem1";
            this.splitterItem1.Size = new Size(800, 6);
            // 
            // DetailsGroup
            // 
            this.DetailsGroup.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem3});
            this.DetailsGroup.Location = new Point(0, 296);
            this.DetailsGroup.Name = "DetailsGroup";
            this.DetailsGroup.Size = new Size(800, 304);
            this.DetailsGroup.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.DiskRootTabControl;
            this.layoutControlItem3.Location = new Point(0, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new Size(794, 298);
            this.layoutControlItem3.TextVisible = false;
            // 
            // DiskBarManager: its items are the disk tree's popup menu; their ImageIndex values
            // refer to SmallImageList
            // 
            this.DiskBarManager.Images = this.SmallImageList;
            // 
            // barDockControls
            // 
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Name = "barDockControlTop";
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Name = "barDockControlBottom";
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Name = "barDockControlLeft";
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Name = "barDockControlRight";
            // 
            // DiskPopUpMenu
            // 
            this.DiskPopUpMenu.Manager = this.DiskBarManager;
            this.DiskPopUpMenu.BeforePopup += new CancelEventHandler(this.DiskPopUpMenu_BeforePopup);
            this.DiskPopUpMenu.CloseUp += new EventHandler(this.DiskPopUpMenu_CloseUp);
            // 
            // SnapDriveDiskRootCtrl
            // 
            this.Controls.Add(this.layoutControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SnapDriveDiskRootCtrl";
            this.Size = new Size(800, 600);
            this.CursorChanged += new EventHandler(this.SnapDriveDiskRootCtrl_CursorChanged);
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.DiskTreeList)).EndInit();
            ((ISupportInitialize)(this.DiskRootTabControl)).EndInit();
            this.DiskRootTabControl.ResumeLayout(false);
            ((ISupportInitialize)(this.DiskDetailsGrid)).EndInit();
            ((ISupportInitialize)(this.DiskDetailsView)).EndInit();
            ((ISupportInitialize)(this.snapGrid)).EndInit();
            ((ISupportInitialize)(this.snapGridView)).EndInit();
            ((ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((ISupportInitialize)(this.OperationStatusPanel)).EndInit();
            this.OperationStatusPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((ISupportInitialize)(this.OverviewGroup)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((ISupportInitialize)(this.RefreshLayOutGroup)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((ISupportInitialize)(this.DiskListGroup)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((ISupportInitialize)(this.splitterItem1)).EndInit();
            ((ISupportInitialize)(this.DetailsGroup)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem3)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
