// Stands in for MMC 3.0 (the console window): plays the primary node the snap-in extends (Computer
// Management's node type, sharing the managed machine's name), shows the scope tree, the selected
// node's form view in the result pane, the node's and the view's actions in an actions pane and
// each custom status in the status bar, and calls the snap-in's virtuals in MMC's order.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using Action = Microsoft.ManagementConsole.Action;

namespace MmcHost
{
    /// <summary>
    /// Hosts a namespace-extension snap-in in a Windows Forms window. On load it creates the
    /// snap-in under a primary node that carries Computer Management's node type and the machine
    /// name, calls OnInitialize, and mirrors the scope nodes into a TreeView, calling OnExpand the
    /// first time a node is expanded or selected. Selecting a node hides the previous form view,
    /// raises ActionsActivated, creates or shows again the node's view in the result pane, and
    /// rebuilds the actions pane. The snap-in may call in through IConsoleHost from other threads;
    /// node and selection changes are queued under a lock and applied together by one
    /// ProcessPending posted to the UI thread. Snap-in callbacks run inside RunSnapInCall, which
    /// reports an exception and lets the window go on. Closing hides the shown view, shuts down
    /// each created view, and then shuts down the snap-in.
    /// </summary>
    public class ConsoleWindow : Form, IConsoleHost
    {
        /// <summary>Node type of Computer Management's root node, the node the host plays.</summary>
        private static readonly Guid ComputerManagementNodeType = new Guid("{476E644A-AAFF-11D0-B944-00C04FD8D5B0}");
        /// <summary>Clipboard format under which Computer Management shares the managed machine's name.</summary>
        private const string MachineNameFormat = "MMC_SNAPIN_MACHINE_NAME";

        private readonly Type snapInType;
        private readonly string machineName;
        private readonly int uiThreadId;
        private NamespaceExtension snapIn;

        private readonly TreeView tree = new TreeView();
        private readonly Label resultTitle = new Label();
        private readonly Panel resultPanel = new Panel();
        private readonly Label resultError = new Label();
        private readonly FlowLayoutPanel actionsPanel = new FlowLayoutPanel();
        private readonly ToolTip actionTips = new ToolTip();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar statusProgress = new ToolStripProgressBar();
        private readonly ImageList images = new ImageList();
        private int blankImage = -1;

        private readonly TreeNode primaryTreeNode = new TreeNode();
        private readonly Dictionary<ScopeNode, TreeNode> treeNodes = new Dictionary<ScopeNode, TreeNode>();
        private readonly HashSet<ScopeNode> expanded = new HashSet<ScopeNode>();
        private readonly Dictionary<ScopeNode, FormView> views = new Dictionary<ScopeNode, FormView>();
        private readonly HashSet<ScopeNode> failedViews = new HashSet<ScopeNode>();
        private ScopeNode selectedNode;
        private TreeNode selectedTreeNode;
        private FormView shownView;

        private readonly object pendingLock = new object();
        private readonly HashSet<ScopeNode> pendingNodes = new HashSet<ScopeNode>();
        private bool pendingActions;
        private bool updateQueued;
        private bool closing;
        private bool removing;

