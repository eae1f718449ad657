// Stands in for DevExpress (DevExpress.XtraNavBar): navigation bar groups and their control containers. The
// snap-in creates groups without a navigation bar, so a group only keeps its settings; its container is a Panel.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, ControlContainer }

    public class NavBarGroup : Component
    {
        public string Name { get; set; } = "";
        public bool Expanded { get; set; }
        public int GroupClientHeight { get; set; }
        public NavBarGroupStyle GroupStyle { get; set; } = NavBarGroupStyle.Default;
        public NavBarGroupControlContainer ControlContainer { get; set; }
    }

    public class NavBarGroupControlContainer : Panel
    {
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>Placeholder of a namespace the snap-in imports without using its types.</summary>
    public class NavBarViewInfo
    {
    }
}
