// Stand-in for the vDisk web service the restore agent calls (the hypervisor's storage service,
// not rebuilt). It serves the operations the agent calls from state kept in memory: the guests,
// disks, access permissions and backups of its inventory file, and the clones and long-running
// operations the calls create. The other operations answer UnsupportedOperation: the agent calls
// none of them from a method a job reaches (SourceVMInfoOnline's backup create, restore, query,
// rename and delete and its version lookup call some, but nothing calls those methods).
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using vDiskClient;
using vDiskClient.www.galdalor.com.vdisk.v1.error;

namespace VDiskService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class HyperVisorStorageServiceStandIn : HyperVisorStorageService
    {
        private class Clone
        {
            public HyperVisorVisibleVDiskCloneInfo Info;
            public DateTime ExpiresAt;
        }

        private readonly object m_Lock = new object();
        private readonly Inventory m_Inventory;
        private readonly TimeSpan m_CloneLifetime;
        private readonly List<Clone> m_Clones = new List<Clone>();
        private readonly Dictionary<string, OperationInfo> m_Operations = new Dictionary<string, OperationInfo>();
        private int m_CloneCount;

        public HyperVisorStorageServiceStandIn(Inventory inventory, TimeSpan cloneLifetime)
        {
            m_Inventory = inventory;
            m_CloneLifetime = cloneLifetime;
        }

        public GuestAccessPermissionIterateResponse GuestAccessPermissionIterate(GuestAccessPermissionIterateRequest request)
        {
            lock (m_Lock)
            {
                InventoryGuest requester = Requester(request.GuestIdentificationHeader);
                object[] guests = requester.MayAccess.Select(FindGuest).Where(guest => guest != null).Select(GuestInfo).ToArray<object>();
                return new GuestAccessPermissionIterateResponse(new IterationResult { Results = guests });
            }
        }

        /// <summary>
        /// All backups of the guest at once: the agent asks with MaxIterationSize 0, no maximum.
        /// </summary>
        public BackupIterateResponse BackupIterate(BackupIterateRequest request)
        {
            lock (m_Lock)
            {
                InventoryGuest guest = AccessibleGuest(Requester(request.GuestIdentificationHeader), request.GuestIdentifier.ID);
                object[] backups = guest.Backups.Select(backup => ToBackup(guest, backup)).ToArray<object>();
                return new BackupIterateResponse(new IterationResult { Results = backups });
            }
        }

        /// <summary>
        /// The disks attached to the requesting guest: its own and the clones attached to it, all
        /// file-backed (the agent asks for all disks or for the file-backed ones).
        /// </summary>
        public VDiskDiscoverResponse VDiskDiscover(VDiskDiscoverRequest request)
        {
            lock (m_Lock)
            {
                InventoryGuest requester = Requester(request.GuestIdentificationHeader);
                List<HyperVisorVisibleVDiskInfo> disks = requester.Disks.Select(disk => ToVDisk(requester, disk)).ToList();
                disks.AddRange(ClonesOf(requester).Select(CurrentInfo));
                return new VDiskDiscoverResponse(Complete(new VDiskDiscoverResult { VDisks = disks.ToArray() }, null));
            }
        }

        /// <summary>
        /// Clones the disks as kept in the backup and attaches the clones to the requesting guest,
        /// each at the next free LUN of its controller 2.
        /// </summary>
        public VDiskCloneCreateResponse VDiskCloneCreate(VDiskCloneCreateRequest request)
        {
            lock (m_Lock)
            {
                InventoryGuest requester = Requester(request.GuestIdentificationHeader);
                InventoryGuest source = requester.MayAccess.Select(FindGuest)
                    .FirstOrDefault(guest => guest != null && guest.Backups.Any(backup => backup.Id == request.BackupID));
                if (source == null)
                {
                    return new VDiskCloneCreateResponse(Complete(null, "Backup " + request.BackupID + " is not found among the backups this guest may access."));
                }
                Backup backup = ToBackup(source, source.Backups.First(b => b.Id == request.BackupID));
                HyperVisorVisibleVDiskInfo[] vDisks = new HyperVisorVisibleVDiskInfo[request.VDisks.Length];
                for (int i = 0; i < vDisks.Length; i++)
                {
                    vDisks[i] = backup.VDisks.FirstOrDefault(disk => disk.ID.Value == request.VDisks[i].Value);
                    if (vDisks[i] == null)
                    {
                        return new VDiskCloneCreateResponse(Complete(null, "Virtual disk " + request.VDisks[i].Value + " is not in backup " + request.BackupID + "."));
                    }
                }

                List<HyperVisorVisibleVDiskCloneInfo> clones = new List<HyperVisorVisibleVDiskCloneInfo>();
                foreach (HyperVisorVisibleVDiskInfo vDisk in vDisks)
                {
                    int lun = 0;
                    while (ClonesOf(requester).Any(clone => clone.Info.GuestAttachment.SCSIAddress == "2:0:0:" + lun))
                    {
                        lun++;
                    }
                    Clone newClone = new Clone();
                    newClone.ExpiresAt = DateTime.Now + m_CloneLifetime;
                    newClone.Info = new HyperVisorVisibleVDiskCloneInfo
                    {
                        ID = new VDiskIdentifier { Value = vDisk.ID.Value + "-clone-" + (++m_CloneCount) },
                        GuestAttachment = new GuestAttachment { GuestInfo = GuestInfo(requester), SCSIAddress = "2:0:0:" + lun },
                        VDiskBackupInfo = new VDiskBackupInfo { VDiskInfo = vDisk },
                        BackupClonedFrom = new Backup { ID = backup.ID, Name = backup.Name },
                    };
                    m_Clones.Add(newClone);
                    clones.Add(CurrentInfo(newClone));
                }
                return new VDiskCloneCreateResponse(Complete(new VDiskCloneCreateResult { Clones = clones.ToArray() }, null));
            }
        }

        public VDiskCloneDeleteResponse VDiskCloneDelete(VDiskCloneDeleteRequest request)
        {
            lock (m_Lock)
            {
                InventoryGuest requester = Requester(request.GuestIdentificationHeader);
                List<Clone> clones = new List<Clone>();
                foreach (GuestVisibleVDiskInfo vDisk in request.VDisks)
                {
                    Clone clone = ClonesOf(requester).FirstOrDefault(c => c.Info.ID.Value == vDisk.ID.Value);
                    if (clone == null)
                    {
                        return new VDiskCloneDeleteResponse(Complete(null, "Clone " + vDisk.ID.Value + " is not attached to this guest."));
                    }
                    clones.Add(clone);
                }
                clones.ForEach(clone => m_Clones.Remove(clone));
                return new VDiskCloneDeleteResponse(Complete(null, null));
            }
        }

        public OperationQueryResponse OperationQuery(OperationQueryRequest request)
        {
            lock (m_Lock)
            {
                return new OperationQueryResponse(m_Operations[request.OperationReference.Value]);
            }
        }

        public VersionGetResponse VersionGet(VersionGetRequest request) { throw Unsupported("VersionGet"); }
        public IsGuestOperatingSystemSupportedResponse IsGuestOperatingSystemSupported(IsGuestOperatingSystemSupportedRequest request) { throw Unsupported("IsGuestOperatingSystemSupported"); }
        public ImplementationPropertiesGetResponse ImplementationPropertiesGet(ImplementationPropertiesGetRequest request) { throw Unsupported("ImplementationPropertiesGet"); }
        public AttributeListResponse AttributeList(AttributeListRequest request) { throw Unsupported("AttributeList"); }
        public OperationIterateResponse OperationIterate(OperationIterateRequest request) { throw Unsupported("OperationIterate"); }
        public OperationCancelResponse OperationCancel(OperationCancelRequest request) { throw Unsupported("OperationCancel"); }
        public IteratorNextResponse IteratorNext(IteratorNextRequest request) { throw Unsupported("IteratorNext"); }
        public IteratorCancelResponse IteratorCancel(IteratorCancelRequest request) { throw Unsupported("IteratorCancel"); }
        public VDiskPassThruCreateAndAttachResponse VDiskPassThruCreateAndAttach(VDiskPassThruCreateAndAttachRequest request) { throw Unsupported("VDiskPassThruCreateAndAttach"); }
        public VDiskPassThruDetachAndDeleteResponse VDiskPassThruDetachAndDelete(VDiskPassThruDetachAndDeleteRequest request) { throw Unsupported("VDiskPassThruDetachAndDelete"); }
        public BackupQueryResponse BackupQuery(BackupQueryRequest request) { throw Unsupported("BackupQuery"); }
        public BackupCreateResponse BackupCreate(BackupCreateRequest request) { throw Unsupported("BackupCreate"); }
        public BackupRestoreResponse BackupRestore(BackupRestoreRequest request) { throw Unsupported("BackupRestore"); }
        public BackupRenameResponse BackupRename(BackupRenameRequest request) { throw Unsupported("BackupRename"); }
        public BackupDeleteResponse BackupDelete(BackupDeleteRequest request) { throw Unsupported("BackupDelete"); }
        public HostBusAdapterListResponse HostBusAdapterList(HostBusAdapterListRequest request) { throw Unsupported("HostBusAdapterList"); }
        public StorageResourceAttachResponse StorageResourceAttach(StorageResourceAttachRequest request) { throw Unsupported("StorageResourceAttach"); }
        public StorageResourceDetachResponse StorageResourceDetach(StorageResourceDetachRequest request) { throw Unsupported("StorageResourceDetach"); }

        private InventoryGuest FindGuest(string id)
        {
            return m_Inventory.Guests.FirstOrDefault(guest => guest.Id == id);
        }

        /// <summary>
        /// The guest named by the request's guest identification header. Mono's WCF client writes
        /// message-contract headers with the DataContractSerializer even for an XmlSerializer
        /// contract, and its service side then hands the header over empty; such a header is read
        /// from the incoming message in the form it was written.
        /// </summary>
        private InventoryGuest Requester(GuestIdentificationHeader header)
        {
            if (header == null || header.GuestInfo == null)
            {
                header = OperationContext.Current.IncomingMessageHeaders.GetHeader<GuestIdentificationHeader>("GuestIdentificationHeader", "http://www.galdalor.com/vdisk/v1");
            }
            string id = (header.GuestInfo == null || header.GuestInfo.Identifier == null) ? null : header.GuestInfo.Identifier.ID;
            InventoryGuest guest = FindGuest(id);
            if (guest == null)
            {
                throw Fault(ErrorCode.GenericError, "Guest " + id + " is not known to the hypervisor.");
            }
            return guest;
        }

        private InventoryGuest AccessibleGuest(InventoryGuest requester, string id)
        {
            InventoryGuest guest = requester.MayAccess.Contains(id) ? FindGuest(id) : null;
            if (guest == null)
            {
                throw Fault(ErrorCode.GenericError, "Guest " + requester.Id + " may not access guest " + id + ".");
            }
            return guest;
        }

        private IEnumerable<Clone> ClonesOf(InventoryGuest guest)
        {
            return m_Clones.Where(clone => clone.Info.GuestAttachment.GuestInfo.ID.ID == guest.Id);
        }

        private static HyperVisorVisibleGuestInfo GuestInfo(InventoryGuest guest)
        {
            return new HyperVisorVisibleGuestInfo
            {
                ID = new GuestIdentifier { Type = GuestIdentifierType.BIOSSerialNumber, ID = guest.Id },
                VirtualMachineName = guest.Name,
            };
        }

        private static HyperVisorVisibleVDiskInfo ToVDisk(InventoryGuest guest, InventoryDisk disk)
        {
            return new HyperVisorVisibleVDiskInfo
            {
                ID = new VDiskIdentifier { Value = disk.Id },
                GuestAttachment = new GuestAttachment { GuestInfo = GuestInfo(guest), SCSIAddress = disk.ScsiAddress },
            };
        }

        private static Backup ToBackup(InventoryGuest guest, InventoryBackup backup)
        {
            return new Backup
            {
                ID = backup.Id,
                Name = backup.Name,
                VDisks = guest.Disks.Select(disk => ToVDisk(guest, disk)).ToArray(),
            };
        }

        /// <summary>
        /// The clone's info with the time left until it expires, in whole seconds.
        /// </summary>
        private static HyperVisorVisibleVDiskCloneInfo CurrentInfo(Clone clone)
        {
            double seconds = Math.Max(0, Math.Ceiling((clone.ExpiresAt - DateTime.Now).TotalSeconds));
            clone.Info.TimeUntilExpiration = XmlConvert.ToString(TimeSpan.FromSeconds(seconds));
            return clone.Info;
        }

        /// <summary>
        /// Records a finished operation: succeeded with its result, or failed with the error text.
        /// </summary>
        private OperationReference Complete(object result, string errorText)
        {
            OperationInfo operation = new OperationInfo();
            operation.OperationReference = new OperationReference { Value = "operation-" + (m_Operations.Count + 1) };
            operation.Status = (errorText == null) ? OperationStatus.Succeeded : OperationStatus.Failed;
            operation.Result = result;
            if (errorText != null)
            {
                operation.Error = new Error { Code = ErrorCode.GenericError, Message = new Message { Text = errorText } };
            }
            m_Operations.Add(operation.OperationReference.Value, operation);
            return operation.OperationReference;
        }

        private static FaultException<HyperVisorServiceFaultResponse> Fault(ErrorCode code, string text)
        {
            HyperVisorServiceFaultResponse detail = new HyperVisorServiceFaultResponse();
            detail.Error = new Error { Code = code, Message = new Message { Text = text } };
            return new FaultException<HyperVisorServiceFaultResponse>(detail, new FaultReason(text));
        }

        private static FaultException<HyperVisorServiceFaultResponse> Unsupported(string operation)
        {
            return Fault(ErrorCode.UnsupportedOperation, operation + " is not supported by this service.");
        }
    }
}
