/*
 * Serves an Offline session's source VMs from the session data alone: the guest list is read back
 * from persistence with no error reported, and each guest becomes a SourceVMInfoOffline, which
 * also reads its backups and disks from persistence.
 */
namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Collections.Generic;
    using vDiskClient;

    /// <summary>
    /// Source VMs of an Offline session: only those kept in the session data.
    /// </summary>
    public class SourceVMRepositoryOffline : SourceVMRepository
    {
        public SourceVMRepositoryOffline(GuestIdentifier destinationVMId)
            : base(destinationVMId)
        {
        }

        protected override int GetSourceVMsInfo(out IEnumerable<HyperVisorVisibleGuestInfo> guestList, out Exception exFromHyperVisor)
        {
            exFromHyperVisor = null;
            guestList = GetPersistedGuestsInfo();
            // The watermark stays zero because no list comes from a primary source; GetSourceVMs
            // ignores this value anyway.
            return 0;
        }

        protected override SourceVMInfo CreateSourceVM(HyperVisorVisibleGuestInfo guestInfo, bool isDestinationVM)
        {
            return new SourceVMInfoOffline(guestInfo, isDestinationVM);
        }
    }
}
