// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the items of the actions pane. MmcHost lists
// them; clicking an enabled action raises Triggered (or, with no handler on a selection action,
// the view's OnSelectionAction).
using System;

namespace Microsoft.ManagementConsole
{
    public abstract class ActionsPaneItem
    {
        internal ActionsPaneItemCollection Owner;

        internal ActionsPaneItem()
        {
        }

        /// <summary>Tells the console that an item it may be showing has changed.</summary>
        internal void NotifyChanged()
        {
            ActionsPaneItemCollection owner = Owner;
            if (owner != null)
            {
                owner.NotifyChanged();
            }
        }
    }

    public abstract class ActionsPaneExtendedItem : ActionsPaneItem
    {
        private string displayName;
        private string description;
        private int imageIndex = -1;

        internal ActionsPaneExtendedItem(string displayName, string description)
        {
            this.displayName = displayName;
            this.description = description;
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; NotifyChanged(); }
        }

        public string Description
        {
            get { return description; }
            set { description = value; NotifyChanged(); }
        }

        /// <summary>Index into the snap-in's SmallImages.</summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; NotifyChanged(); }
        }
    }

    public class ActionEventArgs : EventArgs
    {
        private readonly Action action;

        internal ActionEventArgs(Action action)
        {
            this.action = action;
        }

        public Action Action
        {
            get { return action; }
        }
    }

    public class Action : ActionsPaneExtendedItem
    {
        public delegate void ActionEventHandler(object sender, ActionEventArgs e);

        private bool enabled = true;
        private object tag;

        public Action(string displayName, string description)
            : base(displayName, description)
        {
        }

        public Action(string displayName, string description, int imageIndex, object tag)
            : base(displayName, description)
        {
            ImageIndex = imageIndex;
            this.tag = tag;
        }

        /// <summary>A disabled action is shown greyed and cannot be clicked.</summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; NotifyChanged(); }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public event ActionEventHandler Triggered;

        internal bool HasTriggeredHandlers
        {
            get { return Triggered != null; }
        }

        internal void RaiseTriggered()
        {
            ActionEventHandler handler = Triggered;
            if (handler != null)
            {
                handler(this, new ActionEventArgs(this));
            }
        }
    }

    /// <summary>
    /// Only None and Refresh are defined in this stub; the MMC 3.0 StandardVerbs enum has further
    /// verbs, such as Delete, Properties and Rename.
    /// </summary>
    [Flags]
    public enum StandardVerbs
    {
        None = 0,
        Refresh = 0x10
    }
}
