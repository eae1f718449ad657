namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RestoreAgentUtils;
    using vDiskClient;

    /// <summary>
    /// The source VMs whose backups the destination VM (this guest) may restore from. Subclasses
    /// say where the list comes from; the VMs last obtained are kept in the session data.
    /// </summary>
    public abstract class SourceVMRepository
    {
        private GuestIdentifier m_DestinationVMId;

        protected SourceVMRepository(GuestIdentifier destinationVMId)
        {
            m_DestinationVMId = destinationVMId;
        }

        /// <summary>
        /// Gets the guests this VM may access. Returns a watermark that grows with each list obtained
        /// from its primary source.
        /// </summary>
        protected abstract int GetSourceVMsInfo(out IEnumerable<HyperVisorVisibleGuestInfo> guestList, out Exception exFromHyperVisor);

        protected abstract SourceVMInfo CreateSourceVM(HyperVisorVisibleGuestInfo guestInfo, bool isDestinationVM);

        /// <summary>
        /// Gets the source VMs this VM may access. A non-null exFromHyperVisor tells that the list
        /// came from the session data because the primary source failed.
        /// </summary>
        public IEnumerable<SourceVMInfo> GetSourceVMs(out Exception exFromHyperVisor)
        {
            IEnumerable<HyperVisorVisibleGuestInfo> guestList;
            GetSourceVMsInfo(out guestList, out exFromHyperVisor);
            return guestList.Select(guestInfo => CreateSourceVM(guestInfo)).ToList();
        }

        public IEnumerable<HyperVisorVisibleGuestInfo> GetPersistedGuestsInfo()
        {
            return Singleton<SessionDataPersistence>.Instance.GetPersistedVirtualMachines();
        }

        public IEnumerable<SourceVMInfo> GetSourceVMsFromPersistence()
        {
            return GetPersistedGuestsInfo().Select(guestInfo => CreateSourceVM(guestInfo)).ToList();
        }

        /// <summary>
        /// Finds a source VM among those kept in the session data.
        /// </summary>
        public bool FindSourceVM(GuestIdentifier vmId, out SourceVMInfo sourceVM)
        {
            sourceVM = GetSourceVMsFromPersistence().FirstOrDefault(vm => vm.VMInfo.ID.ID == vmId.ID);
            return sourceVM != null;
        }

        private SourceVMInfo CreateSourceVM(HyperVisorVisibleGuestInfo guestInfo)
        {
            return CreateSourceVM(guestInfo, guestInfo.ID.ID == m_DestinationVMId.ID);
        }
    }
}
