/*
 * A DevExpress tree list node type that adds nothing to its base.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace SnapDriveSnapIn
{
    public class iSCSISessionNode : TreeListNode
    {
        /// <summary>
        /// Passes the ID and owner straight to the base constructor.
        /// </summary>
        public iSCSISessionNode(int ID, TreeListNodes owner)
            : base(ID, owner)
        {
        }
    }
}