        public ConsoleWindow(Type snapInType, string machineName)
        {
            this.snapInType = snapInType;
            this.machineName = machineName ?? string.Empty;
            uiThreadId = Thread.CurrentThread.ManagedThreadId;

            Text = "MmcHost";
            Size = new Size(1100, 700);
            KeyPreview = true;

            images.ColorDepth = ColorDepth.Depth32Bit;
            images.ImageSize = new Size(16, 16);

            // The tree gets no context menu in this host, so a node's actions appear only in the
            // actions pane, unlike MMC, which also lists them on the node's right-click menu.
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.ImageList = images;
            tree.BeforeExpand += Tree_BeforeExpand;
            tree.AfterSelect += Tree_AfterSelect;
            primaryTreeNode.Text = "Computer Management (" + (this.machineName.Length == 0 ? "Local" : this.machineName) + ")";
            tree.Nodes.Add(primaryTreeNode);

            resultPanel.Dock = DockStyle.Fill;
            resultTitle.Dock = DockStyle.Top;
            resultTitle.Height = 26;
            resultTitle.TextAlign = ContentAlignment.MiddleLeft;
            resultTitle.Font = new Font(Font.FontFamily, 10f, FontStyle.Bold);
            resultTitle.BackColor = SystemColors.ControlLight;
            resultError.Dock = DockStyle.Fill;
            resultError.ForeColor = Color.DarkRed;
            resultError.Visible = false;
            resultPanel.Controls.Add(resultError);

            actionsPanel.Dock = DockStyle.Fill;
            actionsPanel.FlowDirection = FlowDirection.TopDown;
            actionsPanel.WrapContents = false;
            actionsPanel.AutoScroll = true;

            SplitContainer inner = new SplitContainer();
            inner.Dock = DockStyle.Fill;
            inner.FixedPanel = FixedPanel.Panel2;
            inner.Panel1.Controls.Add(resultPanel);
            inner.Panel1.Controls.Add(resultTitle);
            Label actionsTitle = new Label();
            actionsTitle.Text = "Actions";
            actionsTitle.Dock = DockStyle.Top;
            actionsTitle.Height = 26;
            actionsTitle.TextAlign = ContentAlignment.MiddleLeft;
            actionsTitle.Font = resultTitle.Font;
            actionsTitle.BackColor = SystemColors.ControlLight;
            inner.Panel2.Controls.Add(actionsPanel);
            inner.Panel2.Controls.Add(actionsTitle);

            SplitContainer outer = new SplitContainer();
            outer.Dock = DockStyle.Fill;
            outer.FixedPanel = FixedPanel.Panel1;
            outer.Panel1.Controls.Add(tree);
            outer.Panel2.Controls.Add(inner);

            StatusStrip status = new StatusStrip();
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusProgress.Visible = false;
            status.Items.Add(statusLabel);
            status.Items.Add(statusProgress);

            Controls.Add(outer);
            Controls.Add(status);

            outer.SplitterDistance = 260;
            inner.SplitterDistance = inner.Width - 240;
        }

        /// <summary>0, or 1 when the snap-in could not be created or initialized.</summary>
        public int ExitCode { get; private set; }

        /// <summary>The loaded snap-in.</summary>
        public NamespaceExtension SnapIn
        {
            get { return snapIn; }
        }

        /// <summary>The view shown in the result pane, or null.</summary>
        public FormView ShownView
        {
            get { return shownView; }
        }

        #region Loading and closing

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadSnapIn();
        }

        /// <summary>
        /// Constructs the snap-in under the primary node, calls OnInitialize and shows the nodes it
        /// added under the primary node.
        /// </summary>
        private void LoadSnapIn()
        {
            Dictionary<string, byte[]> primaryData = new Dictionary<string, byte[]>();
            primaryData[MachineNameFormat] = Encoding.Unicode.GetBytes(machineName + "\0");
            try
            {
                snapIn = NamespaceExtension.Create(snapInType, this, ComputerManagementNodeType, primaryData);
            }
            catch (Exception e)
            {
                ExitCode = 1;
                ReportError("The snap-in " + snapInType.FullName + " could not be created", e);
                return;
            }

            SnapInSettingsAttribute settings = (SnapInSettingsAttribute)Attribute.GetCustomAttribute(snapInType, typeof(SnapInSettingsAttribute));
            Text = (settings != null && !string.IsNullOrEmpty(settings.DisplayName) ? settings.DisplayName : snapInType.Name) + " - MmcHost";

            if (!RunSnapInCall("The snap-in failed to initialize", snapIn.Initialize))
            {
                ExitCode = 1;
            }
            BuildImages();
            SyncChildren(primaryTreeNode, snapIn.PrimaryNode.Children.ToArray(), false);
            primaryTreeNode.Expand();
            SelectScopeNode(null);
        }

