/*
 * Holds the managed server and the busy, error and view-closed flags of a scope node, and passes
 * operation status, messages and failure cleanup on to the views through events. The Fire_ methods
 * raise those events, and the virtual methods above them call the Fire_ methods. The dialog,
 * message box and progress methods can be called from any thread. When called off the console
 * thread, each one runs itself again on that thread through SnapIn.Invoke. ShowProgressForm and
 * CloseProgressForm share one wait form, so a close only has an effect after a show has created
 * it.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Base of the snap-in's scope nodes: the managed server, the busy and error state, the events
    /// the views subscribe to, and the dialogs, message boxes and progress form that operations
    /// running on worker threads show on the console thread.
    /// </summary>
    public class SnapDriveGenericNode : ScopeNode
    {
        /// <summary>
        /// Returned unchanged by ManagedSnapDriveServer; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        public SnapDriveServer server;
        protected bool m_busy = false;
        protected bool m_error = false;
        /// <summary>
        /// True while the node's view is closed; set by SnapDriveGenericView.
        /// </summary>
        public bool bViewClosed = false;
        /// <summary>
        /// The one wait form shared by ShowProgressForm and CloseProgressForm, null while none is
        /// open; both methods first move to the console thread, so only that thread touches it.
        /// </summary>
        private WaitDialogForm progressForm;

        /// <summary>
        /// These signatures match the public UI methods, which lets each method hand itself to
        /// SnapIn.Invoke and run again on the console thread.
        /// </summary>
        private delegate DialogResult ShowDialogDelegate(Form form);
        private delegate DialogResult ShowMessageBoxDelegate(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        private delegate void ShowProgressFormDelegate(string caption, string title, Size size);
        private delegate void CloseProgressFormDelegate();

        #region Events
        public event SetOperationStatus SetOpStatus;
        public event CallbackMessage CallMessage;
        public event DeleteDummyNodeDelegate DeleteDummyNode;
        public event InsertVirtualDiskDelegate InsertVirtualDisk;
        public event ManageActionItemStateDelegate ManageActionItem;
        public event CleanupFailedOpDelegate CleanupFailedOp;
        #endregion

        #region Constructors
        public SnapDriveGenericNode()
        {
        }

        public SnapDriveGenericNode(SnapDriveServer svr)
        {
            server = svr;
        }

        /// <summary>
        /// hideExpandIcon goes to the ScopeNode base, which controls whether the console shows an
        /// expand sign for the node.
        /// </summary>
        public SnapDriveGenericNode(SnapDriveServer svr, bool hideExpandIcon)
            : base(hideExpandIcon)
        {
            server = svr;
        }
        #endregion

        public SnapDriveServer ManagedSnapDriveServer
        {
            get { return server; }
        }

        public bool IsErrorOccured
        {
            get { return m_error; }
        }

        #region Operation state
        public virtual void SetBusy(bool b)
        {
            m_busy = b;
        }

        public virtual bool IsBusy()
        {
            return m_busy;
        }

        public virtual void SetError(bool bError)
        {
            m_error = bError;
        }

        /// <summary>
        /// Empty here; subclasses override it to update their action items.
        /// </summary>
        public virtual void ManageActionItemState()
        {
        }

        /// <summary>
        /// This method and the two after it only raise the matching event, so an override that
        /// skips the base call stops subscribed views from being told.
        /// </summary>
        public virtual void SetOperationStatus(SDOperation operation)
        {
            Fire_SetOperationStatus(operation);
        }

        public virtual void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            Fire_CallbackMessage(operation, sMachineName, sMessage);
        }

        public virtual void CleanupFailedOperation(SDOperation currentoperation)
        {
            Fire_CleanupFailedOperation(currentoperation);
        }

        public virtual void Refresh()
        {
        }
        #endregion

        #region Fire events
        public void Fire_SetOperationStatus(SDOperation op)
        {
            // Copying the event to a local before the null test means that a handler removed on
            // another thread between the test and the call cannot cause a NullReferenceException;
            // with no subscribers nothing happens.
            SetOperationStatus handler = SetOpStatus;
            if (handler != null)
                handler(op);
        }

        public void Fire_CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            CallbackMessage handler = CallMessage;
            if (handler != null)
                handler(operation, sMachineName, sMessage);
        }

        public void Fire_CleanupFailedOperation(SDOperation currentoperation)
        {
            CleanupFailedOpDelegate handler = CleanupFailedOp;
            if (handler != null)
                handler(currentoperation);
        }

        public void Fire_InsertVirtualDisk(VDInfo vdInfo, SDOperation operation, bool bFocus)
        {
            InsertVirtualDiskDelegate handler = InsertVirtualDisk;
            if (handler != null)
                handler(vdInfo, operation, bFocus);
        }

        public void Fire_ManageActionItemState()
        {
            ManageActionItemStateDelegate handler = ManageActionItem;
            if (handler != null)
                handler();
        }
        #endregion

        #region UI on the console thread
        /// <summary>
        /// Shows the form modally over the console; callable from any thread.
        /// </summary>
        public DialogResult ShowDialog(Form form)
        {
            // Off the console thread, Invoke runs this same method there and blocks until the
            // dialog closes, then returns its result; on that second pass InvokeRequired is false
            // and the form is shown.
            if (SnapIn.InvokeRequired)
                return (DialogResult)SnapIn.Invoke(new ShowDialogDelegate(ShowDialog), new object[] { form });
            return SnapIn.Console.ShowDialog(form);
        }

        public DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (SnapIn.InvokeRequired)
                return (DialogResult)SnapIn.Invoke(new ShowMessageBoxDelegate(ShowMessageBox), new object[] { text, caption, buttons, icon });
            return XtraMessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>
        /// Shows a modeless wait form until CloseProgressForm; a second call replaces the caption.
        /// </summary>
        public void ShowProgressForm(string caption, string title, Size size)
        {
            if (SnapIn.InvokeRequired)
            {
                SnapIn.Invoke(new ShowProgressFormDelegate(ShowProgressForm), new object[] { caption, title, size });
                return;
            }
            // A form that was disposed elsewhere counts as absent, so a new one is made; a live
            // one only gets its title and caption replaced.
            if (progressForm != null && !progressForm.IsDisposed)
            {
                progressForm.Text = title;
                progressForm.Caption = caption;
                return;
            }
            // The new form gets the snap-in's skin name.
            progressForm = new WaitDialogForm(caption, title, size);
            progressForm.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
        }

        public void CloseProgressForm()
        {
            if (SnapIn.InvokeRequired)
            {
                // The close delegate takes no arguments, hence null; Invoke blocks until the form
                // is gone.
                SnapIn.Invoke(new CloseProgressFormDelegate(CloseProgressForm), null);
                return;
            }
            // Clearing the field after Dispose lets the next ShowProgressForm create a fresh form;
            // calling with no form open does nothing.
            if (progressForm != null)
            {
                progressForm.Close();
                progressForm.Dispose();
                progressForm = null;
            }
        }
        #endregion
    }
}
