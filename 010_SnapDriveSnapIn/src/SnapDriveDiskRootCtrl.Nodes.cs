/*
 * Supplies the node classes for the disk root control's tree list: a disk node, a snapshot node
 * that keeps its parent disk node, and a snapshot list node that keeps its parent snapshot node.
 * Each one sets its starting icon and shows an expand button before any children are added. The
 * partial control class also gets a registry path template for the column layout and the delegate
 * signatures for its own methods. A small holder pairs a snapshot node type with an operation
 * type, and a helper turns snapshot node types into display text.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.ManagementConsole;
using SDManagedResources;
using SDManagedInterfaces;
namespace SnapDriveSnapIn
{
    public partial class SnapDriveDiskRootCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// The {0} placeholder is a format slot, so the path must be filled in (for example with
        /// string.Format) before it is used as a registry key.
        /// </summary>
        public static string registryColumnLayoutPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\{0}\SnapDrive\DiskListColumnLayout";

        #region Delegates
        public delegate void UpdateDiskInfoDelegate(VDInfo info);
        public delegate void AddDiskActionItemsDelegate(string selectionName, VDInfo vdInfo);
        public delegate void CallbackMessageDelegate(SDOperation operation, string sMachineName, string sMessage);
        public delegate void DeleteDiskTreeNodeDelegate(VDInfo info);
        public delegate void RestoreControlLayOutDelegate();
        public delegate void SaveControlLayOutDelegate();
        public delegate void SetDiskDetailsDelegate(VDInfo info);
        public delegate void SetOperationStatusDelegate(SDOperation operation);
        public delegate void SetSpaceReclaimerStateDelegate(VDInfo info, bool bState);
        public delegate void PopulateControlDelegate(List<VDInfo> vdBuffer);
        private delegate void ShowLabelProgressDelegate(string s);
        public delegate TreeListNode FindSnapListNodeDelegate(SnapOperation oper);
        #endregion Delegates
    }

    public class DiskTreeNode : TreeListNode
    {
        /// <summary>
        /// Disk nodes start with image 0 in both the normal and selected state. Setting HasChildren
        /// shows the expand button even while the node has no child nodes.
        /// </summary>
        public DiskTreeNode(int ID, TreeListNodes owner) : base(ID, owner)
        {
            SelectImageIndex = 0;
            ImageIndex = 0;
            HasChildren = true;
        }

        // Event functions
        public void DiskTreeNode_ResetIconEvent()
        {
            // If Tag holds no VDInfo (null or another type), the icon stays as it is.
            VDInfo info = Tag as VDInfo;
            if (info != null)
            {
                int imageIndex = 0;
                // The same variable is passed for both ref parameters, so whichever value
                // GetImageIndex writes last becomes both the selected and the normal image index.
                info.GetImageIndex(ref imageIndex, ref imageIndex);
                SelectImageIndex = imageIndex;
                ImageIndex = imageIndex;
            }
        }
    }

    public class SnapTreeNode : TreeListNode
    {
        DiskTreeNode _diskNode = null;
        /// <summary>
        /// Keeps a reference to the owning disk node. The snapshot image is index 1.
        /// </summary>
        public SnapTreeNode(int ID, TreeListNodes owner, DiskTreeNode diskNode) : base(ID, owner)
        {
            _diskNode = diskNode;
            SelectImageIndex = 1;
            ImageIndex = 1;
            HasChildren = true;
        }
    }

    public class SnapTreeListNode : TreeListNode
    {
        SnapTreeNode _snapNode = null;
        public SnapTreeListNode(int ID, TreeListNodes owner, SnapTreeNode snapNode) : base(ID, owner)
        {
            _snapNode = snapNode;
            SelectImageIndex = 1;
            ImageIndex = 1;
            HasChildren = true;
        }

        // Event functions

        public void SnapTreeListNode_ResetIconEvent()
        {
            // Always switches to the fixed image index 41, whatever state the node is in.
            SelectImageIndex = 41;
            ImageIndex = 41;
        }
    }

    public class SnapData
    {
        public SDOperationType operationType;

        public eSnapShotNodeType snapType;

        public SnapData(eSnapShotNodeType snapType, SDOperationType operationType)
        {
            this.operationType = operationType;
            this.snapType = snapType;
        }

        /// <summary>
        /// Used when no operation is attached: the operation type defaults to
        /// SDOperationType.NoOperation.
        /// </summary>
        public SnapData(eSnapShotNodeType snapType)
        {
            this.operationType = SDOperationType.NoOperation;
            this.snapType = snapType;
        }

    }

    public class SnapData2String
    {
        public static string ToString(eSnapShotNodeType data)
        {
            // Enum values other than the three listed map to an empty string.
            string strData = "";

            if (data == eSnapShotNodeType.e_PrimarySnapshots)
                strData = "Primary Snapshots";
            else if (data == eSnapShotNodeType.e_CopySnapshots)
                strData = "Snapshot Copies";
            else if (data == eSnapShotNodeType.e_SecondarySnapshots)
                strData = "Secondary Snapshots";

            return strData;
        }
    }

}