        /// <summary>
        /// Closes every view (OnHide for the shown one, then OnShutdown) and then calls the
        /// snap-in's OnShutdown.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || closing)
            {
                return;
            }
            closing = true;
            LeaveSelection();
            foreach (ScopeNode node in new List<ScopeNode>(views.Keys))
            {
                CloseView(node);
            }
            if (snapIn != null)
            {
                RunSnapInCall("The snap-in failed to shut down", snapIn.Shutdown);
            }
        }

        #endregion

        #region Scope tree

        private void BuildImages()
        {
            images.Images.Clear();
            Color transparent = snapIn.SmallImages.TransparentColor;
            foreach (Image strip in snapIn.SmallImages.Strips)
            {
                if (strip == null || strip.Height <= 0)
                {
                    continue;
                }
                using (Bitmap source = new Bitmap(strip))
                {
                    if (!transparent.IsEmpty)
                    {
                        source.MakeTransparent(transparent);
                    }
                    int size = source.Height;
                    for (int x = 0; x + size <= source.Width; x += size)
                    {
                        Bitmap icon = new Bitmap(16, 16);
                        using (Graphics g = Graphics.FromImage(icon))
                        {
                            g.DrawImage(source, new Rectangle(0, 0, 16, 16), new Rectangle(x, 0, size, size), GraphicsUnit.Pixel);
                        }
                        images.Images.Add(icon);
                    }
                }
            }
            blankImage = images.Images.Count;
            images.Images.Add(new Bitmap(16, 16));
            primaryTreeNode.ImageIndex = blankImage;
            primaryTreeNode.SelectedImageIndex = blankImage;
        }

        /// <summary>The image list index for a snap-in image index; unknown indexes show no icon.</summary>
        private int ImageFor(int index)
        {
            return index >= 0 && index < blankImage ? index : blankImage;
        }

        private void SetTreeNode(TreeNode treeNode, ScopeNode node)
        {
            if (treeNode.Text != node.DisplayName)
            {
                treeNode.Text = node.DisplayName;
            }
            treeNode.ImageIndex = ImageFor(node.ImageIndex);
            treeNode.SelectedImageIndex = ImageFor(node.SelectedImageIndex >= 0 ? node.SelectedImageIndex : node.ImageIndex);
        }

        private TreeNode CreateTreeNode(ScopeNode node)
        {
            TreeNode treeNode = new TreeNode();
            treeNode.Tag = node;
            treeNodes[node] = treeNode;
            SyncTreeNode(node, treeNode);
            return treeNode;
        }

        /// <summary>A node not expanded yet shows the expand sign unless it hides it.</summary>
        private bool ShowsExpandSign(ScopeNode node)
        {
            return !expanded.Contains(node) && !node.HideExpandIcon;
        }

        private void SyncTreeNode(ScopeNode node, TreeNode treeNode)
        {
            SetTreeNode(treeNode, node);
            SyncChildren(treeNode, node.Children.ToArray(), ShowsExpandSign(node));
        }

        /// <summary>
        /// Makes the tree node's children match the scope node's children: removed nodes go (their
        /// views are closed), new ones are added in order. A node not expanded yet gets a
        /// placeholder child so that the tree offers to expand it.
        /// </summary>
        private void SyncChildren(TreeNode parent, ScopeNode[] children, bool placeholder)
        {
            bool keepPlaceholder = placeholder && children.Length == 0;
            for (int i = parent.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode child = parent.Nodes[i];
                ScopeNode node = child.Tag as ScopeNode;
                if (node == null)
                {
                    if (!keepPlaceholder)
                    {
                        child.Remove();
                    }
                }
                else if (Array.IndexOf(children, node) < 0)
                {
                    RemoveTreeNode(child);
                }
            }
            for (int i = 0; i < children.Length; i++)
            {
                TreeNode child;
                if (!treeNodes.TryGetValue(children[i], out child))
                {
                    parent.Nodes.Insert(i, CreateTreeNode(children[i]));
                }
                else if (child.Parent != parent || child.Index != i)
                {
                    child.Remove();
                    parent.Nodes.Insert(i, child);
                }
            }
            if (keepPlaceholder && parent.Nodes.Count == 0)
            {
                parent.Nodes.Add(new TreeNode("..."));
            }
        }

        /// <summary>Takes a node out of the tree, closing the views of it and its descendants.</summary>
        private void RemoveTreeNode(TreeNode treeNode)
        {
            bool selectionInside = false;
            for (TreeNode t = tree.SelectedNode; t != null; t = t.Parent)
            {
                if (t == treeNode)
                {
                    selectionInside = true;
                    break;
                }
            }
            TreeNode parent = treeNode.Parent;
            if (selectionInside)
            {
                LeaveSelection();
                selectedNode = null;
                selectedTreeNode = null;
            }
            Forget(treeNode);
            // The tree may select another node while one is removed; only the parent is selected.
            removing = true;
            try
            {
                treeNode.Remove();
            }
            finally
            {
                removing = false;
            }
            if (selectionInside && parent != null)
            {
                SelectScopeNode(parent.Tag as ScopeNode);
            }
        }

        private void Forget(TreeNode treeNode)
        {
            foreach (TreeNode child in treeNode.Nodes)
            {
                Forget(child);
            }
            ScopeNode node = treeNode.Tag as ScopeNode;
            if (node != null)
            {
                CloseView(node);
                failedViews.Remove(node);
                treeNodes.Remove(node);
                expanded.Remove(node);
            }
        }

        private void Tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            ScopeNode node = e.Node.Tag as ScopeNode;
            if (node != null)
            {
                ExpandScopeNode(node);
            }
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!removing && (e.Node == primaryTreeNode || e.Node.Tag is ScopeNode))
            {
                SelectScopeNode(e.Node.Tag as ScopeNode);
            }
        }

        /// <summary>Calls OnExpand the first time a node is expanded or selected.</summary>
        private void ExpandScopeNode(ScopeNode node)
        {
            if (!expanded.Add(node))
            {
                return;
            }
            RunSnapInCall("Expanding " + node.DisplayName + " failed", node.Expand);
            TreeNode treeNode;
            if (treeNodes.TryGetValue(node, out treeNode))
            {
                SyncTreeNode(node, treeNode);
            }
        }

        #endregion

        #region Selection, result pane and actions pane

        /// <summary>
        /// Selects a node (null: the primary node): the shown view gets OnHide, the node is
        /// expanded if it never was, ActionsActivated is raised, its view is shown (created and
        /// initialized the first time, then OnShow) and the actions pane lists its actions.
        /// </summary>
        public void SelectScopeNode(ScopeNode node)
        {
            TreeNode treeNode = node == null ? primaryTreeNode : null;
            if (node != null && !treeNodes.TryGetValue(node, out treeNode))
            {
                return;
            }
            if (treeNode == selectedTreeNode)
            {
                return;
            }
            if (tree.SelectedNode != treeNode)
            {
                // AfterSelect calls back here.
                tree.SelectedNode = treeNode;
                if (treeNode == selectedTreeNode)
                {
                    return;
                }
            }

            LeaveSelection();
            selectedNode = node;
            selectedTreeNode = treeNode;
            if (node == null)
            {
                resultTitle.Text = primaryTreeNode.Text;
                RenderActions();
                return;
            }

            failedViews.Remove(node);
            ExpandScopeNode(node);
            RunSnapInCall("ActionsActivated failed", node.RaiseActionsActivated);
            ShowView(node);
            RenderActions();
        }

        /// <summary>Hides the shown view (OnHide) and empties the result pane.</summary>
        private void LeaveSelection()
        {
            resultError.Visible = false;
            if (shownView != null)
            {
                FormView view = shownView;
                shownView = null;
                RunSnapInCall("Hiding the view failed", view.Hide);
                if (view.Control != null)
                {
                    resultPanel.Controls.Remove(view.Control);
                }
            }
            resultTitle.Text = string.Empty;
        }

        private void ShowView(ScopeNode node)
        {
            resultTitle.Text = node.DisplayName;
            FormView view;
            if (!views.TryGetValue(node, out view))
            {
                // Only the default view description is used, and its view is always created as a
                // FormView, unlike MMC, which also shows list and HTML views and lets the user
                // switch among a node's view descriptions.
                FormViewDescription description = node.ViewDescriptions.Default;
                if (description == null || failedViews.Contains(node))
                {
                    return;
                }
                bool initialized = RunSnapInCall("The view of " + node.DisplayName + " failed to initialize", status =>
                {
                    view = (FormView)Activator.CreateInstance(description.ViewType);
                    view.Initialize(node, description, status);
                });
                if (!initialized)
                {
                    failedViews.Add(node);
                    resultError.Text = "The view of " + node.DisplayName + " could not be shown.";
                    resultError.Visible = true;
                    return;
                }
                views[node] = view;
            }
            if (!string.IsNullOrEmpty(view.Description.DisplayName))
            {
                resultTitle.Text = view.Description.DisplayName;
            }
            shownView = view;
            if (view.Control != null)
            {
                view.Control.Dock = DockStyle.Fill;
                resultPanel.Controls.Add(view.Control);
                view.Control.BringToFront();
            }
            RunSnapInCall("Showing the view failed", view.Show);
        }

        /// <summary>Calls the view's OnShutdown and disposes its control.</summary>
        private void CloseView(ScopeNode node)
        {
            FormView view;
            if (!views.TryGetValue(node, out view))
            {
                return;
            }
            if (view == shownView)
            {
                LeaveSelection();
            }
            views.Remove(node);
            RunSnapInCall("Closing the view failed", () => view.Shutdown(new SyncStatus()));
            if (view.Control != null)
            {
                resultPanel.Controls.Remove(view.Control);
                view.Control.Dispose();
            }
        }

        /// <summary>
        /// Lists the selected node's actions (and Refresh when the node enables it) and, once the
        /// shown view has a selection, the selection's actions (and its Refresh).
        /// </summary>
        private void RenderActions()
        {
            actionsPanel.SuspendLayout();
            while (actionsPanel.Controls.Count > 0)
            {
                Control old = actionsPanel.Controls[0];
                actionsPanel.Controls.RemoveAt(0);
                old.Dispose();
            }
            if (selectedNode == null)
            {
                AddHeader(primaryTreeNode.Text);
            }
            else
            {
                ScopeNode node = selectedNode;
                AddHeader(node.DisplayName);
                foreach (ActionsPaneItem item in node.ActionsPaneItems.ToArray())
                {
                    // Only Action items become buttons here; action groups and separators in the
                    // collection are skipped, unlike MMC, which shows groups as submenus and draws
                    // separators between items.
                    Action action = item as Action;
                    if (action != null)
                    {
                        AddActionButton(action.DisplayName, action.Description, action.ImageIndex, action.Enabled, () => TriggerNodeAction(action));
                    }
                }
                // Refresh is the only standard verb offered in this host, unlike MMC, which also
                // offers the other enabled verbs such as Delete, Rename and Properties.
                if ((node.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                {
                    AddActionButton("Refresh", "Refresh " + node.DisplayName, -1, true, () => RefreshNode(node));
                }
                FormView view = shownView;
                if (view != null && view.SelectionData.HasSelection)
                {
                    AddHeader(view.SelectionData.DisplayName);
                    foreach (ActionsPaneItem item in view.SelectionData.ActionsPaneItems.ToArray())
                    {
                        Action action = item as Action;
                        if (action != null)
                        {
                            AddActionButton(action.DisplayName, action.Description, action.ImageIndex, action.Enabled, () => TriggerSelectionAction(view, action));
                        }
                    }
                    if ((view.SelectionData.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                    {
                        AddActionButton("Refresh", "Refresh the selection", -1, true, () => RefreshView(view));
                    }
                }
            }
            actionsPanel.ResumeLayout();
        }

        private void AddHeader(string text)
        {
            Label header = new Label();
            header.Text = text ?? string.Empty;
            header.Font = new Font(Font, FontStyle.Bold);
            header.AutoSize = false;
            header.Size = new Size(215, 22);
            header.TextAlign = ContentAlignment.BottomLeft;
            actionsPanel.Controls.Add(header);
        }

        private void AddActionButton(string text, string description, int imageIndex, bool enabled, System.Action click)
        {
            Button button = new Button();
            button.Text = text ?? string.Empty;
            button.Enabled = enabled;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.ImageAlign = ContentAlignment.MiddleLeft;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;
            button.Size = new Size(215, 24);
            int image = ImageFor(imageIndex);
            if (image != blankImage)
            {
                button.Image = images.Images[image];
            }
            button.Click += (s, e) => click();
            actionTips.SetToolTip(button, description ?? string.Empty);
            actionsPanel.Controls.Add(button);
        }

        /// <summary>A node action raises Triggered when it is enabled.</summary>
        public void TriggerNodeAction(Action action)
        {
            if (action.Enabled)
            {
                RunSnapInCall(action.DisplayName + " failed", action.RaiseTriggered);
            }
        }

        /// <summary>
        /// A selection action raises Triggered when it has handlers; otherwise the view's
        /// OnSelectionAction gets it.
        /// </summary>
        public void TriggerSelectionAction(FormView view, Action action)
        {
            if (!action.Enabled)
            {
                return;
            }
            if (action.HasTriggeredHandlers)
            {
                RunSnapInCall(action.DisplayName + " failed", action.RaiseTriggered);
                return;
            }
            RunSnapInCall(action.DisplayName + " failed", status => view.SelectionAction(action, status));
        }

        /// <summary>The Refresh verb of a node: OnRefresh.</summary>
        public void RefreshNode(ScopeNode node)
        {
            RunSnapInCall("Refreshing " + node.DisplayName + " failed", node.DoRefresh);
        }

        /// <summary>The Refresh verb of a view's selection: the view's OnRefresh.</summary>
        private void RefreshView(FormView view)
        {
            RunSnapInCall("Refreshing the view failed", view.DoRefresh);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F5 && selectedNode != null && (selectedNode.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
            {
                e.Handled = true;
                RefreshNode(selectedNode);
            }
        }

        #endregion

        #region Status bar

        /// <summary>A completed call's status text, if any, goes to the status bar.</summary>
        private void Status_Completed(AsyncStatus status, string text, bool succeeded)
        {
            if (!string.IsNullOrEmpty(text))
            {
                OnUiThread(() => ShowStatus(succeeded ? text : text + " (failed)", -1, -1));
            }
        }

        private void ShowCustomStatus(CustomStatus status)
        {
            string text = status.Text;
            if (status.Title.Length > 0)
            {
                text = text.Length > 0 ? status.Title + ": " + text : status.Title;
            }
            if (status.IsRunning)
            {
                ShowStatus(text, status.WorkProcessed, status.TotalWork);
            }
            else
            {
                ShowStatus(status.Succeeded ? text : text + " (failed)", -1, -1);
            }
        }

        /// <summary>Shows the text; with a total of work the progress bar (0: marquee), with -1 none.</summary>
        private void ShowStatus(string text, int done, int total)
        {
            statusLabel.Text = text;
            if (total < 0)
            {
                statusProgress.Visible = false;
                return;
            }
            if (total == 0)
            {
                statusProgress.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                statusProgress.Style = ProgressBarStyle.Blocks;
                statusProgress.Maximum = total;
                statusProgress.Value = Math.Max(0, Math.Min(done, total));
            }
            statusProgress.Visible = true;
        }

        #endregion

        #region Calls into the snap-in

        /// <summary>
        /// Runs a call into the snap-in; an exception is reported (standard error, status bar and
        /// a message box) and the console goes on. Returns whether the call succeeded.
        /// </summary>
        private bool RunSnapInCall(string failure, System.Action call)
        {
            try
            {
                call();
                return true;
            }
            catch (Exception e)
            {
                ReportError(failure, e);
                return false;
            }
        }

        /// <summary>
        /// Runs a call that MMC hands an AsyncStatus; the status completes when the call returns,
        /// unless the snap-in took over its completion.
        /// </summary>
        private bool RunSnapInCall(string failure, Action<AsyncStatus> call)
        {
            AsyncStatus status = new AsyncStatus();
            status.Completed += Status_Completed;
            bool succeeded = RunSnapInCall(failure, () => call(status));
            status.CallReturned();
            return succeeded;
        }

        private void ReportError(string failure, Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string text = failure + ": " + e.Message;
            System.Console.Error.WriteLine(text);
            System.Console.Error.WriteLine(e);
            statusLabel.Text = text;
            MessageBox.Show(this, text, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Runs the call on the UI thread later; ignored once the window is closing.</summary>
        private void OnUiThread(System.Action call)
        {
            if (closing || IsDisposed || !IsHandleCreated)
            {
                return;
            }
            try
            {
                BeginInvoke(call);
            }
            catch (InvalidOperationException)
            {
                // The window went away meanwhile.
            }
        }

        /// <summary>Applies the queued node and selection changes to the tree and the panes.</summary>
        private void ProcessPending()
        {
            ScopeNode[] nodes;
            bool actions;
            lock (pendingLock)
            {
                nodes = new ScopeNode[pendingNodes.Count];
                pendingNodes.CopyTo(nodes);
                pendingNodes.Clear();
                actions = pendingActions;
                pendingActions = false;
                updateQueued = false;
            }
            if (closing || snapIn == null)
            {
                return;
            }
            foreach (ScopeNode node in nodes)
            {
                TreeNode treeNode;
                if (node == null)
                {
                    SyncChildren(primaryTreeNode, snapIn.PrimaryNode.Children.ToArray(), false);
                }
                else if (treeNodes.TryGetValue(node, out treeNode))
                {
                    SyncTreeNode(node, treeNode);
                }
                if (node == selectedNode)
                {
                    actions = true;
                }
            }
            if (selectedNode != null && shownView == null && treeNodes.ContainsKey(selectedNode))
            {
                ShowView(selectedNode);
            }
            if (actions)
            {
                RenderActions();
            }
        }

        private void QueueUpdate(ScopeNode node, bool actions)
        {
            lock (pendingLock)
            {
                if (!actions)
                {
                    pendingNodes.Add(node);
                }
                pendingActions |= actions;
                if (updateQueued)
                {
                    return;
                }
                updateQueued = true;
            }
            OnUiThread(ProcessPending);
        }

        #endregion

        #region IConsoleHost

        bool IConsoleHost.InvokeRequired
        {
            get { return Thread.CurrentThread.ManagedThreadId != uiThreadId; }
        }

        object IConsoleHost.Invoke(Delegate method, object[] args)
        {
            return Invoke(method, args);
        }

        DialogResult IConsoleHost.ShowDialog(Form form)
        {
            if (Thread.CurrentThread.ManagedThreadId != uiThreadId)
            {
                return (DialogResult)Invoke(new Func<Form, DialogResult>(f => f.ShowDialog(this)), form);
            }
            return form.ShowDialog(this);
        }

        void IConsoleHost.NodeChanged(ScopeNode node)
        {
            QueueUpdate(node, false);
        }

        void IConsoleHost.SelectionChanged(FormView view)
        {
            QueueUpdate(null, true);
        }

        void IConsoleHost.StatusChanged(CustomStatus status)
        {
            OnUiThread(() => ShowCustomStatus(status));
        }

        #endregion
    }
}
