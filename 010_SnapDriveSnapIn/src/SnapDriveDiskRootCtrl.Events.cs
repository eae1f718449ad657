/*
 * Event handlers and helpers for the disk root view of an MMC snap-in. They build the action pane
 * actions and a matching DevExpress popup menu for snapshot folders and snapshot entries, and grey
 * those items out while the scope node reports it is busy. Enabled states are checked again just
 * before the popup shows. RefreshStart and RefreshEnd bracket a disk refresh: the first empties
 * the LUN list, locks the disk list and starts a marquee, and the second restores the labels and
 * LUN count. The rest updates a disk row's mount points after an operation, handles the column
 * chooser and saves the layout, and sorts the LUN Size column by byte value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SDManagedInterfaces;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;


namespace SnapDriveSnapIn
{
    public partial class SnapDriveDiskRootCtrl : UserControl, Microsoft.ManagementConsole.IFormViewControl
    {
        /// <summary>
        /// Rebuilds the action pane for a snapshot folder node. It clears the pane's actions, sets
        /// the display name from the node type, enables only the Refresh verb and points help at
        /// the snapshot topic. Only the primary and secondary base folders get a Create Snapshot
        /// entry. That entry is added both to the tree's popup menu and to the action pane, and
        /// both copies are disabled while scopeNode.IsBusy() is true.
        /// </summary>
        void AddSnapShotActionItems(eSnapShotNodeType data)
        {
            parentview.SelectionData.ActionsPaneItems.Clear();
            parentview.SelectionData.DisplayName = SnapData2String.ToString(data);
            parentview.SelectionData.Update(parentview.SelectionData.DisplayName, false, null, null);
            parentview.SelectionData.EnabledStandardVerbs = Microsoft.ManagementConsole.StandardVerbs.Refresh;
            string helpFilePath = HelpConstants.GetHelpPathName() + "::/" + HelpConstants.IDS_SNAPSHOT_BASE_TOPIC;
            parentview.SelectionData.HelpTopic = helpFilePath;

            // For other folder types the popup menu is not cleared here, so any items already in
            // it stay.
            if (data == eSnapShotNodeType.e_PrimarySnapshots || data == eSnapShotNodeType.e_SecondarySnapshots)//create snapshot only from base node
            {
                DiskBarManager.Items.Clear();
                DiskPopUpMenu.ClearLinks();
                DevExpress.XtraBars.BarButtonItem item1 = new DevExpress.XtraBars.BarButtonItem();
                item1.Caption = ActionItemConstants.actionCreateSnapshot;
                item1.ImageIndex = 53;
                item1.Id = 0;
                item1.Enabled = scopeNode.IsBusy() ? false : true;
                DiskPopUpMenu.AddItem(item1);

                Microsoft.ManagementConsole.Action actionCreateSnapshot = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionCreateSnapshot, ActionItemConstants.actionCreateSnapshot);
                actionCreateSnapshot.ImageIndex = 64;
                parentview.SelectionData.ActionsPaneItems.Add(actionCreateSnapshot);
                actionCreateSnapshot.Enabled = scopeNode.IsBusy() ? false : true;
                // The handler is attached to a newly created Action on each rebuild, so handlers
                // never pile up on one object.
                actionCreateSnapshot.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionCreateSnapShot_Triggered);
            }
        }

        /// <summary>
        /// Builds the actions for one snapshot entry and fills the popup menu in the same order,
        /// giving each menu item the next value of id. With a null snapinfo, only the name is shown
        /// and there are no actions. Sync snapshot types get an empty menu. Otherwise the order is
        /// Restore, Rename, Delete and Connect, where Restore and Connect appear only under base
        /// folders, followed by SnapVault Update under primary folders only. Example: a primary
        /// snapshot on a data disk gets Restore 0, Rename 1, Delete 2, Connect 3 and SnapVault
        /// Update 4.
        /// </summary>
        void AddSnapShotListActionItems(string  selectionName,SnapSVCStat3 snapinfo, eSnapShotNodeType data, VDInfo vdInfo)
        {
            bool bsystemdisk = false;
            bool bCreateAction = true;
            string selectiondata = "";

            // The function returns before the popup menu is cleared, so the menu items from the
            // previous selection remain in the menu.
            if (snapinfo == null)
            {
                selectiondata = "Name: " + selectionName;
                parentview.SelectionData.ActionsPaneItems.Clear();
                parentview.SelectionData.DisplayName = selectiondata;
                parentview.SelectionData.Update(parentview.SelectionData.DisplayName, false, null, null);
                parentview.SelectionData.EnabledStandardVerbs = Microsoft.ManagementConsole.StandardVerbs.None;
                return;
            }

            // These four sync snapshot types turn off every action below. The pane and the popup
            // menu are still cleared for them.
            if (snapinfo.eTypeOfSnapShot == M_ESnapShotType.H_SC_SYNC || snapinfo.eTypeOfSnapShot == M_ESnapShotType.V_SC_SYNC ||
                snapinfo.eTypeOfSnapShot == M_ESnapShotType.H_SA_SYNC || snapinfo.eTypeOfSnapShot == M_ESnapShotType.V_SA_SYNC)
                bCreateAction = false;

            selectiondata = "Name: " + selectionName;

            parentview.SelectionData.ActionsPaneItems.Clear();
            parentview.SelectionData.DisplayName = selectiondata;
            parentview.SelectionData.Update(parentview.SelectionData.DisplayName, false, null, null);
            parentview.SelectionData.EnabledStandardVerbs = Microsoft.ManagementConsole.StandardVerbs.None;
            

            // The menu is cleared even when bCreateAction is false, which leaves the popup empty
            // for a sync snapshot.
            DiskBarManager.Items.Clear();
            DiskPopUpMenu.ClearLinks();

            if (bCreateAction)
            {
                int id = 0;
                Microsoft.ManagementConsole.Action actionRestoreSnapShot;
                DevExpress.XtraBars.BarButtonItem item0;

                if (data == eSnapShotNodeType.e_PrimarySnapshots || data == eSnapShotNodeType.e_SecondarySnapshots)//disable restore for child shapshot list
                {
                    // With no disk info, bsystemdisk stays false, so Restore depends only on the
                    // busy state.
                    if (vdInfo != null)
                        bsystemdisk = vdInfo.bBootOrSystemDisk;

                    actionRestoreSnapShot = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionRestoreSnapshot, ActionItemConstants.actionRestoreSnapshot);
                    actionRestoreSnapShot.ImageIndex = 88;
                    parentview.SelectionData.ActionsPaneItems.Add(actionRestoreSnapShot);
                    // Restore is enabled only when the disk is not a boot or system disk and the
                    // scope node is idle. The popup menu copy uses the same test.
                    actionRestoreSnapShot.Enabled = ((!bsystemdisk && !scopeNode.IsBusy()) ? true : false);
                    actionRestoreSnapShot.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionRestoreSnapShot_Triggered);

                    item0 = new DevExpress.XtraBars.BarButtonItem();
                    item0.Caption = ActionItemConstants.actionRestoreSnapshot;
                    item0.ImageIndex = 54;
                    item0.Id = id;
                    item0.Enabled = ((!bsystemdisk && !scopeNode.IsBusy()) ? true : false);
                
                    DiskPopUpMenu.AddItem(item0);
                    // Incrementing id after each optional item keeps the Ids consecutive whichever
                    // items were skipped.
                    id++;
                }
                Microsoft.ManagementConsole.Action actionRenameSnapShot = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionRenameSnapshot, ActionItemConstants.actionRenameSnapshot);
                actionRenameSnapShot.ImageIndex = 72;
                parentview.SelectionData.ActionsPaneItems.Add(actionRenameSnapShot);
                actionRenameSnapShot.Enabled = scopeNode.IsBusy() ? false : true;
                actionRenameSnapShot.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionRenameSnapShot_Triggered);

                DevExpress.XtraBars.BarButtonItem item1 = new DevExpress.XtraBars.BarButtonItem();
                item1.Caption = ActionItemConstants.actionRenameSnapshot;
                item1.ImageIndex = 55;
                item1.Id = id;
                item1.Enabled = scopeNode.IsBusy() ? false : true;
                DiskPopUpMenu.AddItem(item1);
                id++;

                Microsoft.ManagementConsole.Action actionDeleteSnapShot = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionDeleteSnapshot, ActionItemConstants.actionDeleteSnapshot);
                actionDeleteSnapShot.ImageIndex = 79;
                parentview.SelectionData.ActionsPaneItems.Add(actionDeleteSnapShot);
                actionDeleteSnapShot.Enabled = scopeNode.IsBusy() ? false : true;
                actionDeleteSnapShot.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionDeleteSnapShot_Triggered);

                DevExpress.XtraBars.BarButtonItem item2 = new DevExpress.XtraBars.BarButtonItem();
                item2.Caption = ActionItemConstants.actionDeleteSnapshot;
                item2.ImageIndex = 56;
                item2.Id = id;
                item2.Enabled = scopeNode.IsBusy() ? false : true;
                DiskPopUpMenu.AddItem(item2);
                id++;

                if (data == eSnapShotNodeType.e_PrimarySnapshots || data == eSnapShotNodeType.e_SecondarySnapshots)
                {
                    Microsoft.ManagementConsole.Action actionConnectSnapShot = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionConnectSnapshot, ActionItemConstants.actionConnectSnapshot);
                    actionConnectSnapShot.ImageIndex = 63;
                    parentview.SelectionData.ActionsPaneItems.Add(actionConnectSnapShot);
                    actionConnectSnapShot.Enabled = scopeNode.IsBusy() ? false : true;
                    actionConnectSnapShot.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionConnectSnapShot_Triggered);

                    DevExpress.XtraBars.BarButtonItem item3 = new DevExpress.XtraBars.BarButtonItem();
                    item3.Caption = ActionItemConstants.actionConnectSnapshot;
                    item3.ImageIndex = 32;
                    item3.Id = id;
                    item3.Enabled = scopeNode.IsBusy() ? false : true;
                    DiskPopUpMenu.AddItem(item3);
                    id++;
                }

                // SnapVault Update is offered only under primary snapshots. Secondary entries stop
                // after Connect.
                if (data == eSnapShotNodeType.e_PrimarySnapshots )
                {
                    Microsoft.ManagementConsole.Action actionsnapvaultupdate = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionSnapVaultUpdate, ActionItemConstants.actionSnapVaultUpdate);
                    actionsnapvaultupdate.ImageIndex = 94;
                    parentview.SelectionData.ActionsPaneItems.Add(actionsnapvaultupdate);
                    actionsnapvaultupdate.Enabled = scopeNode.IsBusy() ? false : true;
                    actionsnapvaultupdate.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionSnapVaultUpdate_Triggered);

                    DevExpress.XtraBars.BarButtonItem item4 = new DevExpress.XtraBars.BarButtonItem();
                    item4.Caption = ActionItemConstants.actionSnapVaultUpdate;
                    item4.ImageIndex = 59;
                    item4.Id = id;
                    item4.Enabled = scopeNode.IsBusy() ? false : true;
                    DiskPopUpMenu.AddItem(item4);
                    id++;
                }
            }
        }

        /// <summary>
        /// Forwards the action pane click to the shared routine, which needs no event arguments.
        /// </summary>
        private void actionSnapVaultUpdate_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            SnapVaultUpdateTriggered();
        }
        /// <summary>
        /// Starts a SnapVault update for the focused snapshot entry. The entry's tag must be a
        /// SnapSVCStat3, its parent's tag a SnapData and its grandparent a DiskTreeNode whose tag
        /// is a VDInfo. If the grandparent is not a disk node, or its info is null, the routine
        /// returns without starting anything. The command gets an operation marked as started,
        /// carrying the disk info, the snapshot name, the parent's snapshot type and the server's
        /// host name.
        /// </summary>
        private void SnapVaultUpdateTriggered()
        {
            VDInfo vdinfo = null;
            DevExpress.XtraTreeList.Nodes.TreeListNode focusedNode = DiskTreeList.FocusedNode;

            if (focusedNode != null)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode parentnode = focusedNode.ParentNode;
                // The focused node is expected to be an entry two levels below a disk node.
                DevExpress.XtraTreeList.Nodes.TreeListNode parentofparentnode = parentnode.ParentNode;
                if (parentofparentnode is DiskTreeNode)
                {
                    vdinfo = (VDInfo)parentofparentnode.Tag;
                }
                else
                {
                    return;
                }

                if (vdinfo == null)
                    return;

                SnapSVCStat3 snapinfo = (SnapSVCStat3)focusedNode.Tag;
                // Entries without snapshot data in their tag are ignored.
                if (snapinfo != null)
                {
                    SnapData snapdata = (SnapData)parentnode.Tag;
                    SnapVaultUpdateCommand SnapVaultUpdate = new SnapVaultUpdateCommand(scopeNode.server, new SnapOperation(SDOperationType.SnapVaultUpdate, SDOperationStatus.OperationStarted, vdinfo, snapinfo.snapName, snapdata.snapType, scopeNode.server.HostName));
                    SnapVaultUpdate.Start();
                }
            }
        }

        private void gridView1_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            
        }

        /// <summary>
        /// Ends a refresh started by RefreshStart. It hides the four detail tabs and replaces the
        /// progress bar with the last refresh time. Then it shows the LUN count again and
        /// re-enables the disk list group that RefreshStart disabled.
        /// </summary>
        public void RefreshEnd()
        {
            DiskDetailsTabPage.PageVisible = false;
            SnapshotTabPage.PageVisible = false;
            OperationStatusPage.PageVisible = false;
            SpaceReclaimStatusPage.PageVisible = false;
            // Passing a non-empty string makes ShowLabelProgress hide the marquee and show this
            // text.
            ShowLabelProgress(VirtualDiskConstants.LastModifiedTimeString + " " + scopeNode.server.LastDiskRefreshTime);
            LunCountLabel.Visible = true;
            DisplayLunCount();
            
            DiskListGroup.Enabled = true;
        }
        /// <summary>
        /// Shows the number of entries in the server's LUN list, or 0 when the list is null.
        /// Example: three LUNs show as "Total LUNs: 3".
        /// </summary>
        private void DisplayLunCount()
        {
            int LunCount = 0; 
            if (scopeNode.server.Lunlist != null)
            {
                LunCount = scopeNode.server.Lunlist.Count;
            }

            LunCountLabel.Text = "Total LUNs: " + LunCount.ToString();
        }

        /// <summary>
        /// Starts a refresh. It does nothing once the control is disposed or the view is closed. It
        /// empties the LUN list in place, hides the count, clears the selection data and
        /// repopulates the controls from the emptied list. Then it disables the disk list group and
        /// starts the marquee until RefreshEnd runs.
        /// </summary>
        public void RefreshStart()
        {
            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("RefreshStart:: Control already disposed");
                return;
            }

            // The list is cleared rather than replaced, so PopulateControls and DisplayLunCount
            // keep working on the same list object.
            if (scopeNode.server.Lunlist != null)
            {
                scopeNode.server.Lunlist.Clear();
            } 
            
            LunCountLabel.Visible = false;
            parentview.SelectionData.Clear();

            PopulateControls(scopeNode.server.Lunlist);
            DiskListGroup.Enabled = false;
            // An empty string is the signal that shows the marquee progress bar.
            ShowLabelProgress("");
        }
        /// <summary>
        /// Switches between two displays. An empty string shows a titled marquee progress bar and
        /// blanks the label. Any other text hides the bar and shows the text in the label. When
        /// called off the UI thread, the method posts itself back with BeginInvoke and does not
        /// wait, and the disposed and closed checks run again when the posted call executes.
        /// </summary>
        private void ShowLabelProgress(string s)
        {
            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("ShowLabelProgress:: Control already disposed");
                return;
            }

            if (InvokeRequired == false)
            {
                if (s.Length == 0)
                {
                    ProgressBarCtrl.Visible = true;
                    ProgressBarCtrl.Properties.ShowTitle = true;
                    ProgressBarCtrl.Text = VirtualDiskConstants.RefreshString;
                    ProgressBarCtrl.Properties.MarqueeAnimationSpeed = 100;
                    ProgressBarCtrl.Show();
                    RefreshLabel.Text = "";
                }
                else
                {
                    ProgressBarCtrl.Visible = false;
                    ProgressBarCtrl.Hide();
                    RefreshLabel.Text = s;
                }
            }
            else
            {
                // BeginInvoke queues the call on the control's thread and returns at once, so a
                // background caller is never blocked.
                ShowLabelProgressDelegate d = new ShowLabelProgressDelegate(ShowLabelProgress);
                this.BeginInvoke(d, new object[] { s });
            }
        }

        
        private void SnapDriveDiskRootCtrl_CursorChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Expanding a snapshot folder reloads its snapshot list first. While the scope node is
        /// busy or bCreateSnap is set, the existing children are shown unchanged.
        /// </summary>
        private void DiskTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (((e.Node) is SnapTreeNode) && (!scopeNode.IsBusy())&& !bCreateSnap)
            {
                RefreshSnapShotList((SnapTreeNode)(e.Node),null);
            }
        }

        /// <summary>
        /// Applies new mount points after a disk operation. It looks only at top-level tree nodes
        /// and takes the first one whose disk serial number matches the operation's disk. It stores
        /// the mount points on that node's VDInfo, marks them modified and rewrites the name and
        /// mount point cells. Then it focuses the node and refreshes the details pane. If no node
        /// matches, or the match is not a DiskTreeNode, nothing changes.
        /// </summary>
        public void SetVolumeMountPoints(DiskOperation op)
        {
            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("SetVolumeMountPoints:: Control already disposed");
                return;
            }

            
            if (op == null)
                return;

            string mountpoints = op.VirtualDiskInfo.MountPoints;
           
            DevExpress.XtraTreeList.Nodes.TreeListNode FoundNode = null;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in DiskTreeList.Nodes)
            {
                // Nodes whose tag is null are skipped by the null test.
                VDInfo ldiskInfo = (VDInfo)(node.Tag);
                if ((ldiskInfo != null) && (ldiskInfo.szDiskSerialNum == op.VirtualDiskInfo.szDiskSerialNum))
                {
                    FoundNode = node;
                    break;
                }
            }

            VDInfo vdInfo = null;
            if (FoundNode != null && (FoundNode is DiskTreeNode))
            {
                vdInfo = (VDInfo)(FoundNode.Tag);
                vdInfo.MountPoints = mountpoints;
                vdInfo.bMountPointModified = true;
                // Cell values are written with SetValue on the column objects looked up by name,
                // so the row updates without a reload.
                DevExpress.XtraTreeList.Columns.TreeListColumn columnToSort = DiskTreeList.Columns["VirtualDiskName"];
                object colName = columnToSort;
                object vdName = vdInfo.VirtualDiskName;
                FoundNode.SetValue(colName, vdName);
                DevExpress.XtraTreeList.Columns.TreeListColumn columnToSort1 = DiskTreeList.Columns["Mount Point"];
                colName = columnToSort1;
                vdName = vdInfo.szMountPoints;
                FoundNode.SetValue(colName, vdName);
                // From here vdInfo refers to the operation's disk info, so the details pane shows
                // that object and not the tree node's copy.
                vdInfo = op.VirtualDiskInfo;
                DiskTreeList.FocusedNode = FoundNode;
                DiskTreeList.SetFocusedNode(FoundNode); 
                SetDiskDetails(vdInfo);
            }
        	
        }

      

        /// <summary>
        /// Each of these Enter and click handlers sets its own control's cursor back to the arrow.
        /// </summary>
        private void DiskTreeList_Enter(object sender, EventArgs e)
        {
            DiskTreeList.Cursor = Cursors.Arrow;
        }

        private void DiskTreeList_MouseClick(object sender, MouseEventArgs e)
        {
            DiskTreeList.Cursor = Cursors.Arrow;
        }

        private void DiskRootTabControl_Enter(object sender, EventArgs e)
        {
            DiskRootTabControl.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        private void DiskDetailsGrid_Enter(object sender, EventArgs e)
        {
            DiskDetailsGrid.Cursor = Cursors.Arrow;
        }

        private void snapGrid_Enter(object sender, EventArgs e)
        {
            snapGrid.Cursor = Cursors.Arrow;
        }

        private void operationStatusControl_Enter(object sender, EventArgs e)
        {
            operationStatusControl.Cursor = Cursors.Arrow;
        }

        private void OperationStatusPanel_Enter(object sender, EventArgs e)
        {
            OperationStatusPanel.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// When the tree's built-in menu opens, it finds the first item captioned "Column Chooser",
        /// makes it visible and routes its click to item_Click.
        /// </summary>
        private void DiskTreeList_ShowTreeListMenu(object sender, TreeListMenuEventArgs e)
        {
           foreach (DevExpress.Utils.Menu.DXMenuItem it in e.Menu.Items)
            {
                if (it.Caption == "Column Chooser")
                {
                    it.Visible = true;
                    it.Click+=new EventHandler(item_Click);
                    break;
                }
            }
            
        }

        /// <summary>
        /// Shows the tree's customization form at the mouse position and keeps it on top. It also
        /// hooks the form's closing, so closing the form counts as a layout change and saves the
        /// layout.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            if (DiskTreeList.CustomizationForm != null)
            {
                DiskTreeList.CustomizationForm.Location = Cursor.Position;
                DiskTreeList.CustomizationForm.Show();
                DiskTreeList.CustomizationForm.TopMost = true; 
                DiskTreeList.CustomizationForm.FormClosing += new FormClosingEventHandler(CustomizationForm_FormClosing);
            }
        }

     
        /// <summary>
        /// The flag is set before SaveControlLayOut runs.
        /// </summary>
        private void CustomizationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            LayoutModified = true;
            SaveControlLayOut();
        }

        /// <summary>
        /// Shows the custom popup on a plain right click, with no modifier keys held, while the
        /// tree is in its regular state. The click must land on a cell, a column header, a column
        /// edge or a row indicator.
        /// </summary>
        private void DiskTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            DevExpress.XtraTreeList.TreeList tl = sender as DevExpress.XtraTreeList.TreeList;

            if (e.Button == MouseButtons.Right &&
                Control.ModifierKeys == Keys.None &&
                tl.State == DevExpress.XtraTreeList.TreeListState.Regular)
            {
                System.Drawing.Point p = tl.PointToClient(Control.MousePosition);
                DevExpress.XtraTreeList.TreeListHitInfo info = tl.CalcHitInfo(p);

                if (((info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell) ||
                    (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Column) ||
                    (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnEdge)) ||
                    (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.RowIndicator))
                {
                    int topRowIndex = tl.TopVisibleNodeIndex;
                    // The hit node is focused before the popup opens, so DiskPopUpMenu_BeforePopup
                    // works with the node that was clicked.
                    tl.FocusedNode = info.Node;
                    DiskPopUpMenu.ShowPopup(Control.MousePosition);
                }
            }
        }

        private void DiskPopUpMenu_CloseUp(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Rechecks the menu items' enabled state just before the popup opens, because the busy
        /// state may have changed since the items were built. Disk nodes are handled by
        /// SetDiskMenuItems. Snapshot folder nodes enable every item unless the scope node is busy.
        /// Snapshot entries do the same, but also keep Restore disabled on a boot or system disk.
        /// Other nodes, and no focus at all, leave the items as they are.
        /// </summary>
        private void DiskPopUpMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode focusedNode = DiskTreeList.FocusedNode;
            VDInfo vdInfo;
            if ((focusedNode != null) && (focusedNode is DiskTreeNode))
            {
                vdInfo = (VDInfo)focusedNode.Tag;
                SetDiskMenuItems(vdInfo);
            }
            else if ((focusedNode != null) && (focusedNode is SnapTreeNode))
            {
                foreach (DevExpress.XtraBars.BarButtonItem item in DiskBarManager.Items)
                {
                   if (scopeNode.IsBusy())
                        item.Enabled = false;
                   else
                       item.Enabled = true;
                } 
            }
            else if ((focusedNode != null) && (focusedNode is SnapTreeListNode))
            {
                // A snapshot entry's grandparent is the disk node that holds the boot or system
                // flag.
                DevExpress.XtraTreeList.Nodes.TreeListNode parent = focusedNode.ParentNode.ParentNode;
                bool bsystemdisk = false;
                VDInfo vdinfo1 = null;
                if (parent != null && (parent is DiskTreeNode))
                    vdinfo1 = (VDInfo)parent.Tag;

                if (vdinfo1 != null)
                    bsystemdisk = vdinfo1.bBootOrSystemDisk;

                foreach (DevExpress.XtraBars.BarButtonItem item in DiskBarManager.Items)
                {
                    LogUtility.WriteLog("snaplist menu items are = " + item.Caption);
                    // Restore is identified by its caption, because the item Ids shift depending
                    // on which items were added.
                    if (scopeNode.IsBusy() || (bsystemdisk && item.Caption == ActionItemConstants.actionRestoreSnapshot ))
                        item.Enabled = false;
                    else
                        item.Enabled = true;
                }
            }
        }

        /// <summary>
        /// While the column chooser is open, every column can be moved except "Disk
        /// Identification". When it closes, every column is locked again, so reordering is possible
        /// only during customization.
        /// </summary>
        private void DiskTreeList_ShowCustomizationForm(object sender, EventArgs e)
        {
            foreach (TreeListColumn col in DiskTreeList.Columns)
            {
                if (col.Caption == "Disk Identification")
                {
                    col.OptionsColumn.AllowMove = false;
                }
                else
                {
                    col.OptionsColumn.AllowMove = true;
                }
            }
        }

        private void DiskTreeList_HideCustomizationForm(object sender, EventArgs e)
        {
            foreach (TreeListColumn col in DiskTreeList.Columns)
            {
                col.OptionsColumn.AllowMove = false;
            }
        }

        /// <summary>
        /// Converts a size string into bytes. It takes the text before the first TB, GB or MB
        /// marker, checked in that order, and multiplies it by the matching power of 1024. Example:
        /// "2 GB" gives 2 × 1024³ = 2147483648. A string with none of these markers returns 0. A
        /// parse failure shows the error message and also returns 0.
        /// </summary>
        private double Convert2Bytes(string szSizeVal)
        {
            double val = 0.0;
            double ival = 0.0;
            try
            {
                int ind = 0;
                string szValue = "";
                if (szSizeVal.Contains("TB"))
                {
                    ind = szSizeVal.IndexOf("TB");
                    szValue = szSizeVal.Substring(0, ind);
                    ival = Convert.ToDouble(szValue);
                    val = ival * 1024.0 * 1024.0 * 1024.0 * 1024.0;
                }
                else if (szSizeVal.Contains("GB"))
                {
                    ind = szSizeVal.IndexOf("GB");
                    szValue = szSizeVal.Substring(0, ind);
                    ival = Convert.ToDouble(szValue);
                    val = ival * 1024.0 * 1024.0 * 1024.0;
                }
                else if (szSizeVal.Contains("MB"))
                {
                    ind = szSizeVal.IndexOf("MB");
                    szValue = szSizeVal.Substring(0, ind);
                    ival = Convert.ToDouble(szValue);
                    val = ival * 1024.0 * 1024.0;
                }

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBoxEx.Show(ex.Message);
                val = 0.0;
            }
           return val;
        }

        /// <summary>
        /// Custom ordering for the LUN Size column only. Other columns, and rows where either value
        /// is null, keep the default comparison. Both values are compared as bytes, so "512 MB"
        /// (536870912) sorts before "1 GB" (1073741824), while plain text order would put "1 GB"
        /// first. Values without a unit convert to 0, so they compare equal to each other and below
        /// every sized value.
        /// </summary>
        private void DiskTreeList_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            if (e.Column.Caption != "LUN Size")
                return;

            try
            {
                if (e.NodeValue1 == null)
                {
                    return;
                }
                if (e.NodeValue2 == null)
                {
                    return;
                }

                double val1 = Convert2Bytes(e.NodeValue1.ToString());
                double val2 = Convert2Bytes(e.NodeValue2.ToString());

                if (val1 < val2)
                {
                    e.Result = -1;
                }
                else if (val1 > val2)
                {
                    e.Result = 1;
                }
                else
                {
                    e.Result = 0;
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBoxEx.Show(ex.Message);
            }

        }

        /// <summary>
        /// When disposing, disposes the components container if there is one, then lets the base
        /// class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
