using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.ServiceModel;
using System.Collections.Generic;
using GaldaLor.SnapManager;
using System.Xml.Serialization;
using RestoreAgentUtils;

using vDiskClient;
namespace RestoreAgentWCFSvc.RestoreSession
{
    /// <summary>
    /// A sorce VM in a self-service restore session. Processes requests via underlying VDiskService WCF IHyperVisorStorageService interface.
    /// </summary>
    public class SourceVMInfoOnline: SourceVMInfo
    {
        /// <summary>
        /// The WCF executor for VDiskService.
        /// 
        /// Note: WCF executor can only be passed in as it is instantiated by the RestoreSession, which is the only one with sufficient information to
        /// create one. RestoreSession will create one WCF executor and then will use it in all its VM objects. This way reuses WCF channels that are
        /// opened against the VDiskService and does not have to start one up every time we have to communicate to VDiskService.
        /// </summary>
        private VDiskExecutor m_wcfExecutor = null;

        /// <summary>
        /// Shared serializer for IterationResult with Backup as an extra type, built once and reused.
        /// </summary>
        private static readonly XmlSerializer s_iterationResultSerializer = new XmlSerializer(typeof(IterationResult),
                            new Type[] { typeof(Backup) });
        /// <summary>
        /// Instantiates a SourceVMInfo object for self service mode.
        /// </summary>
        /// <param name="vmInfo">VM information for Source VM Object.</param>
        /// <param name="wcfExecutor">The WCF executor for VDiskService. This is created by RestoreSession object and is made available to this object.</param>
        public SourceVMInfoOnline(HyperVisorVisibleGuestInfo vmInfo, VDiskExecutor wcfExecutor, bool isDestinationVM = false) : base(vmInfo, isDestinationVM)
        {
            // The executor is shared across every VM object of the session, so this object must
            // not dispose it; RestoreSession owns and disposes it.
            m_wcfExecutor = wcfExecutor;
        }

        /// <summary>
        /// Gets the array of Source VM Backups from the VDiskService (proxied through hypervisor).
        /// </summary>
        /// <param name="exFromHyperVisor">If the runtime fails to obtained the list of backups from VDiskService (maybe VDiskService is down?) then this variable contains
        /// that exception. The caller can determine from this whether the list was obtained from the data cached inside the runtime instead of VDiskSerice, which is the primary
        /// source for this data for SelfService mode.</param>
        /// <returns>An array of Source VM Backups from the downstream VDiskService (proxied through hypervisor) (may be empty but not null).
        /// In case of failure to get it from downstream, this would be the backups as last known by the runtime as retrieved from session data, or may then be empty but not null.</returns>
        public override IEnumerable<Backup> GetBackups(out Exception exFromHyperVisor)
        {
            LogUtility.WriteInfo("SourceVMInfoOnline::GetBackups() - VM ID {0}", this.VMInfo.ID.ID);
            List<Backup> backups = new List<Backup>();
            exFromHyperVisor = null;
            try
            {
                IterationResult backupIterationResult = null;

                // Execute runs the call synchronously on the shared channel, so
                // backupIterationResult is set once it returns.
                this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
                {
                    backupIterationResult = svcClient.BackupIterate(
                        this.m_wcfExecutor.vDiskVersionHeader,
                        this.m_wcfExecutor.vDiskClientHeader,
                        this.m_wcfExecutor.GuestHeader,
                        this.m_wcfExecutor.AuthHeader,
                        this.VMInfo.ID,
                        0 // Zero indicates no Maximum
                        );
                });

                // The shared serializer knows Backup as an extra type because the Results array
                // holds Backup instances behind a base type, and serializing them otherwise would
                // fail.
                using (StringWriter sw = new StringWriter())
                {
                    s_iterationResultSerializer.Serialize(sw, backupIterationResult);
                    LogUtility.WriteVerbose("Response:\n" + sw.ToString());
                }

                // Results is assumed non-null; a null list from the service would throw
                // NullReferenceException here, which the RAException handler below does not catch.
                foreach (Backup backup in backupIterationResult.Results.AsEnumerable())
                {
                    backups.Add(backup);
                }

                // we were able to get it from VDiskService. So persist it so that if VDiskService is down at a later time, we can still return this data.
                Singleton<SessionDataPersistence>.Instance.PersistBackupsForVM(this.VMInfo.ID, backups.ToArray());

            }
            catch (RAException raEx)
            {
                // Only RAException triggers the fallback to cached data; any other exception,
                // including one from serialization, reaches the caller.
                LogUtility.WriteLog(eLogLevel.WARNING, "Exception occurred while calling BackupIterate()."
                                + "Retrieving Backups from persistence.\n Error: " + raEx.Message);
                IEnumerable<Backup> persistedBackupsList = null;
                // The cached list may be null when nothing was ever persisted for this VM, so it
                // is replaced with an empty list to keep the never-null contract.
                persistedBackupsList = this.GetPersistedBackups();
                if (persistedBackupsList == null)
                    persistedBackupsList = new List<Backup>();

                backups = persistedBackupsList.ToList();
                // Only the message is carried over, so the caller can tell that cached data was
                // returned but does not see the original exception type.
                exFromHyperVisor = new Exception(raEx.Message);
            }

