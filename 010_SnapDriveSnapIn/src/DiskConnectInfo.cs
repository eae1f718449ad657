/*
 * Holds the state for connecting an existing virtual disk and runs the server calls that build it
 * up. On a server that reports itself as a Hyper-V virtual machine, the constructor asks the
 * Hyper-V management service whether disks can be attached directly, and if so it loads
 * hypervparent_vdsysinfobuffer. CanConnectVirtualDisk checks a filer name and path and records
 * both in vdconnectParam. GetSharedVirtualDiskResInfo reads them back to look up a cluster
 * resource name, which it stores there too, and ConnectVirtualDisk sends the accumulated
 * vdconnectParam, so the calls need that order.
 */
using System;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    public class DiskConnectInfo
    {
        public VDConnectInfo vdconnectInfo;
        public VDConnectParam vdconnectParam;
        public VDSysInfoBuffer vdsysinfobuffer;
        public VDSysInfoBuffer hypervparent_vdsysinfobuffer;
        public SnapDriveServer sdServer;
        public VDSharedResInfo vdsharedresInfo;
        public string szFilerBasedPath;
        private bool bDrvSizeParamChange = false;
        public bool bDrvTypeParamChange = false;
        public bool bRWSnapPathParamChange = false;
        public bool bFilerNameChanged = false;
        public bool bConnectToSnapshot = false;

        public HyperVSystemDetails2 hyperv_details2;
        /// <summary>
        /// Stays false on any system that is not a Hyper-V virtual machine, when the client or
        /// details are null, or unless all three capabilities checked in the constructor are true.
        /// </summary>
        public bool bPassthrougDiskProvisioningEnabled = false;
        public bool bConnectPassthroughDisk;
        public bool DrvSizeParamChange
        {
            get { return bDrvSizeParamChange; }
            set { bDrvSizeParamChange = value; }
        }

        /// <summary>
        /// Treats any non-null string of at most three characters as a drive letter: "C:\" and "E:"
        /// return true, "C:\Mount" (8 characters) returns false, and null returns false.
        /// </summary>
        public static bool IsItADriveLetter(string szVolumeMountPoint)
        {
            if (szVolumeMountPoint == null)
                return false;

            if (szVolumeMountPoint.Length <= 3)
                return true;

            return false;
        }
        public DiskConnectInfo(SnapDriveServer sdServer)
        {
            this.sdServer = sdServer;
            vdconnectParam = new VDConnectParam();
            vdsysinfobuffer = null;
            vdconnectParam.filername = "";

            this.bPassthrougDiskProvisioningEnabled = false;
            // The third argument true makes the comparison case-insensitive, so the system type
            // matches whatever its letter case.
            if (string.Compare(sdServer.SystemType, SnapDriveServer.strHyperVTypeVirtualMachine, true) == 0)
            {
                //means we are running on a Hyper-V guest, check if disks can be attached directly to the VM
                HyperVManagement2Client clt = HyperVManagement2ClientFactory.CreateInstance(sdServer);
                // A null client or null details leaves passthrough disabled and
                // hypervparent_vdsysinfobuffer unset.
                if (clt != null)
                {
                    LogUtility.WriteLog("DiskConnectInfo(): jdoe debug 1");
                    clt.channel.GetHypervSystemDetails2(out this.hyperv_details2, "");
                    LogUtility.WriteLog("DiskConnectInfo(): jdoe debug 2");
                    if (this.hyperv_details2 != null )
                    {
                        LogUtility.WriteLog("DiskConnectInfo(): jdoe debug 3 parent=" + this.hyperv_details2.szHostName);
                        // All three must hold. For example, hot-add supported and a SCSI
                        // controller assigned but none available keeps passthrough off and skips
                        // the parent disk query.
                        if (this.hyperv_details2.bHotAddRemoveSupported && this.hyperv_details2.bSCSIControllerAssigned && this.hyperv_details2.bSCSIControllerAvailable)
                        {
                            //our VM do have SCSI controller and free slot for new disk attach to.
                            this.bPassthrougDiskProvisioningEnabled = true;
                            LogUtility.WriteLog("DiskConnectInfo(): jdoe debug 4 call HyperVManagementService2::GetVirtualDiskSystemInfo()");
                            // Fills hypervparent_vdsysinfobuffer, whose ulNumNodes the next log
                            // line reads.
                            HyperVManagement2ClientFactory.CreateInstance(this.sdServer).channel.GetVirtualDiskSystemInfo(false, out this.hypervparent_vdsysinfobuffer);
                            LogUtility.WriteLog("DiskConnectInfo(): jdoe debug 5 num-of-parent-node=" + this.hypervparent_vdsysinfobuffer.ulNumNodes);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// The server fills vdconnectInfo for this filer and path, and both are then saved in
        /// vdconnectParam; GetSharedVirtualDiskResInfo and ConnectVirtualDisk reuse them, so this
        /// call comes first.
        /// </summary>
        public void CanConnectVirtualDisk(string filername, string path, bool bDedicated)
        {
            LUNProvisioningClientFactory.CreateInstance(this.sdServer).channel.CanConnectVirtualDiskUsingFilerNameAndPath(filername, path, out vdconnectInfo, bDedicated);
            vdconnectParam.filername = filername;
            vdconnectParam.filerpath = path;
        }
        /// <summary>
        /// Uses the filer name and path saved by CanConnectVirtualDisk plus the given cluster name,
        /// and copies the returned resource name into vdconnectParam.szResName for
        /// ConnectVirtualDisk. A null client is raised as NullReferenceException, and every failure
        /// reaches the caller.
        /// </summary>
        public void GetSharedVirtualDiskResInfo(string szClusterName)
        {
            try
            {
                LUNProvisioningClient clt = LUNProvisioningClientFactory.CreateInstance(this.sdServer);
                if(clt == null)
                {
                    throw new NullReferenceException();
                }

                clt.channel.GetSharedVirtualDiskResInfo(vdconnectParam.filername, vdconnectParam.filerpath, szClusterName, out vdsharedresInfo);
                vdconnectParam.szResName = vdsharedresInfo.szResourceName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends the whole vdconnectParam built up by the earlier calls; a null client or a failing
        /// call surfaces as an exception to the caller.
        /// </summary>
        public void ConnectVirtualDisk()
        {
            try
            {
                LUNProvisioningClient clt = LUNProvisioningClientFactory.CreateInstance(this.sdServer);
                if(clt == null)
                {
                    throw new NullReferenceException();
                }

                VDInfo vdinfo = new VDInfo();
                clt.channel.ConnectVirtualDisk(vdconnectParam, out vdinfo);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
    }
}
