namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Threading;
    using System.Linq;
    using Microsoft.Win32;
    using RestoreAgentUtils;
    using vDiskClient;
    using RestoreAgentWCFSvc.Properties;

    /// <summary>
    /// Manages the cloned disks exipration. Maintains the list of disks with expiration and monitors the expiration to unmont
    /// any disk that has expired.
    /// </summary>
    public class ClonedDiskExpirationController : System.IDisposable
    {
        /// <summary>
        /// Created lazily by EnsureExpirationThreadStarted and reset to null on stop, so a later
        /// schedule starts a new thread.
        /// </summary>
        private Thread m_ExpirationThread;
        private ManualResetEvent m_MonitoringExitEvent;
        /// <summary>
        /// Keys are compared with CloneDiskComparer, so scheduling the same clone twice overwrites
        /// its expiry instead of adding an entry. Every access takes a lock on this map.
        /// </summary>
        private Dictionary<HyperVisorVisibleVDiskCloneInfo, DateTime> m_DeviceExpirationMap =
            new Dictionary<HyperVisorVisibleVDiskCloneInfo, DateTime>(new CloneDiskComparer());

        public ClonedDiskExpirationController()
        {
            m_MonitoringExitEvent = new ManualResetEvent(false);
        }

        enum DiskAvailableStatus
        {
            Available,
            NotAvailable,
            DontKnow
        }

        public void Dispose()
        {
            Dispose(true);
            // Use SupressFinalize in case a subclass
            // of this type implements a finalizer.
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free other state (managed objects).
                Thread expirationThread;
                lock (this)
                {
                    expirationThread = m_ExpirationThread;
                    StopDiskExpirationMonitoring(100);
                }
                // The event is disposed only once the monitoring thread has exited, so the thread is
                // never left waiting on a disposed handle.
                if (expirationThread == null || !expirationThread.IsAlive)
                {
                    m_MonitoringExitEvent.Dispose();
                }
            }
        }

        /// <summary>
        /// Start monitoring the expiration of cloned disk.
        /// </summary>
        /// <param name="clonedDisk">The cloned disk.</param>
        public void ScheduleDiskForExpiration(HyperVisorVisibleVDiskCloneInfo clonedDisk)
        {
            RARuntimeException.CheckCondition(clonedDisk != null, "Invalid cloned disk");
            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "Scheduling disk <{0}> to expire on <{1}>", clonedDisk.ID.Value, clonedDisk.TimeOfExpiration);

            lock (m_DeviceExpirationMap)
            {
                // The indexer replaces an existing expiry, so rescheduling a disk moves its
                // deadline.
                m_DeviceExpirationMap[clonedDisk] = clonedDisk.TimeOfExpiration;
            }
            // This is called after the map lock is released, so the map lock is never held while
            // the lock on this is taken here.
            EnsureExpirationThreadStarted();
            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "disk <{0}> scheduled for expiration.", clonedDisk.ID.Value);
        }

        /// <summary>
        /// Unschedule disk expiration.
        /// </summary>
        /// <param name="clonedDisk">The cloned disk.</param>
        /// <returns></returns>
        public bool UnScheduleDiskForExpiration(HyperVisorVisibleVDiskCloneInfo clonedDisk)
        {
            RARuntimeException.CheckCondition(clonedDisk != null, "Invalid cloned disk");
            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "Unscheduling disk <{0}> for expiration", clonedDisk.ID.Value);

            bool removed = false;

            lock (m_DeviceExpirationMap)
            {
                // Returns false if the disk was never scheduled or has already been unmounted and
                // removed.
                removed = m_DeviceExpirationMap.Remove(clonedDisk);
            }

            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "disk <{0}> unscheduled for expiration.", clonedDisk.ID.Value);
            return removed;
        }

        /// <summary>
        /// Stops the expiry monitoring. This code may unmount some disks, but does not
        /// expire all the scheduled transient drives.
        /// </summary>
        /// <param name="waitForExitInMilliseconds">The wait for exit in milliseconds time for monitoring thread to exit. If monitoring
        /// thread is still running after this much milliseconds, the call will ignore the work monitoring thread.
        /// if set to zero, the method will return immidiately after sending thread exit event. If set to
        /// -1, will wait forever for the thread to exit.</param>
        public void StopDiskExpirationMonitoring(int waitForExitInMilliseconds)
        {
            GaldaLor.SnapManager.LogUtility.WriteInfo("Stopping Disk expiration monitoring and unscheduling all expirations.");
            // The same lock guards thread start, so a stop cannot run in the middle of a start.
            lock (this)
            {
                m_MonitoringExitEvent.Set();

                if (m_ExpirationThread != null)
                {
                    if (!m_ExpirationThread.Join(waitForExitInMilliseconds))
                    {
                        GaldaLor.SnapManager.LogUtility.WriteWarning("Expiration thread didn't exit in given timeout. Ignoring it and moving forward.");
                    }
                    else
                    {
                        GaldaLor.SnapManager.LogUtility.WriteInfo("Disk expiration monitoring finished.");
                    }
                    // The reference is dropped even after a timeout, so a still-running thread can
                    // overlap a newly started one.
                    m_ExpirationThread = null;
                }
                else
                {
                    GaldaLor.SnapManager.LogUtility.WriteInfo("Expiration thread not running.");
                }
            }
        }

        /// <summary>
        /// Expires all the scheduled disks immidiately. Only used on Clear session, so wont try to retry the failed disks.
        /// </summary>
        public void ExpireAllScheduledDisksNow()
        {
            GaldaLor.SnapManager.LogUtility.WriteInfo("Expiring all disks immidiately.");
            // Holding the lock on this keeps the monitoring thread from being started or stopped
            // while the immediate unmount runs.
            lock (this)
            {
                //Set the expiration date in past, and try unmounting all.
                lock (m_DeviceExpirationMap)
                {
                    // Using the current time makes every entry satisfy the expiry check, since
                    // compare <= 0 covers an equal timestamp.
                    DateTime expireNow = DateTime.Now;
                    // The keys are copied to an array because assigning through the indexer while
                    // enumerating the live key collection would throw.
                    foreach (HyperVisorVisibleVDiskCloneInfo disk in m_DeviceExpirationMap.Keys.ToArray())
                    {
                        m_DeviceExpirationMap[disk] = expireNow;
                    }
                }
                // Disks that fail to unmount stay in the map with a past time, so the next
                // monitoring pass picks them up again.
                UnmountDisksIfApplicable(true);
            }
            GaldaLor.SnapManager.LogUtility.WriteInfo("All disks expired (or scheduled for expiry now, if immidiate unmount failed).");
        }

        #region private members
        /// <summary>
        /// Ensures the disk expiration monitoring thread is started. Calling this method multiple times will not create multiple thread. 
        /// It will be created only one time when this instance of agent is spawn.
        /// </summary>
        private void EnsureExpirationThreadStarted()
        {
            lock (this)
            {
                if (m_ExpirationThread == null)
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "Disk expiration monitoring thread starting....");
                    m_ExpirationThread = new Thread(ExpirationThreadMain);
                    // The exit event is reset before the thread starts; otherwise a Set left over
                    // from an earlier stop would end the new thread at once.
                    m_MonitoringExitEvent.Reset();
                    m_ExpirationThread.Start();
                    GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "Disk expiration monitoring thread started....");
                }
            }
        }

        private void ExpirationThreadMain()
        {
            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "Disk Expiration monitoring activated.");
            // With a setting of 30, each wait is 30 * 1000 = 30000 ms. A ushort times 1000 fits in
            // an int, so the product cannot overflow.
            ushort intervalSeconds = Properties.Settings.Default.ExpirationMonitoringWaitIntervalSeconds;

            //Wait on event and unmount any disk that has expired.
            while (!m_MonitoringExitEvent.WaitOne(intervalSeconds * 1000, true))
            {
                // A pass runs only when the wait times out; a Set on the exit event ends the loop
                // without a final pass.
                UnmountDisksIfApplicable(false);
            }

            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.INFO, "Disk Expiration monitoring exited.");
        }

        /// <summary>
        /// Unmounts the disk if applicable.
        /// </summary>
        /// <param name="dueToClearSession">if set to <c>true</c> will not reschedule the disk for expiry.</param>
        private void UnmountDisksIfApplicable(bool dueToClearSession)
        {
            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.DEBUG, "Examining disks for expiration...");
            List<HyperVisorVisibleVDiskCloneInfo> disksToUnmount = new List<HyperVisorVisibleVDiskCloneInfo>();
            DateTime now = DateTime.Now;
            //Copy the policy map.
            lock (m_DeviceExpirationMap)
            {
                // Expired disks are collected under the lock and unmounted outside it, so slow
                // unmounts do not block scheduling calls.
                foreach (KeyValuePair<HyperVisorVisibleVDiskCloneInfo, DateTime> kvp in m_DeviceExpirationMap)
                {
                    DateTime expirationDateTime = kvp.Value;
                    int compare = expirationDateTime.CompareTo(now);

                    if (compare <= 0)
                    {
                        disksToUnmount.Add(kvp.Key);
                    }
                }
            }

            //Now go over the disks and unmount them.
            disksToUnmount.ForEach(disk =>
            {

                if (UnmountDisk(disk))
                {

                    // Clients are not notified when the expiry comes from clearing the session.
                    if (!dueToClearSession)
                    {
                        try
                        {
                            // A callback failure is only logged, so one client cannot stop the
                            // disk from being removed from the map.
                            RestoreAgent.CallClients(disk);
                            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.DEBUG, "call expiration callback for backuID {0}", disk.BackupClonedFrom.Name);
                        }
                        catch (Exception ex)
                        {
                            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.WARN, "RestoreAgent.CallClients(disk) threw exception, reason is " + ex.Message);
                        }
                    }

                    //Remove from our item list.
                    lock (m_DeviceExpirationMap)
                    {
                        // Only disks that were unmounted or found missing are removed; the others
                        // are retried on later passes.
                        m_DeviceExpirationMap.Remove(disk);
                    }
                }
            });

            GaldaLor.SnapManager.LogUtility.WriteLog(GaldaLor.SnapManager.eLogLevel.DEBUG, "All disks monitored for expiration...");
        }

        /// <summary>
        /// Unmounts the disk.
        /// </summary>
        /// <param name="disk">The disk.</param>
        private bool UnmountDisk(HyperVisorVisibleVDiskCloneInfo disk)
        {
            bool diskRemovedFromPersistence = false;

            try
            {
                GaldaLor.SnapManager.LogUtility.WriteInfo("Expiring the disk <{0}>", disk.ID.Value);
                DiskOperationMediator diskOpMediator = Singleton<RestoreSession>.Instance.GetDiskOperationMediator(disk.ID);
                diskOpMediator.UnMount();
                // This flag is set only after UnMount returns without throwing.
                diskRemovedFromPersistence = true;
                GaldaLor.SnapManager.LogUtility.WriteInfo("Disk expired <{0}>", disk.ID.Value);
            }
            catch (Exception x)
            {
                GaldaLor.SnapManager.LogUtility.WriteWarning("Failed to expire disk <{0}>, Error <{1}>", disk.ID.Value, x);
                //If we could not find the disk on SCSI bus, persist the change independent of the Unmount failure.
                if (CheckDeviceAvailabilityOnSCSIBus(disk) == DiskAvailableStatus.NotAvailable)
                {
                    diskRemovedFromPersistence = true;
                }
            }

            if (diskRemovedFromPersistence)
            {
                GaldaLor.SnapManager.LogUtility.WriteInfo("Disk <{0}> successfully expired. Removing disk clone from source VM repository", disk.ID.Value);

                SourceVMInfo hyperVisorVM = null;

                // A source VM that is not found is only logged, and the method still reports
                // success.
                Singleton<RestoreSession>.Instance.VMRepository.FindSourceVM(disk.GuestAttachment.GuestInfo.ID, out hyperVisorVM);

                if (hyperVisorVM != null)
                {
                    hyperVisorVM.RemoveClonedDiskFromPersistence(disk);
                }
                else
                {
                    GaldaLor.SnapManager.LogUtility.WriteInfo("Could not find SourceVM for Disk <{0}> after expiration.", disk.ID.Value);
                }
            }

            return diskRemovedFromPersistence;
        }
        #region Underlying disk check

        /// <summary>
        /// Checks the device availability on SCSI bus.
        /// </summary>
        /// <param name="disk">The disk.</param>
        /// <returns><c>Available</c> if device is available on SCSI bus (is mapped), <c>NotAvailable</c> if not, <c>DontKnow</c> if the check failed.</returns>
        private DiskAvailableStatus CheckDeviceAvailabilityOnSCSIBus(HyperVisorVisibleVDiskCloneInfo disk)
        {
            GaldaLor.SnapManager.LogUtility.WriteVerbose("Checking if device exists on the SCSI bus.");
            DiskAvailableStatus available = DiskAvailableStatus.DontKnow;

            try
            {
            MVD_SCSI_ADDRESS scsiAddress = new MVD_SCSI_ADDRESS();
                disk.GetSCSIAddress(ref scsiAddress);
            string physicalDrive;
            available = ManagedDiskServices.ManagedDiskServices.GetDeviceName(scsiAddress, out physicalDrive) ?
                    DiskAvailableStatus.Available : DiskAvailableStatus.NotAvailable;
            }
            catch (Exception ex)
            {
                // Any failure while reading the address or looking up the device gives DontKnow,
                // which keeps the disk scheduled.
                available = DiskAvailableStatus.DontKnow;
                GaldaLor.SnapManager.LogUtility.WriteError("Error occurred while checking device availability. {0}", ex);

            }
            GaldaLor.SnapManager.LogUtility.WriteVerbose("Device availability status : {0}", available); 
            return available;   
        }
        #endregion

        #endregion

    }
}
