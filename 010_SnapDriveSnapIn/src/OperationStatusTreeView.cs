using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// The progress tree of one operation: the operation's summary lines at the top, then one node
    /// per machine with the progress messages that machine reported.
    /// </summary>
    public class OperationStatusTreeView : TreeList
    {
        private TreeListColumn messageColumn;
        private SDOperation operation;

        public OperationStatusTreeView()
        {
            messageColumn = new TreeListColumn();
            messageColumn.Name = "Message";
            messageColumn.FieldName = "Message";
            messageColumn.Caption = "Message";
            Columns.Add(messageColumn);
        }

        /// <summary>
        /// The single column fills the width of the tree.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            messageColumn.Width = Math.Max(100, ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 4);
            base.OnResize(e);
        }

        /// <summary>
        /// Shows the owner's operation with the messages gathered so far. Without progress from the
        /// owner, the messages the progress holder keeps for that operation are shown.
        /// </summary>
        public void Initialize(OperationStatusControl owner)
        {
            ClearNodes();
            operation = owner.SDOperation;
            if (operation == null)
                return;

            SDOperationProgress progress = owner.SDOperationProgress;
            if (progress == null)
                progress = FindProgress(operation);

            BeginUnboundLoad();
            foreach (string line in operation.ToString().Split('\n'))
            {
                if (line.Trim().Length > 0)
                    AppendNode(new object[] { line.Trim() }, null);
            }
            if (progress != null)
            {
                lock (progress)
                {
                    foreach (KeyValuePair<string, List<SDOperationData>> entry in progress.machineOperationMap)
                    {
                        TreeListNode machineNode = FindMachineNode(entry.Key);
                        foreach (SDOperationData data in entry.Value)
                            AppendNode(new object[] { data.sMessage }, machineNode);
                    }
                }
            }
            EndUnboundLoad();
        }

        /// <summary>
        /// Adds a message of the operation shown to its machine's node; returns false, adding
        /// nothing, for any other operation.
        /// </summary>
        public bool CallbackMessage(SDOperation op, string sMachineName, string sMessage)
        {
            if (operation == null || !object.ReferenceEquals(op, operation))
                return false;
            TreeListNode machineNode = FindMachineNode(sMachineName);
            TreeListNode messageNode = AppendNode(new object[] { sMessage }, machineNode);
            FocusedNode = messageNode;
            return true;
        }

        /// <summary>
        /// Puts the whole tree on the clipboard as indented text and returns that text.
        /// </summary>
        public string CopyToClipBoard()
        {
            StringBuilder text = new StringBuilder();
            AppendText(text, Nodes, 0);
            string result = text.ToString();
            if (result.Length > 0)
                Clipboard.SetText(result);
            return result;
        }

        public void Clear()
        {
            ClearNodes();
            operation = null;
        }

        private TreeListNode FindMachineNode(string sMachineName)
        {
            string name = sMachineName ?? "";
            foreach (TreeListNode node in Nodes)
            {
                if (node.Tag is string && string.Compare((string)node.Tag, name, true) == 0)
                    return node;
            }
            TreeListNode machineNode = AppendNode(new object[] { name }, null);
            machineNode.Tag = name;
            machineNode.Expanded = true;
            return machineNode;
        }

        private static SDOperationProgress FindProgress(SDOperation op)
        {
            SDOperationProgressHolder holder = SDOperationProgressHolder.GetUniqueInstance();
            lock (holder)
            {
                foreach (SDOperationProgress progress in holder.operationProgressList)
                {
                    if (object.ReferenceEquals(progress.sdoperation, op))
                        return progress;
                }
            }
            return null;
        }

        private void AppendText(StringBuilder text, TreeListNodes nodes, int level)
        {
            foreach (TreeListNode node in nodes)
            {
                text.Append(' ', level * 4).Append(node.GetDisplayText(messageColumn)).Append(Environment.NewLine);
                AppendText(text, node.Nodes, level + 1);
            }
        }
    }
}
