using System.Windows.Forms;
using SDManagedResources;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Step dialog that collects an iSCSI session of a host with a storage system: the storage
    /// system, the host adapter and storage system portals, and the CHAP credentials. The choices
    /// land in ISCSISessionInfo; the caller establishes the session after OK.
    /// </summary>
    public class CreateISCSISessionWiz : SnapDriveSnapIn.WizardFormBase
    {
        public static string szCreateISCSISessionWiz = "Create iSCSI Session";
        public static string szISCSISessionFilerPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231");
        public static string szISCSISessionPortalPage = "iSCSI Portals";
        public static string szISCSISessionFinishPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_FINISH_473");

        private iSCSISessionInfo sessionInfo;

        public iSCSISessionInfo ISCSISessionInfo
        {
            get { return sessionInfo; }
        }

        /// <summary>
        /// Reads the host's adapter portals and connected targets first; the storage system name
        /// given is offered on the first step.
        /// </summary>
        public CreateISCSISessionWiz(SnapDriveServer svr, string szFilerName, VDSysInfoBuffer vdsysinfobuffer, string szHostName)
            : base(svr)
        {
            sessionInfo = new iSCSISessionInfo(svr, vdsysinfobuffer, szHostName);
            sessionInfo.FilerName = szFilerName;

            AddStep(new CreateISCSISessionFilerPage(this), szISCSISessionFilerPage);
            AddStep(new CreateISCSISessionPortalPage(this), szISCSISessionPortalPage);
            AddStep(new CreateISCSISessionFinishPage(this), szISCSISessionFinishPage);

            Name = "CreateISCSISessionWiz";
            this.Text = szCreateISCSISessionWiz;
            btnNext.Focus();
        }
    }
}