            return backups;

        }

        /// <summary>
        /// Gets the array of Cloned Disks (currently discovered) from the VDiskService (proxied through hypervisor).
        /// </summary>
        /// <param name="exFromHyperVisor">If the runtime fails to obtained the list of cloned disks  from VDiskService (maybe VDiskService is down?) then this variable contains
        /// that exception. The caller can determine from this whether the list was obtained from the data cached inside the runtime instead of VDiskSerice, which is the primary
        /// source for this data for SelfService mode.</param>
        /// <returns>An array of Cloned Disks that are currently attached and discovered on the Hypervisor  (proxied through hypervisor) (may be empty but not null).
        /// In case of failure to get it from downstream, this would be the backups as last known by the runtime as retrieved from session data, or may then be empty but not null.</returns>
        public override IEnumerable<HyperVisorVisibleVDiskCloneInfo> GetDiscoveredClonedDisks(out Exception exFromHyperVisor)
        {
            LogUtility.WriteInfo("SourceVMInfoOnline::GetDiscoveredClonedDisks() - VM ID {0}", this.VMInfo.ID.ID);
            // The cache is written only on a successful discover, so a failed call never
            // overwrites the last good list.
            exFromHyperVisor = null;
            IEnumerable<HyperVisorVisibleVDiskCloneInfo> clonedDisks = null;

            try
            {
                OperationReference operationRef = null;
                OperationInfo operationInfo = null;
                this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
                {
                    operationRef = svcClient.VDiskDiscover(
                            this.m_wcfExecutor.vDiskVersionHeader,
                            this.m_wcfExecutor.vDiskClientHeader,
                            this.m_wcfExecutor.GuestHeader,
                            this.m_wcfExecutor.AuthHeader,
                            null // No Filter
                            );
                });

                // The discover is asynchronous on the service side; this waits for the operation
                // to finish, passing 30 as the wait limit, and a failure switches to the cached
                // disks.
                if (!RAOperationResult.GetOperationResult(operationRef, this.m_wcfExecutor, 30, out operationInfo))
                {
                    throw new RAException("ERR_VDISKDISCOVER_FAILED", operationInfo.Error.Message.Text);
                }


                // The cast assumes the completed discover operation always returns a
                // VDiskDiscoverResult.
                VDiskDiscoverResult discoveredVDisks = (VDiskDiscoverResult)operationInfo.Result;

                // Test only - Start (Dump XML Structure object to log)
                XmlSerializer xmlSer = new XmlSerializer(typeof(VDiskDiscoverResult));
                using (StringWriter sw = new StringWriter())
                {
                    xmlSer.Serialize(sw, discoveredVDisks);
                    LogUtility.WriteVerbose("Response:\n" + sw.ToString());
                }
                // Test only - End

                HyperVisorVisibleVDiskInfo[] disks = discoveredVDisks.VDisks;

                // Note the use of lambda to get the subset of disks that are special
                // cloned disks object and restoring the array to its original type. We cannot just cast it as the object
                // we have is an instance of an abstract type.
                clonedDisks = disks.Where(disk => (disk.GetType().Equals(typeof(HyperVisorVisibleVDiskCloneInfo))
                                                        && (((HyperVisorVisibleVDiskCloneInfo)disk).VDiskBackupInfo.VDiskInfo.GuestAttachment.GuestInfo.ID.ID.Equals(this.VMInfo.ID.ID)))).Select(disk => (HyperVisorVisibleVDiskCloneInfo)disk);

                // patch the TimeOfExpiration in the VDisk
                foreach (HyperVisorVisibleVDiskCloneInfo clonedDisk in clonedDisks.ToArray<HyperVisorVisibleVDiskCloneInfo>())
                {
                    // The service reports a relative duration in xsd:duration form, such as
                    // "PT1H30M"; it is turned into an absolute local time here, so a 90-minute
                    // duration read at 10:00 gives 11:30.
                    TimeSpan TimeUntilExpiration = SoapDuration.Parse(clonedDisk.TimeUntilExpiration);
                    // The query is lazy, but it yields the same object instances each time it is
                    // enumerated, so the TimeOfExpiration set here appears in the array that is
                    // persisted below.
                    clonedDisk.TimeOfExpiration = DateTime.Now + TimeUntilExpiration;
                }

                // we were able to get it from VDiskService. So persist it so that if VDiskService is down at a later time, we can still return this data.
                Singleton<SessionDataPersistence>.Instance.PersistDisksForVM(this.VMInfo.ID, clonedDisks.ToArray<HyperVisorVisibleVDiskCloneInfo>());

            }
            catch (RAException raEx)
            {
                LogUtility.WriteLog(eLogLevel.WARNING, "Exception occurred while calling VDiskDiscover()."
                                + "Retrieving disks from persistence.\n Error: " + raEx.Message);
                // Unlike GetBackups, the cached result is returned as it is, so this can be null
                // if nothing was persisted.
                clonedDisks = GetPersistedAttachedClonedDisks();
                exFromHyperVisor = new Exception(raEx.Message);
            }
            return clonedDisks;
        }

        public void CreateBackUp(string backupName, string[] vdiskIdentifier, bool bUpdateSnapMirror)
        {
            LogUtility.WriteVerbose("CreateBackUp" + backupName);
            // Each plain string is wrapped in a VDiskIdentifier in the same order; an empty array
            // passes no disks to BackupCreate.
            VDiskIdentifier[] vID = new VDiskIdentifier[vdiskIdentifier.Length];

            for (int i = 0; i < vdiskIdentifier.Length; i++)
            {
                LogUtility.WriteVerbose("CreateBackUp" + vdiskIdentifier[i]);
                VDiskIdentifier vtmpID = new VDiskIdentifier();
                vtmpID.Value = vdiskIdentifier[i];
                vID[i] = vtmpID;

                LogUtility.WriteVerbose("CreateBackUp" + vID[i].Value);
            }

            OperationReference operationRef = null;
            OperationInfo operationInfo = null;
            this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                operationRef = svcClient.BackupCreate(
                        this.m_wcfExecutor.vDiskVersionHeader,
                        this.m_wcfExecutor.vDiskClientHeader,
                        this.m_wcfExecutor.GuestHeader,
                        this.m_wcfExecutor.AuthHeader,
                        backupName,
                        bUpdateSnapMirror,
                        vID
                        );
            });

            // The backup is complete only when the operation finishes. A failure is thrown as a
            // plain Exception, so the RAException fallbacks in the callers do not catch it.
            if (!RAOperationResult.GetOperationResult(operationRef, this.m_wcfExecutor, 30, out operationInfo))
            {
                throw new Exception(operationInfo.Error.Message.Text);
            }
        }
        public IEnumerable<HyperVisorVisibleVDiskInfo> GetDiscoveredDisks()
        {
            LogUtility.WriteInfo("SourceVMInfoOnline::GetDiscoveredDisks() - VM ID {0}", this.VMInfo.ID.ID);

            OperationReference operationRef = null;
            OperationInfo operationInfo = null;

            // The filter restricts discovery to file-backed disks, unlike
            // GetDiscoveredClonedDisks, which discovers all disks.
            VDiskBackingTypeDiscoveryFilter filter = new VDiskBackingTypeDiscoveryFilter();
            filter.BackingType = VDiskBackingType.File;

            this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                operationRef = svcClient.VDiskDiscover(
                        this.m_wcfExecutor.vDiskVersionHeader,
                        this.m_wcfExecutor.vDiskClientHeader,
                        this.m_wcfExecutor.GuestHeader,
                        this.m_wcfExecutor.AuthHeader,
                        filter
                        );
            });

            // This method has no cached fallback; a discover failure always reaches the caller.
            if (!RAOperationResult.GetOperationResult(operationRef, this.m_wcfExecutor, 30, out operationInfo))
            {
                throw new RAException("ERR_VDISKDISCOVER_FAILED", operationInfo.Error.Message.Text);
            }
            VDiskDiscoverResult discoveredVDisks = (VDiskDiscoverResult)operationInfo.Result;
            // Test only - Start (Dump XML Structure object to log)
            XmlSerializer xmlSer = new XmlSerializer(typeof(VDiskDiscoverResult));
            using (StringWriter sw = new StringWriter())
            {
                xmlSer.Serialize(sw, discoveredVDisks);
                LogUtility.WriteVerbose("Response:\n" + sw.ToString());
            }
            // Test only - End

            HyperVisorVisibleVDiskInfo[] disks = discoveredVDisks.VDisks;
                        
            // Each disk's access point is updated before the array is returned, so callers get
            // disks that have been through UpdateAccessPoint.
            foreach (HyperVisorVisibleVDiskInfo hyperVDiskInfo in disks)
            {
                UpdateAccessPoint(hyperVDiskInfo, true);
            }

            return disks;

        }

        public void RestoreBackUp(string backupName, string vdiskIdentifier)
        {
            LogUtility.WriteVerbose("RestoreBackUp");
            // Restore targets exactly one disk, wrapped in a one-element array because
            // BackupRestore takes a list.
            VDiskIdentifier[] vID = new VDiskIdentifier[1];
            VDiskIdentifier vtmpID = new VDiskIdentifier();
            vtmpID.Value = vdiskIdentifier;
            vID[0] = vtmpID;

            OperationReference operationRef = null;
            OperationInfo operationInfo = null;

            this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                operationRef = svcClient.BackupRestore(
                        this.m_wcfExecutor.vDiskVersionHeader,
                        this.m_wcfExecutor.vDiskClientHeader,
                        this.m_wcfExecutor.GuestHeader,
                        this.m_wcfExecutor.AuthHeader,
                        backupName,
                        vID
                        );
            });

            if (!RAOperationResult.GetOperationResult(operationRef, this.m_wcfExecutor, 30, out operationInfo))
            {
                LogUtility.WriteVerbose("RestoreBackUp failed" + operationInfo.Error.Message.Text);
                throw new Exception(operationInfo.Error.Message.Text);
            }
        }

        public string GetBackupId(string backupName)
        {
            LogUtility.WriteVerbose("GetBackupId");
            String id = null;

            Backup bkup = null;

            this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                bkup = svcClient.BackupQuery(this.m_wcfExecutor.vDiskVersionHeader,
                                        this.m_wcfExecutor.vDiskClientHeader,
                                        this.m_wcfExecutor.GuestHeader,
                                        this.m_wcfExecutor.AuthHeader,
                                        backupName);
            });

            // A null reply from BackupQuery for an unknown name throws NullReferenceException
            // here.
            id = bkup.ID;
            
            return id;
        }

        public void RenameBackUp(string oldBackupName, string newBackupName)
        {
            LogUtility.WriteVerbose("RenameBackUp");

            this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                // The rename and delete calls are synchronous and return no operation reference,
                // so there is nothing to poll; errors surface as exceptions from Execute.
                svcClient.BackupRename(this.m_wcfExecutor.vDiskVersionHeader,
                                        this.m_wcfExecutor.vDiskClientHeader,
                                        this.m_wcfExecutor.GuestHeader,
                                        this.m_wcfExecutor.AuthHeader,
                                        oldBackupName,
                                        newBackupName);
            });

            LogUtility.WriteVerbose("Finish RenameBackUp");
        }

        public void DeleteBackUp (string backupId)
        {
            LogUtility.WriteVerbose("DeleteBackUp");
            
            this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                svcClient.BackupDelete(this.m_wcfExecutor.vDiskVersionHeader,
                    this.m_wcfExecutor.vDiskClientHeader,
                    this.m_wcfExecutor.GuestHeader,
                    this.m_wcfExecutor.AuthHeader,
                    backupId);
            });
            LogUtility.WriteVerbose("Finish DeleteBackUp");
        }

        public bool GetSMVIVersion(out string strSMVIVersion)
        {
            bool bSMVIVersionFound = false;
            strSMVIVersion = null;

            try
            {
                LogUtility.WriteVerbose("GetSMVIVersion");
                
                vDiskClient.Attribute[] attribs = null;

                this.m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
                {
                    attribs = svcClient.AttributeList(this.m_wcfExecutor.vDiskVersionHeader,
                        this.m_wcfExecutor.vDiskClientHeader,
                        this.m_wcfExecutor.GuestHeader,
                        this.m_wcfExecutor.AuthHeader,
                        null, null);
                });

                // If several attributes are named "version", the last one wins. The cast assumes
                // "version" is always single-valued; a cast failure is caught below and yields
                // false.
                foreach (vDiskClient.Attribute attrib in attribs)
                {
                    if (attrib.Name == "version")
                    {
                        SingleValuedAttribute singlevalueattr = (SingleValuedAttribute)attrib;                        
                        strSMVIVersion = singlevalueattr.Value;
                        bSMVIVersionFound = true;
                    }
                }
            }
            catch (Exception raEx)
            {
                LogUtility.WriteLog(eLogLevel.WARNING, "Exception occurred while calling GetSMVIVersion()."
                                + "\n Error: " + raEx.Message);
            }

            LogUtility.WriteVerbose("Finish GetSMVIVersion");

            return bSMVIVersionFound;
        }
    }
}
