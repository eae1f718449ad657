/*
 * Builds and maintains the DevExpress tree of virtual disks (LUNs) for a server's MMC form view,
 * along with the detail grids for the selected disk or snapshot and the node icons that track
 * running operations. PopulateControls rebuilds every root node from a buffer, while
 * InsertVirtualDisk appends a single disk, or a placeholder, and adds it to the server's LUN list.
 * Both call CreateSnapNodes to hang snapshot category children under each disk. Public entry
 * points first move onto the UI thread through Invoke, and return early once the control is
 * disposed or the scope node reports its view closed. Each disk root node carries its VDInfo in
 * Tag, which SetDiskDetails, SetOperationIcon and GetSelectedDiskNode read back later.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using Microsoft.ManagementConsole;
using SDManagedInterfaces;
using SDManagedResources;
using DevExpress.XtraEditors;

namespace SnapDriveSnapIn
{
    public partial class SnapDriveDiskRootCtrl : UserControl, IFormViewControl
    {
        #region Public Interface Functions

        /// <summary>
        /// Rebuilds the whole tree from vdBuffer, one root node per VDInfo in list order, then
        /// focuses the first root, shows its details and action items, and outside disk-root mode
        /// picks the visible tab pages from any operation running on that disk. Any exception is
        /// shown to the user in a message box instead of being rethrown.
        /// </summary>
        public void PopulateControls(List<VDInfo> vdBuffer)
        {
            try
            {

                // When called from a worker thread, the same method is re-entered on the UI thread
                // through the control's synchronous Invoke, and the outer call returns so the body
                // runs only once.
                if (DiskTreeList.InvokeRequired)
                {
                    Invoke(new PopulateControlDelegate(PopulateControls), new object[] { vdBuffer });
                    return;
                }

                // Callbacks can still arrive after the view is closed, and touching a disposed
                // control would throw, so this case is logged and ignored.
                if (IsDisposed || scopeNode.bViewClosed)
                {
                    LogUtility.WriteLog("PopulateControls:: Control already disposed");
                    return;
                }
                // A null or empty buffer clears the tree and disables the status bar.
                if (vdBuffer == null || vdBuffer.Count == 0)
                {
                    DiskTreeList.Nodes.Clear();
                    DisableStatusBarControls();
                    return;
                }
                // The header text depends on the mode; in disk-root mode it names the server whose
                // LUNs are listed.
                if(bDiskRootMode)
                    HeaderLabel.Text = "LUNs mapped to the server " + scopeNode.server.ServerName +  " are listed below. Expand the disk view to display the list of Snapshot copies.";
                else 
                    HeaderLabel.Text = "Expand the disk view to display the list of Snapshot copies.";
                // Old roots are cleared first so a refresh replaces the tree rather than appending
                // duplicates, and the horizontal scroll is reset to the left edge.
                DiskTreeList.ClearNodes();
                DiskTreeList.LeftCoord = 0;
                // Appends are batched between BeginUnboundLoad and EndUnboundLoad so the tree does
                // not redraw after each node; the two calls belong together.
                DiskTreeList.BeginUnboundLoad();
                
                int i = 0;
                foreach (VDInfo info in vdBuffer)
                {
                    // Marks the disk as shown. SetDiskDetails does nothing for a disk whose flag
                    // is not set, and SetOperationIcon only matches disks that have it.
                    info.bInitialized = true;
                    // Only the first mount point in the buffer is read; an empty buffer leaves the
                    // string empty.
                    List<MountInfo> miBuffer = info.MountInfoBuffer;
                    string szMountPoint = "";
                    if (miBuffer.Count != 0)
                    {
                        szMountPoint = miBuffer[0].szMountPoint;
                        LogUtility.WriteLog("PopulateControls -" + szMountPoint);
                    }
                    int imageIndex = 0;
                    int selectedIndex = 0;
                    // Both the normal and the selected image index are filled by reference from
                    // the disk's own state.
                    info.GetImageIndex(ref imageIndex, ref selectedIndex);
                    string szSnapMirStatus = "No";
                    if (info.bSnapMirSrc)
                        szSnapMirStatus = "Yes";
                    string szLunRestoreStatus = "";
                    // Restore status mapping: -1 gives "Normal", a positive value such as 40 gives
                    // "Percentage Completed 40", and 0 or any other negative value leaves the cell
                    // empty.
                    if (info.iLunRestoreStatus == -1)
                        szLunRestoreStatus = "Normal";
                    else if (info.iLunRestoreStatus > 0)
                        szLunRestoreStatus = String.Format("Percentage Completed {0}", info.iLunRestoreStatus);
                    // The CSV cell reads "Yes" only when the server has CSV enabled and this disk
                    // is a CSV disk; either condition alone gives "No".
                    string szCSVStatus = "No";
                    if (scopeNode.server.CSVEnabled == true && info.bCSVDisk )
                    {
                        szCSVStatus = "Yes";
                    }
                    // Expansion is turned off only for a Hyper-V passthrough disk seen from a
                    // physical machine, which is the same case in which CreateSnapNodes adds no
                    // children; the icon-type test leaves the flag false.
                    bool DisableExpandingNode = false;
                      if ( info != null && ( info.GetIconType() == 8 )  ) {
                          DisableExpandingNode = false;
                    }
                          if ( info != null && ( info.bHyperVPassthrough == true && scopeNode.server.SystemType == SDManagedInterfaces.SnapDriveServer.strTypePhysicalMachine  )) {
                               DisableExpandingNode = true;
                          }
                    // The CSV branch appends one extra trailing cell holding the CSV status; every
                    // other cell is the same as in the else branch. Cells are filled by position,
                    // so their order must follow the tree's column order.
                    if (scopeNode.server.CSVEnabled == true && info.bCSVDisk)
                    {
                        // A null parent makes this a root node.
                        TreeListNode virtualDiskRootNode = DiskTreeList.AppendNode(new object[] { info.VirtualDiskName,
                                                                                                  info.szFilerName,
                                                                                                  info.szFilerName + ":" + info.szFilerDiskPath  ,
                                                                                                  GetDiskSize(info),
                                                                                                  info.szVolumeName,
                            //For Ontap 8.0 mode, windows driver doesn't give us mount point
                           //information  via SDFLTR interface so display backing snap path
                                                                                                  info.szMountPoints,
                                                                                                  info.szBackedBySnapPath,
                                                                                                  szSnapMirStatus,
                                                                                                  info.VirtualDiskType,
                                                                                                  info.szDiskSerialNum,
                                                                                                  DiskPartitionType.ToString(info.eLUNPartitionStyle),
                                                                                                  szLunRestoreStatus,
                                                                                                  info.szRdmFileName,
                                                                                                  info.szDataStoreName,
                                                                                                  info.szLunDescription,
                                                                                                  szCSVStatus
                                                                                                }, null);
                        // The VDInfo is stored in Tag so selection, detail and icon code can
                        // recover the disk from the node.
                        virtualDiskRootNode.Tag = info;
                        virtualDiskRootNode.SelectImageIndex = selectedIndex;
                        virtualDiskRootNode.ImageIndex = imageIndex;

                        // Setting HasChildren shows the expand button even before any child is
                        // attached.
                        virtualDiskRootNode.HasChildren = !DisableExpandingNode;

                        LogUtility.WriteLog("PopulateControls " + info.VirtualDiskName);
                       
                        // Attaches the snapshot category nodes under this disk.
                        CreateSnapNodes(virtualDiskRootNode, info);


                    }
                    else
                    {
                        // Non-CSV disks fill the same cells minus the final CSV status cell.
                        TreeListNode virtualDiskRootNode = DiskTreeList.AppendNode(new object[] { info.VirtualDiskName,
                                                                                                  info.szFilerName,
                                                                                                  info.szFilerName + ":" + info.szFilerDiskPath  ,
                                                                                                  GetDiskSize(info),
                                                                                                  info.szVolumeName,
                            //For Ontap 8.0 mode, windows driver doesn't give us mount point
                           //information  via SDFLTR interface so display backing snap path
                                                                                                  info.szMountPoints,
                                                                                                  info.szBackedBySnapPath,
                                                                                                  szSnapMirStatus,
                                                                                                  info.VirtualDiskType,
                                                                                                  info.szDiskSerialNum,
                                                                                                  DiskPartitionType.ToString(info.eLUNPartitionStyle),
                                                                                                  szLunRestoreStatus,
                                                                                                  info.szRdmFileName,
                                                                                                  info.szDataStoreName,
                                                                                                  info.szLunDescription
                                                                                                }, null);
                        virtualDiskRootNode.Tag = info;
                        virtualDiskRootNode.SelectImageIndex = selectedIndex;
                        virtualDiskRootNode.ImageIndex = imageIndex;
                        virtualDiskRootNode.HasChildren = !DisableExpandingNode;

                        LogUtility.WriteLog("PopulateControls " + info.VirtualDiskName);

                        CreateSnapNodes(virtualDiskRootNode, info);
                    }



                    i++;
                }

                // Ends the batch opened before the loop, letting the tree lay out and draw all
                // appended nodes at once.
                DiskTreeList.EndUnboundLoad();

                // By default show the properties of the first LUN
                // as soon as the LUN are refreshed
                if (DiskTreeList.Nodes.Count > 0)
                {
                    // The first root is focused both through the properties and through
                    // SetFocusedNode, so its details are shown immediately after a refresh without
                    // the user clicking.
                    if (DiskTreeList.Nodes[0] != null)
                    {
                        DiskTreeList.FocusedNode = DiskTreeList.Nodes[0];
                        DiskTreeList.FocusedColumn = DiskTreeList.Columns[0];
                        DiskTreeList.SetFocusedNode(DiskTreeList.Nodes[0]);

                        // The display text of the VirtualDiskName column on the first node is the
                        // name passed to AddDiskActionItems.
                        DevExpress.XtraTreeList.Columns.TreeListColumn VirtualDisk = DiskTreeList.Columns["VirtualDiskName"];
                        SetDiskDetails((VDInfo)DiskTreeList.Nodes[0].Tag);
                        AddDiskActionItems(DiskTreeList.Nodes[0].GetDisplayText(VirtualDisk), (VDInfo)DiskTreeList.Nodes[0].Tag);

                        // set the operation status to be shown based on the operation
                        if (!DiskRootMode)
                        {
                            // FindDiskOperation looks up an operation for this host and disk and
                            // returns its parent through the out parameter; null means nothing is
                            // running on the disk.
                            SDOperationProgress parentOperation = null;
                            // check if any operations are running on the virtual disk
                            DiskOperation operation = SDOperationProgressHolder.GetUniqueInstance().FindDiskOperation(scopeNode.server.HostName, (VDInfo)DiskTreeList.Nodes[0].Tag, out parentOperation);
                            // A create or connect in progress hides the detail, snapshot and
                            // space-reclaim pages, leaving only the operation status page visible.
                            if (operation != null &&
                                (((operation is DiskCreateOperation) || (operation is DiskConnectOperation))))
                            {
                                DiskDetailsTabPage.PageVisible = false;
                                SnapshotTabPage.PageVisible = false;
                                SpaceReclaimStatusPage.PageVisible = false;
                                OperationStatusPage.PageVisible = true;
                            }
                            else if (operation != null && operation is SpaceReclaimOperation)
                            {
                                // Space reclaim: the message comes from resources and depends on
                                // whether the run was aborted, and the bar runs from 0 to 100 with
                                // dwProgress as its current value.
                                SpaceReclaimOperation spaceReclaimOperation = (SpaceReclaimOperation)operation;
                                if (spaceReclaimOperation.bAborted)
                                {
                                    string strMessage = SDResourceAccessor.GetString(MessageConstants.IDS_SPACERECLAIMER_ABORT);
                                    labelProgressMessage.Text = strMessage;
                                }
                                else
                                {
                                    string strMessage = SDResourceAccessor.GetString(MessageConstants.IDS_SPACERECLAIMER_PROGRESS);
                                    labelProgressMessage.Text = strMessage;
                                }
                                DiskDetailsTabPage.PageVisible = true;
                                SpaceReclaimStatusPage.PageVisible = true;

                                DiskRootTabControl.SelectedTabPage = SpaceReclaimStatusPage;

                                progressBarControl.Properties.Minimum = 0;
                                progressBarControl.Properties.Maximum = 100;
                                progressBarControl.EditValue = spaceReclaimOperation.dwProgress;
								LogUtility.WriteLog("edit value is " + spaceReclaimOperation.dwProgress.ToString());
                                progressBarControl.Refresh();

                                // Updates node images to reflect the operation's type and status.
                                SetOperationIcon(operation);
                            }
                            else if (operation != null && (operation is DiskOperation))
                            {
                                // Any other disk operation shows details plus operation status.
                                // The status tree is built only once, with a node label that
                                // depends on the mode, and that page is then selected.
                                DiskDetailsTabPage.PageVisible = true;
                                SnapshotTabPage.PageVisible = false;
                                SpaceReclaimStatusPage.PageVisible = false;
                                OperationStatusPage.PageVisible = true;
                                if (!operationStatusControl.Initialized)
                                {
                                    operationStatusControl.InitializeTreeView(operation, parentOperation, bDiskRootMode == true ? "DiskRootNode" : "DiskNode");
                                }
                                SetOperationIcon(operation);
                                DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                            }
                            else
                            {
                                // With no operation on the disk, only the details page stays
                                // visible.
                                DiskDetailsTabPage.PageVisible = true;
                                SnapshotTabPage.PageVisible = false;
                                SpaceReclaimStatusPage.PageVisible = false;
                                OperationStatusPage.PageVisible = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                // The finally block also runs after the early returns above, so the horizontal
                // scroll is reset on every path.
                DiskTreeList.LeftCoord = 0;
            }
        }
        /// <summary>
        /// Adds a single disk root to the tree. When bDummy is true it inserts a placeholder node
        /// for op instead; otherwise it removes any placeholder, appends the real disk, records it
        /// in the server's Lunlist and updates the LUN count.
        /// </summary>
        public void InsertVirtualDisk(VDInfo info, SDOperation op, bool bDummy)
        {
            TreeListNode virtualDiskRootNode = null;
            try
            {
                if (DiskTreeList.InvokeRequired)
                {
                    // Marshals onto the UI thread through the tree's Invoke, with the same three
                    // arguments, and returns after the synchronous call.
                    DiskTreeList.Invoke(new InsertVirtualDiskDelegate(InsertVirtualDisk), new object[] { info, op, bDummy });
                    return;
                }
                if (IsDisposed || scopeNode.bViewClosed)
                {
                    LogUtility.WriteLog("InsertVirtualDisk:: Control already disposed");
                    return;
                }
                // The placeholder path hands both the info and the operation to InsertDummyNode
                // and adds nothing else.
                if (bDummy == true)
                {
                    InsertDummyNode(info, op);
                    return;
                }
                // The placeholder is removed before the null check, so a call with null info still
                // clears it and then adds nothing.
                DeleteDummyNode(false);
                if (info == null)
                    return;
                // Batches the node appends until EndUnboundLoad below.
                DiskTreeList.BeginUnboundLoad();
                
                List<MountInfo> miBuffer = info.MountInfoBuffer;
                string szMountPoint = "";
                if (miBuffer.Count != 0)
                {
                    szMountPoint = miBuffer[0].szMountPoint;
                }
                string szSnapMirStatus = "No";
                if (info.bSnapMirSrc)
                    szSnapMirStatus = "Yes";
                string szLunRestoreStatus = "";
                if (info.iLunRestoreStatus == -1)
                    szLunRestoreStatus = "Normal";
                else if (info.iLunRestoreStatus > 0)
                    szLunRestoreStatus = String.Format("Percentage Completed {0}", info.iLunRestoreStatus);
                    
               int imageIndex = 0; 
               int selectedIndex = 0;
               
               // Nothing in this method sets the flag to true, so HasChildren below is set to true
               // for every inserted disk.
               bool DisableExpandingNode = false;
               
               if ( info != null && ( info.GetIconType() == 8 ) )
               {
                     DisableExpandingNode = false;
               }
               // Fills both image indices by reference from the disk's state.
               info.GetImageIndex(ref imageIndex, ref selectedIndex);

               // The trailing cell is the literal "Yes" because this branch's condition is the
               // same rule that makes the CSV status "Yes" in PopulateControls.
               if (scopeNode.server.CSVEnabled == true && info.bCSVDisk)
               {
                     // Cells are filled by position, in the column order PopulateControls uses.
                     virtualDiskRootNode = DiskTreeList.AppendNode(new object[] { info.VirtualDiskName,
                                                                                info.szFilerName,
                                                                                info.szFilerName+":"+info.szFilerDiskPath  ,
                                                                                GetDiskSize(info),
                                                                                info.szVolumeName,
                        //For Ontap 8.0 mode, windows driver doesn't give us mount point
                       //information  via SDFLTR interface so display backing snap path
                                                                                info.szMountPoints,
                                                                                info.szBackedBySnapPath ,
                                                                                szSnapMirStatus,
                                                                                info.VirtualDiskType,
                                                                                info.szDiskSerialNum,
                                                                                DiskPartitionType.ToString(info.eLUNPartitionStyle),
                                                                                szLunRestoreStatus,
                                                                                info.szRdmFileName,
                                                                                info.szDataStoreName,
                                                                                info.szLunDescription,
                                                                                "Yes"
                                                                              },
                                                                                null);
                     
               }
               else
               {
                     // Non-CSV disks fill the same cells without the trailing CSV cell.
                     virtualDiskRootNode = DiskTreeList.AppendNode(new object[] { info.VirtualDiskName,
                                                                                info.szFilerName,
                                                                                info.szFilerName+":"+info.szFilerDiskPath  ,
                                                                                GetDiskSize(info),
                                                                                info.szVolumeName,
                        //For Ontap 8.0 mode, windows driver doesn't give us mount point
                       //information  via SDFLTR interface so display backing snap path
                                                                                info.szMountPoints,
                                                                                info.szBackedBySnapPath ,
                                                                                szSnapMirStatus,
                                                                                info.VirtualDiskType,
                                                                                info.szDiskSerialNum,
                                                                                DiskPartitionType.ToString(info.eLUNPartitionStyle),
                                                                                szLunRestoreStatus,
                                                                                info.szRdmFileName,
                                                                                info.szDataStoreName,
                                                                                info.szLunDescription
                                                                              },
                                                                                null);
               }
                // Add the children nodes of snap view and snap mirror
                virtualDiskRootNode.Tag = info;
                // Uses the images computed from the disk's state for both selected and unselected
                // display.
                virtualDiskRootNode.SelectImageIndex = selectedIndex;
                virtualDiskRootNode.ImageIndex = imageIndex;
                virtualDiskRootNode.HasChildren = !DisableExpandingNode;


                // Adds the snapshot category children under the new disk.
                CreateSnapNodes(virtualDiskRootNode, info);

                DiskTreeList.EndUnboundLoad();

                // The disk joins the server's LUN list only after its node exists, and the count
                // is redisplayed afterward so it includes the new disk.
                scopeNode.server.Lunlist.Add(info);

                DisplayLunCount();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds the key/value table for one disk, binds it to DiskDetailsGrid and selects the
        /// details tab. Null info hides the tab, and a disk whose bInitialized flag is not set
        /// leaves the grid as it was.
        /// </summary>
        public void SetDiskDetails(VDInfo info)
        {
            try
            {
                if (DiskDetailsGrid.InvokeRequired)
                {
                    // Re-enters on the UI thread through the grid's Invoke and returns after the
                    // synchronous call.
                    DiskDetailsGrid.Invoke(new SetDiskDetailsDelegate(SetDiskDetails), new object[] {info });
                     return;
                }
                // Logging happens before the disposal check, with an empty suffix when info is
                // null.
                LogUtility.WriteLog("SetDiskDetails " + (info != null ? info.szFilerDiskPath + info.szVolumeName : ""));
                if (IsDisposed || scopeNode.bViewClosed)
                {
                    LogUtility.WriteLog("SetDiskDetails:: Control already disposed");
                    return;
                }
                
                if (info == null)
                {
                    DiskDetailsTabPage.PageVisible = false;
                    return;
                }

                if ( !info.bInitialized )
                {
                    return;
                }
                
                if (info.szDiskSerialNum == null || info.szDiskSerialNum.Length == 0)
                {
                    DiskDetailsTabPage.PageVisible = false;
                }

                // The details page is made visible and selected before the table is built.
                DiskDetailsTabPage.PageVisible = true;
                DiskRootTabControl.SelectedTabPage = DiskDetailsTabPage;

                List<MountInfo> miBuffer = info.MountInfoBuffer;
                string szMountPoint = "";
                if (miBuffer.Count != 0)
                {
                    szMountPoint = miBuffer[0].szMountPoint;
                }

                string szSnapMirStatus = "No";
                if (info.bSnapMirSrc)
                    szSnapMirStatus = "Yes";
                string szLunRestoreStatus = "";
                if (info.iLunRestoreStatus == -1)
                    szLunRestoreStatus = "Normal";
                else if (info.iLunRestoreStatus > 0)
                    szLunRestoreStatus = String.Format("Percentage Completed {0}", info.iLunRestoreStatus);
                string szCSVStatus = "No";
                if (scopeNode.server.CSVEnabled == true && info.bCSVDisk)
                {
                    szCSVStatus = "Yes";
                }
                // Two-column table: Key is read-only and Value is editable, matching the AllowEdit
                // settings on the grid columns below.
                DataTable table = new DataTable("Details");
                DataColumn column = new DataColumn("Key");
                column.Caption = "Key";
                column.ReadOnly = true;
                // Add the columns to the table.
                table.Columns.Add(column);

                column = new DataColumn("Value");
                column.Caption = "Value";
                column.ReadOnly = false;
                // Add the columns to the table.
                table.Columns.Add(column);
                // Column widths are a 25/75 split of the grid width using integer division; a
                // 400-pixel grid gives 100 and 300, and a 399-pixel grid gives 99 and 299.
                int totalDiskGridWidth = DiskDetailsGrid.Width;
                // PopulateColumns creates the grid columns from the table schema, and it must run
                // before the columns can be fetched by name.
                DiskDetailsView.PopulateColumns(table);
                // Fix the width of the first column
                GridColumn colKey = DiskDetailsView.Columns["Key"];
                colKey.OptionsColumn.AllowEdit = false;
                colKey.Width = (totalDiskGridWidth * 25) / 100;
                colKey.AppearanceCell.ForeColor = SystemColors.InactiveCaption;

                // Fix the width of the second column
                GridColumn colValue = DiskDetailsView.Columns["Value"];
                colValue.OptionsColumn.AllowEdit = true;
                colValue.Width = (totalDiskGridWidth * 75) / 100;
                string MountPointType = VirtualDiskConstants.VolumeMountPoint;
                if (szMountPoint.Length < 1)
                    szMountPoint = szMountPoint + ":\\";
                // Passthrough applies on a physical machine with the Hyper-V role or inside a
                // Hyper-V virtual machine. The row is added only when the disk is also
                // passthrough, so its value is always "Yes".
                bool IsDiskPassthrough = false;
                if (scopeNode.server.HyperVRoleEnabled && scopeNode.server.SystemType == SnapDriveServer.strTypePhysicalMachine)
                {
                       IsDiskPassthrough = true;
                }
                else if (scopeNode.server.SystemType == SnapDriveServer.strHyperVTypeVirtualMachine)
                {
                       IsDiskPassthrough = true;
                }
                if (IsDiskPassthrough && info.bHyperVPassthrough  )
                {
                     table.Rows.Add(new object[] { VirtualDiskConstants.HyperVPassthrough + ":", info.bHyperVPassthrough ? "Yes" : "No"});
                }
                
                // VM names are joined with commas, with no spaces; VMs A and B give "A,B", and
                // more than one VM switches the label to its plural form.
                if (scopeNode.server.HyperVRoleEnabled)
                {
                       string vmNames = "";
                       int VMCounter  = 0; 

                       if ( info.vmInfoArray != null) {
                                 for (int counter = 0; counter < info.vmInfoArray.Count ; counter++) {
                                        if (counter != 0) vmNames += ",";
                                        vmNames += info.vmInfoArray[counter].szName ;
                                 }
                                 VMCounter = info.vmInfoArray.Count ; 

                       } else {
                       
                                  LogUtility.WriteLog("vmInfoArray is null" + scopeNode.server.HostName );
                       }

                       String strHyperVDetailsValue = "Hyper-V VM Name"; 
                       if (VMCounter > 1) {
                           strHyperVDetailsValue= "Hyper-V VMs Name"; 
                       }
                        // The VHD row appears only when a VHD is present, so its value is always
                        // "Yes".
                        if ( info.bHypervVHDPresent  ) {
                              table.Rows.Add(new object[] { VirtualDiskConstants.HyperVVHDPresent + ":", info.bHypervVHDPresent ? "Yes" : "No"});
                        }
                        if (vmNames.Length > 0 ) {
                              table.Rows.Add(new object[] { strHyperVDetailsValue + ":", vmNames});
                        }
                }

                // The mount point row is skipped when the string is null or empty.
                if (!string.IsNullOrEmpty(info.szMountPoints))
                {
                    table.Rows.Add(new object[] { MountPointType + ":", info.szMountPoints});
                }
                                
                
                // These rows always appear, in this fixed order, after any conditional Hyper-V and
                // mount point rows.
                table.Rows.Add(new object[] { VirtualDiskConstants.FilerName + ":", info.szFilerName});
                table.Rows.Add(new object[] { VirtualDiskConstants.FilerDiskPath + ":", info.szFilerDiskPath });
                table.Rows.Add(new object[] { VirtualDiskConstants.DiskSize + ":", GetDiskSize(info) });
                table.Rows.Add(new object[] { VirtualDiskConstants.VolumeName + ":", info.szVolumeName });
                //For Ontap 8.0 mode, windows driver doesn't give us mount point
                //information via SDFLTR interface so display backing snap path 
                table.Rows.Add(new object[] { VirtualDiskConstants.BackedBySnapPath + ":", info.szBackedBySnapPath });
                table.Rows.Add(new object[] { VirtualDiskConstants.SnapMirrorStatus + ":", szSnapMirStatus });
                table.Rows.Add(new object[] { VirtualDiskConstants.DiskType + ":", info.VirtualDiskType });
                // CSV rows appear only on a CSV-enabled server, and the reparse point row is added
                // only for a CSV disk.
                if (scopeNode.server.CSVEnabled == true)
                {
                    table.Rows.Add(new object[] { VirtualDiskConstants.CSVDisk + ":", szCSVStatus });
                    if (info.bCSVDisk)
                    {
                       table.Rows.Add(new object[] { VirtualDiskConstants.CSVReparsePoint + ":", info.szCSVReparsePoint });
                    }
                }
                // RDM and VMDK disks show a blank serial number; other disk types show the serial
                // as reported.
                if (info.eVirtualDiskType == M_EVirtualDiskType.e_virtual_rdm_disk || info.eVirtualDiskType == M_EVirtualDiskType.e_virtual_vmdk_disk)
                {
                    table.Rows.Add(new object[] { VirtualDiskConstants.DiskSerialNo + ":", "" });
                }
                else
                {
                    table.Rows.Add(new object[] { VirtualDiskConstants.DiskSerialNo + ":", info.szDiskSerialNum });
                } 
                table.Rows.Add(new object[] { VirtualDiskConstants.PartitionType + ":", DiskPartitionType.ToString(info.eLUNPartitionStyle)  });
                // The restore row appears only when the status text is non-empty, which means the
                // status was -1 or positive.
                if (szLunRestoreStatus != string.Empty)
                {
                    table.Rows.Add(new object[] { VirtualDiskConstants.RestoreStatus + ":", szLunRestoreStatus });
                }
                //Adding ESX related properties 
                if (scopeNode.server.IsGuestOs)
                {
                    // On a guest OS the file name row is labelled VMDK for RDM and VMDK disk types
                    // and RDM for all other types, and is skipped when the name is empty.
                    if (info.szRdmFileName != string.Empty)
                     {
                         if ((info.eVirtualDiskType == M_EVirtualDiskType.e_virtual_rdm_disk) || (info.eVirtualDiskType == M_EVirtualDiskType.e_virtual_vmdk_disk))
                         {
                             table.Rows.Add(new object[] { VirtualDiskConstants.VMDKfileName + " : ", info.szRdmFileName });
                         }
                         else
                         {
                             table.Rows.Add(new object[] { VirtualDiskConstants.RDMfileName  + " : ", info.szRdmFileName });
                         }
                     }
                    if (info.szDataStoreName != string.Empty)
                     {
                         table.Rows.Add(new object[] { VirtualDiskConstants.DataStoreName  + " : ", info.szDataStoreName });
                     }
                }
                table.Rows.Add(new object[] { VirtualDiskConstants.LunDescription + ":", info.szLunDescription });
                // Binding the new table replaces whatever the grid showed before.
                DiskDetailsGrid.DataSource = table;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region Auxilary Functions for creating the control
        /// <summary>
        /// Shows the properties of one snapshot in snapGrid and selects the snapshot tab. Null info
        /// returns before anything changes; otherwise both columns are read-only and exactly five
        /// rows are added.
        /// </summary>
        private void SetSnapShotDetails(SnapSVCStat3 info)
        {
            if (info == null)
                return;

            SnapshotTabPage.PageVisible = true;
            DiskRootTabControl.SelectedTabPage = SnapshotTabPage;

            DataTable table = new DataTable("Details");
            DataColumn column = new DataColumn("Key");
            column.Caption = "Key";
            column.ReadOnly = true;
            // Add the columns to the table.
            table.Columns.Add(column);

            column = new DataColumn("Value");
            column.Caption = "Value";
            column.ReadOnly = true;
            // Add the columns to the table.
            table.Columns.Add(column);
            snapGridView.PopulateColumns(table);
            // Fix the width of the first column
            GridColumn colKey = snapGridView.Columns["Key"];
            colKey.OptionsColumn.AllowEdit = false;
            colKey.AppearanceCell.ForeColor = SystemColors.InactiveCaption;


            GridColumn colValue = snapGridView.Columns["Value"];
            colValue.OptionsColumn.AllowEdit = false;

            if (info != null)
            {
                // The percentage strings are trimmed of surrounding whitespace before display.
                string snWOPercentUsed = info.strPercentUsed.Trim();
                string snWOPercentTotal = info.strPercentTotal.Trim();
                table.Rows.Add(new object[] { SnapShotConstants.DiskSnapShotName + ":", info.snapName });
                table.Rows.Add(new object[] { SnapShotConstants.SnapshotStatus + ":", SnapShotStatus.GetSnapShotStatus(info.eTypeOfSnapShot) });
                table.Rows.Add(new object[] { SnapShotConstants.PercentageUsed + ":", snWOPercentUsed });
                table.Rows.Add(new object[] { SnapShotConstants.PercentageTotal + ":", snWOPercentTotal });
                table.Rows.Add(new object[] { SnapShotConstants.Created + ":", info.strDateTime });
            }
            // Binding replaces any earlier snapshot table; unlike the disk grid, column widths are
            // not set here.
            snapGrid.DataSource = table;
        }

        /// <summary>
        /// Both the tree cells and the details grid format the size through this method, so the two
        /// displays match.
        /// </summary>
        private string GetDiskSize(VDInfo vd)
        {
            return DiskSizeFormatter.FormatDiskSize(vd.uiDiskSize);
        }
        #endregion
        #region Refresh of Disk/snapshot Functions
        /// <summary>
        /// Returns the VDInfo of the focused node only when that node is a DiskTreeNode. It returns
        /// null when the view is closed, nothing is focused, or a snapshot or category node has
        /// focus.
        /// </summary>
        public VDInfo GetSelectedDiskNode()
        {
            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("GetSelectedDiskNode:: Control already disposed");
                return null;
            }

            VDInfo info = null;
            TreeListNode node = DiskTreeList.FocusedNode;
            if (node != null && node is DiskTreeNode)
            {
                info = (VDInfo)node.Tag;
            }
            return info;
        }
        /// <summary>
        /// Returns the snapshot data in the focused node's Tag only when that node is a
        /// SnapTreeNode; in every other case it returns null.
        /// </summary>
        public SnapSVCStat3 GetSelectedSnapNode()
        {
            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("GetSelectedSnapNode:: Control already disposed");
                return null;
            }

            SnapSVCStat3 info = null;
            TreeListNode node = DiskTreeList.FocusedNode;
            if (node != null && node is SnapTreeNode)
            {
                info = (SnapSVCStat3)node.Tag;
            }
            return info;
        }


        /// <summary>
        /// Refreshes whatever has focus: a snapshot node reloads its snapshot list, while a disk
        /// node triggers a full refresh of the scope node. It does nothing while the scope node is
        /// busy, or when no node or any other kind of node has focus.
        /// </summary>
        public void RefreshSelectedNode()
        {
            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("RefreshSelectedNode:: Control already disposed");
                return;
            }
            if (scopeNode.IsBusy())
                return;
            TreeListNode node = DiskTreeList.FocusedNode;
            if (node is SnapTreeNode)
            {
                RefreshSnapShotList((SnapTreeNode)node, null);
            }
            else if (node is DiskTreeNode)
            {
                scopeNode.Refresh();
            }
        }
        #endregion
        /// <summary>
        /// Changes the placeholder node's image only for a failed create or connect; other statuses
        /// and operation types leave it unchanged, and so does a missing placeholder.
        /// </summary>
        private void SetDiskCreateConnectIcon(SDOperation operation)
        {
            if ((operation is DiskCreateOperation) || (operation is DiskConnectOperation))
            {
                if (operation.OperationStatus == SDOperationStatus.OperationFailed)
                {
                    TreeListNode dummyDiskNode = GetDummyDiskNode();
                    if (dummyDiskNode != null)
                    {
                        dummyDiskNode.SelectImageIndex = 58;
                        dummyDiskNode.ImageIndex = 58;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses node images from the operation's type and status. Create and connect are tested
        /// before the general DiskOperation branch, so they only ever touch the placeholder node,
        /// never a real disk node.
        /// </summary>
        private void SetOperationIcon(SDOperation operation)
        {
            if (operation is DiskCreateOperation)
            {
                SetDiskCreateConnectIcon(operation);
            } 
            // for failed connect operation also set the status
            else if (operation is DiskConnectOperation)
            {
                SetDiskCreateConnectIcon(operation);
            } 
            //Need to distinguish between operation on Disk node & snapshot node
            else if (operation is DiskOperation)
            {
                // Refresh operations leave every icon unchanged.
                if (operation.OperationType == SDOperationType.DiskRefresh)
                    return;
                DiskOperation diskOperation = (DiskOperation)operation;
                if (diskOperation == null)
                    return;
                // Scans the root disk nodes for the first initialized disk whose serial number
                // matches the operation's disk; the loop breaks after updating that node, so any
                // later duplicates are left alone.
                foreach (TreeListNode diskRootNode in DiskTreeList.Nodes)
                {
                    VDInfo info = (VDInfo)diskRootNode.Tag;
                    if (info == null)
                        continue;
                    // check for any change in the disk state driven from any direction (not
                    // just Server UI).
                    if (info.bInitialized == true && diskOperation.VirtualDiskInfo != null && info.szDiskSerialNum == diskOperation.VirtualDiskInfo.szDiskSerialNum)
                    {
                        // Started or in-progress operations set image 57 on the matching node.
                        if (operation.OperationStatus == SDOperationStatus.OperationStarted || operation.OperationStatus == SDOperationStatus.OperationProgress)
                        {
                            diskRootNode.SelectImageIndex = 57;
                            diskRootNode.ImageIndex = 57;
                            break;
                        }
                        else if (operation.OperationStatus == SDOperationStatus.OperationFailed)
                        {
                            // A failure sets image 58 and adds the node's reset handler to ao; the
                            // cast requires the root node to be a DiskTreeNode.
                            diskRootNode.SelectImageIndex = 58;    
                            diskRootNode.ImageIndex = 58;
                            DiskTreeNode diskNode = (DiskTreeNode)diskRootNode;
                            ao +=new ResetIconDelegate(diskNode.DiskTreeNode_ResetIconEvent);
                            break;
                        }
                        else if (operation.OperationStatus == SDOperationStatus.OperationFinished)
                        {
                            // On success the image is recomputed from the disk's state. The same
                            // variable receives both outputs of GetImageIndex, so the normal and
                            // selected images end up with one value.
                            int iconIndex = 0;
                            info.GetImageIndex(ref iconIndex, ref iconIndex);
                            diskRootNode.SelectImageIndex = iconIndex;
                            diskRootNode.ImageIndex = iconIndex;
                            break;
                        }
                    }
                }
            }
            //  Need to distinguish between operation on disk node & snapshot node
            else if (operation is SnapOperation)
            {
                // Snapshot rename and delete set image 42 on snapOperationNode when started and
                // image 41 when finished or failed; 41 is also the image CreateSnapNodes gives
                // category nodes. Other statuses and snapshot operation types leave it unchanged.
                if (operation.OperationType == SDOperationType.SnapRename)
                {
                    if (operation.OperationStatus == SDOperationStatus.OperationStarted)
                    {
                        snapOperationNode.SelectImageIndex = 42;
                        snapOperationNode.ImageIndex = 42;
                        return;
                    }
                    else if (operation.OperationStatus == SDOperationStatus.OperationFinished || operation.OperationStatus == SDOperationStatus.OperationFailed)
                    {
                        snapOperationNode.SelectImageIndex = 41;
                        snapOperationNode.ImageIndex = 41;
                        return;
                    }
                }
                else if (operation.OperationType == SDOperationType.SnapDelete)
                {
                    if (operation.OperationStatus == SDOperationStatus.OperationStarted)
                    {
                        snapOperationNode.SelectImageIndex = 42;
                        snapOperationNode.ImageIndex = 42;
                        return;
                    }

                    else if (operation.OperationStatus == SDOperationStatus.OperationFinished || operation.OperationStatus == SDOperationStatus.OperationFailed)
                    {
                        snapOperationNode.SelectImageIndex = 41;
                        snapOperationNode.ImageIndex = 41;
                    }
                }
            }

        }
        /// <summary>
        /// Adds snapshot category children under a disk node: primary and secondary categories for
        /// a SnapVault primary, otherwise one regular category. Each is marked expandable and
        /// tagged with a SnapData of its type. A Hyper-V passthrough disk on a physical machine
        /// gets no children.
        /// </summary>
        private void CreateSnapNodes(TreeListNode nodeParent, VDInfo vd)
        {
            if (vd != null && ( vd.bHyperVPassthrough == true  ) &&  scopeNode.server.SystemType == SnapDriveServer.strTypePhysicalMachine) {
                    return;
            }

            SnapDriveInstanceNode instance = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(scopeNode.server.ServerName);
            if (vd.bSnapVaultPrimary)
            {
                TreeListNode node = null;
                // Passing the parent's Id attaches the node as its child; only the first of the
                // three cells holds text, the category label.
                node = DiskTreeList.AppendNode(new object[] { SnapData2String.ToString(eSnapShotNodeType.e_PrimarySnapshots), null, null }, nodeParent.Id);
                node.SelectImageIndex = 41;
                node.ImageIndex = 41;
                node.HasChildren = true;
                node.Tag = new SnapData(eSnapShotNodeType.e_PrimarySnapshots);
                node = DiskTreeList.AppendNode(new object[] { SnapData2String.ToString(eSnapShotNodeType.e_SecondarySnapshots), null, null }, nodeParent.Id);
                node.SelectImageIndex = 41;
                node.ImageIndex = 41;
                node.HasChildren = true;
                node.Tag = new SnapData(eSnapShotNodeType.e_SecondarySnapshots);
            }
            else
            {
                TreeListNode node = null;
                node = DiskTreeList.AppendNode(new object[] { SnapData2String.ToString(eSnapShotNodeType.e_RegularSnapShots), null, null }, nodeParent.Id);
                node.SelectImageIndex = 41;
                node.ImageIndex = 41;
                node.HasChildren = true;
                node.Tag = new SnapData(eSnapShotNodeType.e_RegularSnapShots);
            }
        }
    }
}
