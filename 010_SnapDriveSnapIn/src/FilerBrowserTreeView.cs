using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Tree of a storage system, its volumes, and the qtrees, folders and LUNs inside them. The
    /// volumes are given when the storage system is added; the content of a volume, qtree or folder
    /// is read from the server the first time the node is expanded. Focusing a node hands its
    /// storage system and path to the owning FilerBrowserCtrl.
    /// </summary>
    public class FilerBrowserTreeView : TreeList
    {
        /// <summary>
        /// What a node stands for: its kind, storage system, volume and path ("/vol/vol1/qt1").
        /// </summary>
        private class NodeInfo
        {
            public NodeType type;
            public string filer;
            public string volume;
            public string path;
            public bool bLoaded;

            public NodeInfo(NodeType type, string filer, string volume, string path)
            {
                this.type = type;
                this.filer = filer;
                this.volume = volume;
                this.path = path;
            }
        }

        private delegate void AddChildNodesDelegate(TreeListNode parent, List<SDManagedInterfaces.FileInfo> files);

        private FilerBrowserCtrl filerBrowser;
        private TreeListColumn nameColumn;

        public FilerBrowserTreeView()
        {
            nameColumn = new TreeListColumn();
            nameColumn.Name = "Name";
            nameColumn.FieldName = "Name";
            nameColumn.Caption = "Name";
            nameColumn.Width = 300;
            Columns.Add(nameColumn);

            BeforeExpand += new BeforeExpandEventHandler(FilerBrowserTreeView_BeforeExpand);
            AfterFocusNode += new NodeEventHandler(FilerBrowserTreeView_AfterFocusNode);
        }

        /// <summary>
        /// The browser control that receives the selected storage system and path.
        /// </summary>
        public FilerBrowserCtrl FilerBrowser
        {
            get { return filerBrowser; }
            set { filerBrowser = value; }
        }

        /// <summary>
        /// The kind of the focused node.
        /// </summary>
        public NodeType TreeTypeSelected
        {
            get
            {
                NodeInfo info = FocusedNode == null ? null : FocusedNode.Tag as NodeInfo;
                return info == null ? NodeType.e_None : info.type;
            }
        }

        public void InitializeTreeView(FilerBrowserCtrl ctrl)
        {
            filerBrowser = ctrl;
            ClearNodes();
        }

        /// <summary>
        /// Adds a storage system with its volumes and focuses it.
        /// </summary>
        public void AddFilerNode(string sFilerName, List<VolumeInfo> volumes)
        {
            BeginUnboundLoad();
            TreeListNode filerNode = AppendNode(new object[] { sFilerName, "Storage System" }, null);
            filerNode.Tag = new NodeInfo(NodeType.e_FilerNode, sFilerName, "", FilerBrowserCtrl.VOLDELIMITER);
            if (volumes != null)
            {
                foreach (VolumeInfo volume in volumes)
                {
                    TreeListNode volumeNode = AppendNode(new object[] { volume.name, "Volume" }, filerNode);
                    volumeNode.Tag = new NodeInfo(NodeType.e_VolumeNode, sFilerName, volume.name, FilerBrowserCtrl.VOLDELIMITER + volume.name);
                    volumeNode.HasChildren = true;
                }
            }
            EndUnboundLoad();
            filerNode.Expanded = true;
            FocusedNode = filerNode;
        }

        /// <summary>
        /// Removes the storage systems shown.
        /// </summary>
        public void RemoveFilerNode()
        {
            ClearNodes();
        }

        /// <summary>
        /// The volume name of a storage system path: "/vol/vol1/qt1/lun1" gives "vol1", or
        /// "/vol/vol1" when bWithVolPrefix is set. A "filer:" in front of the path is skipped.
        /// </summary>
        public static string GetVolumeName(string path, bool bWithVolPrefix)
        {
            string volumePath = GetVolumePath(path, false);
            string rest = volumePath.StartsWith(FilerBrowserCtrl.VOLDELIMITER) ? volumePath.Substring(FilerBrowserCtrl.VOLDELIMITER.Length) : volumePath.TrimStart('/');
            int index = rest.IndexOf('/');
            string volume = index == -1 ? rest : rest.Substring(0, index);
            return bWithVolPrefix ? FilerBrowserCtrl.VOLDELIMITER + volume : volume;
        }

        /// <summary>
        /// The storage system path from "/vol/" on: "filer:/vol/vol1/lun1" gives "/vol/vol1/lun1".
        /// With bWithFilerName the storage system name is kept in front ("filer:/vol/vol1/lun1").
        /// </summary>
        public static string GetVolumePath(string path, bool bWithFilerName)
        {
            string trimmed = (path ?? "").Trim().Replace('\\', '/');
            int index = trimmed.IndexOf(FilerBrowserCtrl.VOLDELIMITER);
            if (index <= 0 || bWithFilerName)
                return trimmed;
            return trimmed.Substring(index);
        }

        /// <summary>
        /// Loads the content of a volume, qtree or folder the first time it is expanded, then
        /// signals the browser's autoEvent.
        /// </summary>
        private void FilerBrowserTreeView_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            NodeInfo info = e.Node.Tag as NodeInfo;
            if (info == null || info.bLoaded || info.type == NodeType.e_FilerNode || info.type == NodeType.e_LunNode)
            {
                SignalExpanded();
                return;
            }
            info.bLoaded = true;

            List<SDManagedInterfaces.FileInfo> files = null;
            Cursor cursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ILUNProvisioningService lunService = LUNProvisioningClientFactory.CreateInstance(filerBrowser.server).channel;
                lunService.GetFileList(info.filer, info.volume, info.path + "/", out files);
            }
            catch (Exception ex)
            {
                info.bLoaded = false;
                SDExceptionHandler error = new SDExceptionHandler(ex);
                LogUtility.WriteLog("FilerBrowserTreeView: GetFileList failed with error: " + error.sdResult._message);
                XtraMessageBoxEx.Show("SnapDrive could not retrieve the storage system data because of the following error\n" + error.sdResult._message,
                    SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_FILERBRO_STORAGE_287"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = cursor;
            }

            if (InvokeRequired)
                Invoke(new AddChildNodesDelegate(AddChildNodes), new object[] { e.Node, files });
            else
                AddChildNodes(e.Node, files);
            SignalExpanded();
        }

        private void AddChildNodes(TreeListNode parent, List<SDManagedInterfaces.FileInfo> files)
        {
            NodeInfo parentInfo = (NodeInfo)parent.Tag;
            if (files == null)
            {
                parent.HasChildren = false;
                return;
            }
            BeginUnboundLoad();
            foreach (SDManagedInterfaces.FileInfo file in files)
            {
                if (file.name == "." || file.name == "..")
                    continue;
                NodeType type;
                string typeText;
                if (file.filetype == M_FileType.eFile_type_qtree)
                {
                    type = NodeType.e_QtreeNode;
                    typeText = "Qtree";
                }
                else if (file.filetype == M_FileType.eFile_type_directory)
                {
                    type = NodeType.e_DirectoryNode;
                    typeText = "Folder";
                }
                else if (file.filetype == M_FileType.e_LUN)
                {
                    type = NodeType.e_LunNode;
                    typeText = "LUN";
                }
                else
                {
                    continue;
                }
                TreeListNode node = AppendNode(new object[] { file.name, typeText }, parent);
                node.Tag = new NodeInfo(type, parentInfo.filer, parentInfo.volume, parentInfo.path + "/" + file.name);
                node.HasChildren = type != NodeType.e_LunNode;
            }
            EndUnboundLoad();
            if (parent.Nodes.Count == 0)
                parent.HasChildren = false;
        }

        private void SignalExpanded()
        {
            if (filerBrowser != null)
                filerBrowser.autoEvent.Set();
        }

        /// <summary>
        /// Hands the focused node's storage system and path to the browser: a LUN's own path when
        /// picking a LUN, its folder when naming a new LUN.
        /// </summary>
        private void FilerBrowserTreeView_AfterFocusNode(object sender, NodeEventArgs e)
        {
            NodeInfo info = e.Node == null ? null : e.Node.Tag as NodeInfo;
            if (filerBrowser == null || info == null)
                return;
            string path = info.path;
            if (info.type == NodeType.e_LunNode && filerBrowser.viewType == ViewType.CreateLUNView)
                path = ((NodeInfo)e.Node.ParentNode.Tag).path;
            filerBrowser.SetFilerName(info.filer);
            filerBrowser.SetVolumePath(path, true);
        }
    }
}
