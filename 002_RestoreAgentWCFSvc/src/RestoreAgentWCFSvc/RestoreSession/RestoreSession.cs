using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RestoreAgentWCFSvc.Properties;
using GaldaLor.SnapManager;

using vDiskClient;
using RestoreAgentUtils;

namespace RestoreAgentWCFSvc.RestoreSession
{
    /// <summary>
    /// The RestoreSession singleton is a singleton object that represents a self-service session. A connection needs to have been established (SetConfiguration) in order to
    /// use the instance. The object represents a self-service restore session ands returns information for the entities belonging to the session.
    /// </summary>
    public class RestoreSession : Singleton<RestoreSession>, IDisposable
    {
        private bool m_IsConfigured = false;
        private bool m_IsConfiguredCached = false;
        private bool m_SessionTypeCached = false;
        private SessionType m_SessionType = SessionType.SelfService;
        private SourceVMRepository m_SourceVMRepository = null;
        private VDiskExecutor m_vDiskExecutor = null;
        private DiskOperator m_DiskOperator = null;
        private string m_DestinationVMBIOSId = null;
        private ClonedDiskExpirationController m_diskExpirationCtlr = null;

        /// <summary>
        /// Prevent external instantiation
        /// </summary>
        private RestoreSession()
        {
            // The expiration controller lives for the whole process, not one session;
            // CleanupSession only expires its disks and never replaces it.
            this.m_diskExpirationCtlr = new ClonedDiskExpirationController();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes of underlying components.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of underlying components.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_diskExpirationCtlr != null)
                {
                    // After Dispose the controller field is null, so Shutdown, CleanupSession and
                    // disk mediators must not be used after this point.
                    this.m_diskExpirationCtlr.Dispose(); //may take a while
                    this.m_diskExpirationCtlr = null;
                }
            }
        }

        #endregion
        #region Session lifetime management

        /// <summary>
        /// A process global start call to start RestoreSession active components. Must be invoked after Singleton initialization.
        /// If this is not called, the cloned disk clean up and other background tasks will not start.
        /// This should generally be invoked before any other calls on this object.
        /// </summary>
        public void Startup()
        {
            LogUtility.WriteInfo("Starting RestoreSession active components.");

            // if a configuration exists in a persistence, expiratio timers for all the disks must all be started again.
            // This covers the case service is unloaded and disks timers have to be reactivated again.
            if (this.IsConfigured)
            {
                // Kick off expiration monitoring for all attached disks on all VMs
                IEnumerable<SourceVMInfo> sourceVMs = this.VMRepository.GetSourceVMsFromPersistence();
                foreach (SourceVMInfo sourceVM in sourceVMs)
                {
                    LogUtility.WriteVerbose("Scheduling all attached disks (VM <{0}>) for expiration", sourceVM.VMInfo.VirtualMachineName);

                    IEnumerable<HyperVisorVisibleVDiskCloneInfo> attachedDisks = sourceVM.GetPersistedAttachedClonedDisks();

                    foreach (HyperVisorVisibleVDiskCloneInfo disk in attachedDisks)
                    {
                        this.m_diskExpirationCtlr.ScheduleDiskForExpiration(disk);
                    }

                    LogUtility.WriteVerbose("Attached disks scheduled for VM.");
                }
            }
            LogUtility.WriteInfo("RestoreSession active components started.");
        }

        /// <summary>
        /// Stops all running components owned by this class, taking the least time possible.
        /// Do not call any other memeber after this; RestoreSession is torn down.
        /// </summary>
        public void Shutdown()
        {
            LogUtility.WriteInfo("Shutting down RestoreSession active components.");
            // Shutdown stops monitoring but does not dispose the controller; Dispose is still
            // needed to release it.
            this.m_diskExpirationCtlr.StopDiskExpirationMonitoring(5000); //Give it fixed 5 seconds
            LogUtility.WriteInfo("RestoreSession active components stopped.");
        }

        /// <summary>
        /// Establishes a new session with a new restore session configuration set. Called when user adds a new connection
        /// from restore wizard or an existing one is edited. Any existing connection data is cleared, and new initialized.
        /// </summary>
        /// <param name="restoreSessionConfiguration">A restore configuration representing the user restore session.</param>
        public void SetConfiguration(string restoreSessionConfiguration)
        {
            //Get the lock first - We do not want any object asking for us not get a half baked object out.
            lock (this) 
            {
                // Cleanup and the new configuration both run under the lock, so that readers never
                // see a half-reset cache nor cache the old configuration state again.
                this.CleanupSession();
                Singleton<SessionDataPersistence>.Instance.InitializeSessionData(restoreSessionConfiguration);
            }
        }
  
        /// <summary>
        /// Clears any persisted restore configuration. Use to reset restore session state.
        /// </summary>
        public void ClearConfiguration()
        {
            //Get the lock first - We do not want any object asking for us to get a half baked object out.
            lock (this)
            {
                this.CleanupSession();
                // The lazily cached IsConfigured and TypeOfSession values were reset above, so the
                // next read reflects the cleared persistence.
                Singleton<SessionDataPersistence>.Instance.CleanSessionData();
            }
        }

        /// <summary>
        /// Tests if a configured session exists.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                // lock here just to make values come out consistent
                lock (this)
                {
                    // The persistence lookup happens once per session; CleanupSession resets the
                    // flag so that a new configuration is read again.
                    if (!this.m_IsConfiguredCached)
                    {
                        this.m_IsConfigured = Singleton<SessionDataPersistence>.Instance.IsConfigurationExiststing();
                        this.m_IsConfiguredCached = true;
                    }
                }
                return this.m_IsConfigured;
            }
        }

        /// <summary>
        /// Gets the type of this session.
        /// </summary>
        public SessionType TypeOfSession
        {
            get
            {
                lock (this)
                {
                    if (!this.m_SessionTypeCached)
                    {
                        this.m_SessionType = Singleton<SessionDataPersistence>.Instance.SessionType;
                        this.m_SessionTypeCached = true;
                    }
                }
                return this.m_SessionType;
            }
        }

        #endregion
        #region Session Operations and Data

        /// <summary>
        /// Gets a SourceVMRepository representing a container of Source VM . May return null if IsConfigured is false.
        /// </summary>
        public SourceVMRepository VMRepository
        {
            get
            {
                // TypeOfSession takes the same lock, which is re-entrant, so reading it first only
                // avoids the nested lock.
                SessionType sessionType = this.TypeOfSession; //This will get read within the lock below - it is just to have sessionType handy in this member
                GuestIdentifier destinationVMIdentifier;
                
                lock (this)
                {
                    if (this.m_SourceVMRepository == null)
                    {
                        destinationVMIdentifier = new GuestIdentifier();
                        destinationVMIdentifier.Type = GuestIdentifierType.BIOSSerialNumber;
                        destinationVMIdentifier.ID = this.DestinationVMBiosId;
                        
                        if (sessionType == SessionType.Offline)
                        {
                            this.m_SourceVMRepository = new SourceVMRepositoryOffline(destinationVMIdentifier);
                        }
                        else if (sessionType == SessionType.SelfService)
                        {
                            // Online repositories reuse the single session executor, so all VM
                            // objects share one set of WCF channels.
                            this.m_SourceVMRepository = new SourceVMRepositoryOnline(destinationVMIdentifier, this.VDiskExecutor);
                        }
                        else
                        {
                            // CheckCondition with false always throws, so an unknown session type
                            // never leaves a null repository cached.
                            RARuntimeException.CheckCondition(false, "Unknown session type " + sessionType);
                        }
                    }
                }

                return this.m_SourceVMRepository;
            }
        }

        /// <summary>
        /// Internal helper property for disk operator.
        /// </summary>
        public DiskOperator DiskOperator
        {
            get
            {
                SessionType sessionType = this.TypeOfSession; // read out of lock, used inside lock below

                lock (this)
                {
                    if (this.m_DiskOperator == null)
                    {
                        if (sessionType == SessionType.Offline)
                        {
                            this.m_DiskOperator = new DiskOperatorOffline();
                        }
                        else if (sessionType == SessionType.SelfService)
                        {
                            this.m_DiskOperator = new DiskOperatorOnline(this.VDiskExecutor);
                        }
                        else
                        {
                            // sessionType has to be either Offline or SelfService, or an unknown session
                            RARuntimeException.CheckCondition(false, "Unknown session type " + sessionType);
                        }
                    }
                }

                return this.m_DiskOperator;
            }
        }

        /// <summary>
        /// BIOS id for the guest VM previously requested by SMVI. May return null if IsConfigured is false.
        /// </summary>
        private string DestinationVMBiosId
        {
            get
            {
                // This is cached for the life of the singleton and not cleared by CleanupSession,
                // so the BIOS id is looked up at most once per process.
                if (this.m_DestinationVMBIOSId == null)
                {
                    string destinationServerOverride = Properties.Settings.Default.DestinationGuestId;
                    // A non-empty DestinationGuestId setting replaces the real BIOS lookup; an
                    // empty setting means the id comes from the machine.
                    if (destinationServerOverride.Length > 0)
                    {
                        LogUtility.WriteInfo("Fakingn destination BIOS Id to the value in app.config");
                        this.m_DestinationVMBIOSId = destinationServerOverride;
                    }
                    else
                    {
                        LogUtility.WriteLog(eLogLevel.DEBUG, "Obtaining BIOS Id for current destination VM");
                        if (!BIOSInfo.GetBIOSId(out this.m_DestinationVMBIOSId))
                        {
                            throw new RAException("ERR_NO_BIOS_OBJ_FOUND");
                        }
                    }
                    LogUtility.WriteLog(eLogLevel.DEBUG, "BIOS Id for the Session : [{0}]", this.m_DestinationVMBIOSId);
                }

                return this.m_DestinationVMBIOSId;
            }
        }

        /// <summary>
        /// The next two properties are not meant for public consumpition.
        /// </summary>
        public VDiskExecutor VDiskExecutor
        {
            get
            {
                // Double-checked creation: the unlocked check skips the lock once the executor
                // exists, and the second check inside the lock stops two threads from both
                // creating one.
                if (this.m_vDiskExecutor == null)
                {
                    lock (this)
                    {
                        // Sanity check
                        RARuntimeException.CheckCondition(
                            (this.TypeOfSession == SessionType.SelfService),
                             "VDiskExecutor can be created only for SelfService session");

                        if (this.m_vDiskExecutor == null)
                        {
                            this.m_vDiskExecutor = new VDiskExecutor(
                                            this.DestinationVMBiosId,
                                            this.VDiskServiceEndPointAddress);
                        }
                    }
                }

                return this.m_vDiskExecutor;
            }
        }

        private EndpointAddress VDiskServiceEndPointAddress
        {
            get
            {
                RARuntimeException.CheckCondition(
                        (this.TypeOfSession == SessionType.SelfService),
                         "VDiskExecutor can be created only for SelfService session");


                RestoreAgentConfigurationHeader configHeader = Singleton<SessionDataPersistence>.Instance.GetSessionMetaDataHeader();
                string endpointURI = configHeader.SnapManagerService.Endpoint;
                
                LogUtility.WriteInfo("VDiskServiceEndPointAddress(): Reading Endpoint URI from server");

                // An explicit endpoint from the session metadata wins. Only when it is null or
                // empty is the configured path template filled with the server IP or FQDN, so the
                // template must contain a {0} placeholder.
                if (endpointURI == null ||
                    (endpointURI.Length == 0))
                {
                    LogUtility.WriteInfo("VDiskServiceEndPointAddress(): Endpoint URI is empty. Using server IPAddress/FQDN");
                    endpointURI = RestoreAgentWCFSvc.Properties.Settings.Default.VDiskServicePath;
                    if (RestoreAgentWCFSvc.Properties.Settings.Default.VDiskConnectUsingIP)
                    {
                        endpointURI = string.Format(endpointURI, configHeader.SnapManagerService.Server.IPAddress);
                    }
                    else
                    {
                        endpointURI = string.Format(endpointURI, configHeader.SnapManagerService.Server.FQDN);
                    }  
                }
                
                LogUtility.WriteInfo("VDiskServiceEndPointAddress(): Final server Endpoint URI is {0}", endpointURI);
                return new EndpointAddress(endpointURI);
            }
        }

        #endregion
        #region Disk Op Mediation

        /// <summary>
        /// Gets a disk op mediator that decides what the actual disk operation is for a partical Self-Service or Offline destination session.
        /// </summary>
        public DiskOperationMediator GetDiskOperationMediator(VDiskIdentifier diskId)
        {
            LogUtility.WriteVerbose("Fetching disk operation mediator for disk <{0}>", diskId.Value);

            DiskOperationMediator diskOpMediator = null;

            // TypeOfSession is read up to three times here. It is stable unless SetConfiguration
            // or ClearConfiguration runs at the same time.
            if (this.TypeOfSession == SessionType.Offline)
            {
                diskOpMediator = new DiskOperationMediatorOffline(diskId, this.DiskOperator, this.VMRepository, this.DiskExpirer);
            }
            else if (this.TypeOfSession == SessionType.SelfService)
            {
                diskOpMediator = new DiskOperationMediatorOnline(diskId, this.DiskOperator, this.VMRepository, this.DiskExpirer);
            }
            else
            {
                RARuntimeException.CheckCondition(false, "Unknown session type {0}", this.TypeOfSession);
            }

            LogUtility.WriteVerbose("Disk ops mediator prepared.");
            return diskOpMediator;
        }

        private ClonedDiskExpirationController DiskExpirer
        {
            get
            {
                return this.m_diskExpirationCtlr;
            }
        }

        #endregion
        #region Internal helper methods

        private void CleanupSession()
        {
            // although expiration is not actually a part of session, it is safe to clear it off here.
            this.m_diskExpirationCtlr.ExpireAllScheduledDisksNow();

            LogUtility.WriteLog(eLogLevel.DEBUG, "Destroying session data cache.");
            this.m_SourceVMRepository = null;
            this.m_IsConfiguredCached = false;
            this.m_SessionTypeCached = false;
            this.m_DiskOperator = null;
            if (this.m_vDiskExecutor != null)
            {
                // The executor is disposed here because this object created it and lent it to
                // every VM and disk operator; those cached objects are dropped above so that
                // nothing keeps the disposed executor.
                this.m_vDiskExecutor.Dispose();
                this.m_vDiskExecutor = null;
            }
        }

        #endregion
    }
}
