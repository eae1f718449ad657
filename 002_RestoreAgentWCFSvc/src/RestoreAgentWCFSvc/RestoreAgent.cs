/*
 * Exposes the restore session over WCF. Each public operation wraps its work in Run, which lets
 * vDisk web service faults through and hands every other exception to RAExceptionHandler. Queries
 * look up the source VM in the session's repository and turn its backups and cloned disks into
 * hierarchy objects. Any exception the source VM reports comes back through an out parameter
 * instead of being thrown. Mount and dismount go to the disk operation mediator the session
 * returns for the disk id. Callback channels are kept in one static list shared by every
 * per-session instance and guarded by a lock, because ConcurrencyMode.Multiple lets calls overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RestoreAgentResources;
using RestoreAgentUtils;
using RestoreAgentWCFSvc.RestoreSession;
using vDiskClient;
using vDiskClient.www.galdalor.com.vdisk.v1.error;

namespace RestoreAgentWCFSvc
{
    /// <summary>
    /// The restore agent service. Every call goes to the process-wide RestoreSession; errors reach
    /// the client as RAFault, except faults of the vDisk web service, which pass through as they
    /// came. Clients that subscribed get OnBackupExpired for each disk the agent expires.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class RestoreAgent : IRestoreAgent
    {
        /// <summary>
        /// Static, so subscriptions from all client sessions land in one list; every access locks
        /// on the list itself.
        /// </summary>
        private static readonly List<IRestoreAgentCallBack> s_Clients = new List<IRestoreAgentCallBack>();

        private static RestoreSession.RestoreSession Session
        {
            get { return Singleton<RestoreSession.RestoreSession>.Instance; }
        }

        /// <summary>
        /// Tells every subscribed client that the disk expired.
        /// </summary>
        public static void CallClients(HyperVisorVisibleVDiskCloneInfo disk)
        {
            // The lock stays held while each client is called, so subscribing or unsubscribing
            // waits until every callback in the loop has returned.
            lock (s_Clients)
            {
                foreach (IRestoreAgentCallBack client in s_Clients)
                {
                    client.OnBackupExpired(disk);
                }
            }
        }

        public void SetConfiguration(string ConfigString)
        {
            // Run needs a result, so calls that return nothing give back a dummy true.
            Run(() => { Session.SetConfiguration(ConfigString); return true; });
        }

        public void ClearConfiguration()
        {
            Run(() => { Session.ClearConfiguration(); return true; });
        }

        public List<HyperVisorVisibleGuestInfo> GetAccessibleSourceVMs(out Exception exFromHyperVisor)
        {
            Exception ex = null;
            // The lambda assigns a local because C# forbids using an out parameter inside a
            // lambda; the out parameter is set from the local after Run returns.
            List<HyperVisorVisibleGuestInfo> vms = Run(() => Session.VMRepository.GetSourceVMs(out ex).Select(vm => vm.VMInfo).ToList());
            exFromHyperVisor = ex;
            return vms;
        }

        public List<HyperVisorBackupRootedHierarchy> GetBackups(GuestIdentifier guest, out Exception exFromHyperVisor)
        {
            Exception ex = null;
            List<HyperVisorBackupRootedHierarchy> backups = Run(() => BuildBackupHierarchies(FindSourceVM(guest), out ex));
            exFromHyperVisor = ex;
            return backups;
        }

        public List<HyperVisorDiskRootedHierarchy> GetDisks(GuestIdentifier guest, out Exception exFromHyperVisor)
        {
            Exception ex = null;
            List<HyperVisorDiskRootedHierarchy> disks = Run(() => BuildDiskHierarchies(FindSourceVM(guest), out ex));
            exFromHyperVisor = ex;
            return disks;
        }

        public bool GetBackupsAndDisks(GuestIdentifier guest, out List<HyperVisorBackupRootedHierarchy> backups, out List<HyperVisorDiskRootedHierarchy> disks, out Exception exFromHyperVisor)
        {
            Exception exBackups = null;
            Exception exDisks = null;
            List<HyperVisorDiskRootedHierarchy> diskList = null;
            backups = Run(() =>
            {
                // The VM is looked up once and both lists are built from it, backups first.
                SourceVMInfo sourceVM = FindSourceVM(guest);
                List<HyperVisorBackupRootedHierarchy> backupList = BuildBackupHierarchies(sourceVM, out exBackups);
                diskList = BuildDiskHierarchies(sourceVM, out exDisks);
                return backupList;
            });
            disks = diskList;
            // When both lists report an exception, the one from the backups is returned.
            exFromHyperVisor = exBackups ?? exDisks;
            // True when both lists came from the vDisk web service rather than the session data.
            return exFromHyperVisor == null;
        }

        public HyperVisorVisibleVDiskCloneInfo Mount(string backupId, VDiskIdentifier vDiskId, string mountPoint)
        {
            // The session picks the mediator for the disk; an unknown backup surfaces as an
            // RAException, which Run hands to RAExceptionHandler.
            return Run(() => Session.GetDiskOperationMediator(vDiskId).Mount(backupId, mountPoint));
        }

        public void Dismount(VDiskIdentifier vDiskId)
        {
            Run(() => { Session.GetDiskOperationMediator(vDiskId).UnMount(); return true; });
        }

        public bool IsConfigured()
        {
            return Run(() => Session.IsConfigured);
        }

        public SessionType GetSessionType()
        {
            return Run(() => Session.TypeOfSession);
        }

        public void SubscribToServerCallBack()
        {
            // GetCallbackChannel gives the duplex channel of the calling client's session.
            IRestoreAgentCallBack client = OperationContext.Current.GetCallbackChannel<IRestoreAgentCallBack>();
            lock (s_Clients)
            {
                // The check keeps the same channel from being added twice, so a client is not
                // called twice for one expired disk.
                if (!s_Clients.Contains(client))
                {
                    s_Clients.Add(client);
                }
            }
        }

        public void RemoveFromServerCallBackList()
        {
            IRestoreAgentCallBack client = OperationContext.Current.GetCallbackChannel<IRestoreAgentCallBack>();
            lock (s_Clients)
            {
                // Removing a channel that never subscribed does nothing.
                s_Clients.Remove(client);
            }
        }

        private static SourceVMInfo FindSourceVM(GuestIdentifier guest)
        {
            SourceVMInfo sourceVM;
            // A VM the repository does not know becomes ERR_VM_NOT_FOUND, which Run passes to
            // RAExceptionHandler like any other error.
            if (!Session.VMRepository.FindSourceVM(guest, out sourceVM))
            {
                throw new RAException(MessageConstants.ERR_VM_NOT_FOUND);
            }
            return sourceVM;
        }

        private static List<HyperVisorBackupRootedHierarchy> BuildBackupHierarchies(SourceVMInfo sourceVM, out Exception exFromHyperVisor)
        {
            return sourceVM.GetBackups(out exFromHyperVisor).Select(backup => new HyperVisorBackupRootedHierarchy(backup)).ToList();
        }

        private static List<HyperVisorDiskRootedHierarchy> BuildDiskHierarchies(SourceVMInfo sourceVM, out Exception exFromHyperVisor)
        {
            List<HyperVisorDiskRootedHierarchy> disks = new List<HyperVisorDiskRootedHierarchy>();
            // A null disk array is treated as empty, so the result is an empty list rather than
            // null.
            foreach (HyperVisorVisibleVDiskCloneInfo disk in sourceVM.GetDiscoveredClonedDisks(out exFromHyperVisor) ?? new HyperVisorVisibleVDiskCloneInfo[0])
            {
                // Each disk goes through the source VM's UpdateAccessPoint before it is wrapped,
                // so the returned hierarchy holds the disk as that call leaves it.
                sourceVM.UpdateAccessPoint(disk, true);
                disks.Add(new HyperVisorDiskRootedHierarchy(disk));
            }
            return disks;
        }

        /// <summary>
        /// Runs a call; faults of the vDisk web service pass through, any other error becomes an
        /// RAFault.
        /// </summary>
        private static T Run<T>(Func<T> call)
        {
            try
            {
                // The filter on the catch below leaves
                // FaultException<HyperVisorServiceFaultResponse> uncaught, so the client receives
                // the vDisk fault unchanged.
                return call();
            }
            catch (Exception ex) when (!(ex is FaultException<HyperVisorServiceFaultResponse>))
            {
                // If GenerateFaultException returns, throw rethrows the original exception with
                // its stack trace.
                RAExceptionHandler.GenerateFaultException(ex);
                throw;
            }
        }
    }
}
