/*
 * Shows the progress of one SDOperation as a tree inside a tab page and reveals an error panel
 * once the operation fails. The owner calls SetParent with the tab page, then InitializeTreeView
 * with the operation, its progress object and a name. After that, CallbackMessage forwards each
 * progress message to OperationStatusView and switches on the error state when OperationResult
 * reports failure. Clicking Close notifies UserIgnoredError subscribers, drops the progress from
 * SDOperationProgressHolder, clears the tree and hides the tab page. Public methods serialize on
 * mutexObj, while the event accessors lock the instance itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Threading;

using SDManagedInterfaces;
using SDManagedResources;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Signature for a native callback that takes a window handle, a message number and two pointer
    /// arguments and returns an int.
    /// </summary>
    internal delegate int BrowseCallBackProc(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);

    public class OperationStatusControl : DevExpress.XtraEditors.XtraUserControl
	{
        private ErrorDetailsClosed errorDetailsClosed;
        /// <summary>
        /// Set by InitializeTreeView and reset by Clear; while it is false, CallbackMessage drops
        /// messages and returns false.
        /// </summary>
        private bool					bInitialized = false;
        /// <summary>
        /// Tab page whose icon and visibility this control changes. It must be set through
        /// SetParent before InitializeTreeView, EnableErrorStatus(true) or the Close button run, or
        /// those steps throw.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage parentPage;
        private SDOperation sdOperation = null;
        private SDOperationProgress operationProgress = null;
        private string name;
        // Mutex object for the entire class
        private System.Object mutexObj = new System.Object();

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutErrorGroup;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton copy2ClipboardBtn;
        private OperationStatusTreeView OperationStatusView;
        private DevExpress.XtraLayout.LayoutControlGroup ErrorGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;

        /// <summary>
        /// Triggered when the user clicks on "clear" button in details 
        /// window
        /// </summary>
        public event ErrorDetailsClosed UserIgnoredError
        {
            // Synchronized accessors lock on the instance, not on mutexObj, so subscribing does
            // not wait for a running callback.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                errorDetailsClosed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                errorDetailsClosed -= value;
            }
        }
        public Boolean Initialized
        {
            get { return bInitialized; }
        }
        public SDOperation SDOperation
        {
            get { return sdOperation; }
            set { sdOperation = value; }
        }
        public SDOperationProgress SDOperationProgress
        {
            get { return operationProgress; }
            set { operationProgress = value; }
        }

		public OperationStatusControl()
		{
			// Required designer support
			InitializeComponent();

		}
        public void SetParent(DevExpress.XtraTab.XtraTabPage parentPage)
        {
            this.parentPage = parentPage;
        }

        public String CopyToClipBoard()
        {
            lock (mutexObj)
            {
                return this.OperationStatusView.CopyToClipBoard();
            }
        }

        /// <summary>
        /// Returns the control to its uninitialized state, so CallbackMessage ignores messages
        /// until InitializeTreeView runs again.
        /// </summary>
        public void Clear()
        {
            lock (mutexObj)
            {
                this.OperationStatusView.Clear();
                bInitialized = false;
                EnableErrorStatus(false);
            }
        }
        
   
        /// <summary>
        /// Stores the operation and progress before calling OperationStatusView.Initialize(this),
        /// which receives this control and so can read them. bInitialized is raised only after the
        /// tree is built. The error panel is then set from the current result, so an operation that
        /// has already failed opens with the panel expanded.
        /// </summary>
        public void InitializeTreeView(SDOperation operation, SDOperationProgress operationProgress, string name)
        {
            Bitmap bitmap;
            lock (mutexObj)
            {
                this.name = name;
                SDResourceAccessor res = SDResourceAccessor.GetUniqueInstance("SDManagedResources.SnapDriveResource");
                // The tab shows the icon_resume bitmap until EnableErrorStatus(true) replaces it
                // with stop.
                bitmap = SDResourceAccessor.GetBitmap("icon_resume");
                parentPage.Image = bitmap;

                this.SDOperation = operation;
                this.SDOperationProgress = operationProgress;

                // Initialize outer tree
                
                this.OperationStatusView.Initialize(this);

                bInitialized = true;

                if ((this.SDOperation != null) && (this.SDOperation.OperationResult != null) &&
                    this.SDOperation.OperationResult.Failed())
                {
                    EnableErrorStatus(true);
                }
                else
                {
                    EnableErrorStatus(false);
                }
            }
        }

        /// <summary>
        /// Callback function which will be called when callback events are made from
        /// snapdrive wrappers
        /// This function takes the message and displays true gui information
        /// </summary>
        /// <param name="sMachineName"></param>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        public bool CallbackMessage( SDOperation op, String sMachineName, string sMessage )
        {
            // Failure only ever expands the error panel here; nothing in this method collapses it,
            // so the panel stays open until Clear or Close. The return value is the tree view's
            // own result, or false before initialization.
            lock (mutexObj)
            {
                if (!bInitialized)
                {
                    return false;
                }

                // Check if error status should be enabled in the tabPage
                if ((op.OperationResult != null) && 
                    op.OperationResult.Failed())
                {
                    EnableErrorStatus(true);
                }


                return (this.OperationStatusView.CallbackMessage(op, sMachineName, sMessage));
            }
        }                   
        /// <summary>
        /// Runs without taking mutexObj and writes the string returned by the tree view to the log.
        /// </summary>
        private void copy2ClipboardBtn_Click(object sender, System.EventArgs e)
        {
            string clipboardInfo = this.OperationStatusView.CopyToClipBoard();
            LogUtility.WriteLog("Clipboard data is " + clipboardInfo);
        }
        /// <summary>
        /// Subscribers hear about the operation first, while sdOperation is still set. Its progress
        /// is then removed from the holder under the operation's machine name, the tree is cleared
        /// and the tab page hidden.
        /// </summary>
        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            {
                errorDetailsClosed( this.sdOperation );
                SDOperationProgressHolder holder = SDOperationProgressHolder.GetUniqueInstance();
                holder.RemoveOperationProgress( this.SDOperation.MachineName, this.SDOperation );
                Clear();
                parentPage.PageVisible = false;
                EnableErrorStatus(false);
            }
        }
        /// <summary>
        /// Passing true swaps the tab icon to the stop bitmap and expands ErrorGroup; passing false
        /// only collapses the group and leaves whichever icon was last set.
        /// </summary>
        public void EnableErrorStatus(bool bAllow)
        {
            if (bAllow)
            {
                SDResourceAccessor res = SDResourceAccessor.GetUniqueInstance("SDManagedResources.SnapDriveResource");
                Bitmap bitmap = SDResourceAccessor.GetBitmap("stop");
                parentPage.Image = bitmap;
            }
            this.ErrorGroup.Expanded = bAllow;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationStatusControl));
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition3 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition4 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition5 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition6 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition7 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition8 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition9 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition10 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition11 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition12 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition13 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition14 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition15 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition16 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition styleFormatCondition17 = new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.copy2ClipboardBtn = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.OperationStatusView = new OperationStatusTreeView();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutErrorGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ErrorGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OperationStatusView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutErrorGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl2
            // 
            this.layoutControl2.Controls.Add(this.panelControl2);
            this.layoutControl2.Controls.Add(this.panelControl1);
            this.layoutControl2.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutControl2, "layoutControl2");
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.Root = this.layoutControlGroup2;
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.CloseButton);
            this.panelControl2.Controls.Add(this.labelControl2);
            this.panelControl2.Controls.Add(this.copy2ClipboardBtn);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // CloseButton
            // 
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // copy2ClipboardBtn
            // 
            resources.ApplyResources(this.copy2ClipboardBtn, "copy2ClipboardBtn");
            this.copy2ClipboardBtn.Name = "copy2ClipboardBtn";
            this.copy2ClipboardBtn.Click += new System.EventHandler(this.copy2ClipboardBtn_Click);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.OperationStatusView);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // OperationStatusView
            // 
            this.OperationStatusView.Appearance.HorzLine.BackColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.HorzLine.BackColor2 = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.HorzLine.BorderColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.HorzLine.ForeColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.HorzLine.Options.UseBackColor = true;
            this.OperationStatusView.Appearance.HorzLine.Options.UseBorderColor = true;
            this.OperationStatusView.Appearance.HorzLine.Options.UseForeColor = true;
            this.OperationStatusView.Appearance.TreeLine.BackColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.TreeLine.BackColor2 = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.TreeLine.BorderColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.TreeLine.ForeColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.TreeLine.Options.UseBackColor = true;
            this.OperationStatusView.Appearance.TreeLine.Options.UseBorderColor = true;
            this.OperationStatusView.Appearance.TreeLine.Options.UseForeColor = true;
            this.OperationStatusView.Appearance.VertLine.BackColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.VertLine.BackColor2 = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.VertLine.BorderColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.VertLine.ForeColor = System.Drawing.Color.Transparent;
            this.OperationStatusView.Appearance.VertLine.Options.UseBackColor = true;
            this.OperationStatusView.Appearance.VertLine.Options.UseBorderColor = true;
            this.OperationStatusView.Appearance.VertLine.Options.UseForeColor = true;
            this.OperationStatusView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.OperationStatusView, "OperationStatusView");
            this.OperationStatusView.FormatConditions.AddRange(new DevExpress.XtraTreeList.StyleFormatConditions.StyleFormatCondition[] {
            styleFormatCondition1,
            styleFormatCondition2,
            styleFormatCondition3,
            styleFormatCondition4,
            styleFormatCondition5,
            styleFormatCondition6,
            styleFormatCondition7,
            styleFormatCondition8,
            styleFormatCondition9,
            styleFormatCondition10,
            styleFormatCondition11,
            styleFormatCondition12,
            styleFormatCondition13,
            styleFormatCondition14,
            styleFormatCondition15,
            styleFormatCondition16,
            styleFormatCondition17});
            this.OperationStatusView.Name = "OperationStatusView";
            this.OperationStatusView.OptionsBehavior.Editable = false;
            this.OperationStatusView.OptionsBehavior.ExpandNodeOnDrag = false;
            this.OperationStatusView.OptionsBehavior.ImmediateEditor = false;
            this.OperationStatusView.OptionsBehavior.KeepSelectedOnClick = false;
            this.OperationStatusView.OptionsBehavior.ResizeNodes = false;
            this.OperationStatusView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.OperationStatusView.OptionsView.ShowColumns = false;
            this.OperationStatusView.OptionsView.ShowFocusedFrame = false;
            this.OperationStatusView.OptionsView.ShowIndicator = false;
            // 
            // layoutControlGroup2
            // 
            resources.ApplyResources(this.layoutControlGroup2, "layoutControlGroup2");
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutErrorGroup});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Size = new System.Drawing.Size(540, 283);
            this.layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutErrorGroup
            // 
            resources.ApplyResources(this.layoutErrorGroup, "layoutErrorGroup");
            this.layoutErrorGroup.GroupBordersVisible = false;
            this.layoutErrorGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.ErrorGroup});
            this.layoutErrorGroup.Location = new System.Drawing.Point(0, 0);
            this.layoutErrorGroup.Name = "layoutErrorGroup";
            this.layoutErrorGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutErrorGroup.Size = new System.Drawing.Size(538, 281);
            this.layoutErrorGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl1;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(538, 158);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // ErrorGroup
            // 
            resources.ApplyResources(this.ErrorGroup, "ErrorGroup");
            this.ErrorGroup.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.ErrorGroup.GroupBordersVisible = false;
            this.ErrorGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2});
            this.ErrorGroup.Location = new System.Drawing.Point(0, 158);
            this.ErrorGroup.Name = "ErrorGroup";
            this.ErrorGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.ErrorGroup.Size = new System.Drawing.Size(538, 123);
            this.ErrorGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.panelControl2;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem2.Size = new System.Drawing.Size(538, 123);
            this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // OperationStatusControl
            // 
            this.Controls.Add(this.layoutControl2);
            this.Name = "OperationStatusControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OperationStatusView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutErrorGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
