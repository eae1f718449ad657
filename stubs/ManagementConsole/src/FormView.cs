// Stands in for MMC 3.0 (Microsoft.ManagementConsole): a result-pane view hosting a WinForms control.
// MmcHost creates the view of the selected node, calls OnInitialize (whose base creates the control
// and hands it the view), OnShow and OnHide as the node is selected and left, OnRefresh and
// OnSelectionAction from the actions pane, and OnShutdown when the view closes.
using System;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    /// <summary>
    /// Implemented by a control that a form view hosts; Initialize hands it its view.
    /// </summary>
    public interface IFormViewControl
    {
        void Initialize(FormView view);
    }

    public class FormViewDescription
    {
        public FormViewDescription()
        {
        }

        public string DisplayName { get; set; }

        /// <summary>The FormView class the console creates.</summary>
        public Type ViewType { get; set; }

        /// <summary>The control class the view hosts.</summary>
        public Type ControlType { get; set; }
    }

    public class FormView
    {
        private readonly SelectionData selectionData;
        private ScopeNode scopeNode;
        private NamespaceSnapInBase snapIn;
        private FormViewDescription description;
        private Control control;

        public FormView()
        {
            selectionData = new SelectionData(this);
        }

        /// <summary>The node whose view this is.</summary>
        public ScopeNode ScopeNode
        {
            get { return scopeNode; }
        }

        /// <summary>The hosted control; set by OnInitialize.</summary>
        public Control Control
        {
            get { return control; }
        }

        public NamespaceSnapInBase SnapIn
        {
            get { return snapIn; }
        }

        /// <summary>What is selected inside the view, with its actions.</summary>
        public SelectionData SelectionData
        {
            get { return selectionData; }
        }

        /// <summary>
        /// Creates the description's control, keeps it in Control and calls its
        /// IFormViewControl.Initialize with this view.
        /// </summary>
        protected virtual void OnInitialize(AsyncStatus status)
        {
            control = (Control)Activator.CreateInstance(description.ControlType);
            IFormViewControl formViewControl = control as IFormViewControl;
            if (formViewControl != null)
            {
                formViewControl.Initialize(this);
            }
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        protected virtual void OnSelectionAction(Action action, AsyncStatus status)
        {
        }

        protected virtual void OnShutdown(SyncStatus status)
        {
        }

        internal FormViewDescription Description
        {
            get { return description; }
        }

        internal void Initialize(ScopeNode node, FormViewDescription viewDescription, AsyncStatus status)
        {
            scopeNode = node;
            snapIn = node.SnapIn;
            description = viewDescription;
            OnInitialize(status);
        }

        internal void Show()
        {
            OnShow();
        }

        internal void Hide()
        {
            OnHide();
        }

        internal void DoRefresh(AsyncStatus status)
        {
            OnRefresh(status);
        }

        internal void SelectionAction(Action action, AsyncStatus status)
        {
            OnSelectionAction(action, status);
        }

        internal void Shutdown(SyncStatus status)
        {
            OnShutdown(status);
        }

        internal void NotifySelectionChanged()
        {
            if (snapIn != null && snapIn.Host != null)
            {
                snapIn.Host.SelectionChanged(this);
            }
        }
    }

    /// <summary>
    /// The selection inside a view: its name, verbs and actions, shown by the console as a second
    /// section of the actions pane once Update has been called, until Clear.
    /// </summary>
    public sealed class SelectionData
    {
        private readonly FormView view;
        private readonly ActionsPaneItemCollection actionsPaneItems;
        private string displayName;
        private StandardVerbs enabledStandardVerbs = StandardVerbs.None;
        private bool hasSelection;

        internal SelectionData(FormView view)
        {
            this.view = view;
            actionsPaneItems = new ActionsPaneItemCollection(view.NotifySelectionChanged);
        }

        public ActionsPaneItemCollection ActionsPaneItems
        {
            get { return actionsPaneItems; }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; view.NotifySelectionChanged(); }
        }

        public StandardVerbs EnabledStandardVerbs
        {
            get { return enabledStandardVerbs; }
            set { enabledStandardVerbs = value; view.NotifySelectionChanged(); }
        }

        public string HelpTopic { get; set; }

        /// <summary>Makes the view's selection current, so the console shows its section.</summary>
        public void Update(object selectionObject, bool multiSelection, Guid[] uniqueNodeTypes, WritableSharedData sharedData)
        {
            hasSelection = true;
            view.NotifySelectionChanged();
        }

        /// <summary>Ends the selection: its name, verbs and actions go.</summary>
        public void Clear()
        {
            hasSelection = false;
            displayName = null;
            enabledStandardVerbs = StandardVerbs.None;
            actionsPaneItems.Clear();
        }

        internal bool HasSelection
        {
            get { return hasSelection; }
        }
    }
}
