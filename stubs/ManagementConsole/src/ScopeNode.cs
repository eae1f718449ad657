// Stands in for MMC 3.0 (Microsoft.ManagementConsole): a node of the console's scope tree. MmcHost
// shows it in its tree, calls OnExpand on the first expand or select and OnRefresh for the Refresh
// verb, lists its actions and shows its default view.
using System;
using System.Collections.Specialized;

namespace Microsoft.ManagementConsole
{
    public class ScopeNode
    {
        private readonly NamespaceSnapInBase snapIn;
        private readonly bool hideExpandIcon;
        private readonly ScopeNodeCollection children;
        private readonly ActionsPaneItemCollection actionsPaneItems;
        private readonly ActionsPaneItemCollection actionsPaneHelpItems;
        private readonly ViewDescriptionCollection viewDescriptions;
        private readonly WritableSharedData sharedData = new WritableSharedData();
        private readonly StringCollection subItemDisplayNames = new StringCollection();
        private string displayName = string.Empty;
        private int imageIndex = -1;
        private int selectedImageIndex = -1;
        private string helpTopic;
        private StandardVerbs enabledStandardVerbs = StandardVerbs.None;

        public ScopeNode()
            : this(false)
        {
        }

        /// <summary>
        /// With hideExpandIcon the console shows no expand sign before the node has children.
        /// </summary>
        public ScopeNode(bool hideExpandIcon)
        {
            this.hideExpandIcon = hideExpandIcon;
            snapIn = NamespaceSnapInBase.Current;
            children = new ScopeNodeCollection(this, snapIn);
            actionsPaneItems = new ActionsPaneItemCollection(NotifyChanged);
            actionsPaneHelpItems = new ActionsPaneItemCollection(NotifyChanged);
            viewDescriptions = new ViewDescriptionCollection(NotifyChanged);
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value ?? string.Empty; NotifyChanged(); }
        }

        /// <summary>Index into the snap-in's SmallImages.</summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; NotifyChanged(); }
        }

        public int SelectedImageIndex
        {
            get { return selectedImageIndex; }
            set { selectedImageIndex = value; NotifyChanged(); }
        }

        public string HelpTopic
        {
            get { return helpTopic; }
            set { helpTopic = value; }
        }

        public StandardVerbs EnabledStandardVerbs
        {
            get { return enabledStandardVerbs; }
            set { enabledStandardVerbs = value; NotifyChanged(); }
        }

        public ScopeNodeCollection Children
        {
            get { return children; }
        }

        /// <summary>The node this node was added under; null for a node under the primary node.</summary>
        public ScopeNode Parent { get; internal set; }

        public ActionsPaneItemCollection ActionsPaneItems
        {
            get { return actionsPaneItems; }
        }

        public ActionsPaneItemCollection ActionsPaneHelpItems
        {
            get { return actionsPaneHelpItems; }
        }

        public ViewDescriptionCollection ViewDescriptions
        {
            get { return viewDescriptions; }
        }

        public WritableSharedData SharedData
        {
            get { return sharedData; }
        }

        public StringCollection SubItemDisplayNames
        {
            get { return subItemDisplayNames; }
        }

        public NamespaceSnapInBase SnapIn
        {
            get { return snapIn; }
        }

        /// <summary>Raised when the node is selected and the console is about to show its actions.</summary>
        public event EventHandler ActionsActivated;

        protected virtual void OnExpand(AsyncStatus status)
        {
        }

        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        internal bool HideExpandIcon
        {
            get { return hideExpandIcon; }
        }

        internal void Expand(AsyncStatus status)
        {
            OnExpand(status);
        }

        internal void DoRefresh(AsyncStatus status)
        {
            OnRefresh(status);
        }

        internal void RaiseActionsActivated()
        {
            EventHandler handler = ActionsActivated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        internal void NotifyChanged()
        {
            if (snapIn != null && snapIn.Host != null)
            {
                snapIn.Host.NodeChanged(this);
            }
        }
    }
}
