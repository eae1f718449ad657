/*
 * Holds the state for creating a virtual disk, following the same Hyper-V setup as the connect
 * side. The constructor clears the filer-based path and the filer name. On a Hyper-V virtual
 * machine it asks the management service whether disks can be attached directly, and it enables
 * passthrough and loads hypervparent_vdsysinfobuffer only when hot-add is supported and a SCSI
 * controller is both assigned and available. CanCreateVirtualDisk checks a filer name and path
 * with the server and records both in vdcreateParam, and AddSlashesInMountPoint normalizes mount
 * point strings.
 */
using System;
using System.Collections.Generic;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    public class DiskCreateInfo
    {
        public VDCreateInfo vdcreateInfo;
        public VDCreateParam vdcreateParam;
        public VDSysInfoBuffer vdsysinfobuffer;
        public VDSysInfoBuffer hypervparent_vdsysinfobuffer;
        public SnapDriveServer sdServer;
        /// <summary>
        /// Not initialized by the constructor, so it is null until assigned.
        /// </summary>
        public List<IGroupInformation> iGroupInfo;
        public string szFilerBasedPath;
        public bool pbDrvSizeParamChange = false;
        public bool bFilerNameChanged = false;

        public HyperVSystemDetails2 hyperv_details2;
        public bool bPassthrougDiskProvisioningEnabled = false;
        public bool bCreatePassthroughDisk;

        /// <summary>
        /// Same rule as the connect side: a non-null string of at most three characters counts, so
        /// "D:\" gives true and "D:\Data" gives false.
        /// </summary>
        public static bool IsItADriveLetter(string szVolumeMountPoint)
        {
            if (szVolumeMountPoint == null)
                return false;

            if (szVolumeMountPoint.Length <= 3)
                return true;
            
            return false;
        }
        /// <summary>
        /// A drive letter reduces to its first character, so "F:\" gives "F". Any other path gains
        /// a trailing backslash only if it does not already end in one: "F:\Mnt" gives "F:\Mnt\",
        /// and "F:\Mnt\" is returned unchanged.
        /// </summary>
        public static string AddSlashesInMountPoint(string strVolPathName)
        {
            string szNewMntPath;
            if (DiskCreateInfo.IsItADriveLetter(strVolPathName))
            {
                szNewMntPath = strVolPathName[0].ToString();
                return szNewMntPath;
            }

            char cSlashChar = (char)'\\';
            szNewMntPath = strVolPathName;
            // With no backslash, LastIndexOf returns -1; for "Volume1" (length 7), -1 + 1 = 0
            // differs from 7, so a backslash is appended.
            int nSlashLoc = szNewMntPath.LastIndexOf(cSlashChar);
            if ((nSlashLoc + 1) != szNewMntPath.Length)
            {
                szNewMntPath += "\\";
            }
            return szNewMntPath;
        }
        
        public DiskCreateInfo(SnapDriveServer sdServer)
        {
            szFilerBasedPath = "";
            this.sdServer = sdServer;
            vdcreateParam = new VDCreateParam();
            vdsysinfobuffer = null;
            vdcreateParam.filername = "";

            this.bPassthrougDiskProvisioningEnabled = false;
            // Case-insensitive match; any other system type skips the Hyper-V probe and leaves
            // passthrough disabled.
            if (string.Compare(sdServer.SystemType, SnapDriveServer.strHyperVTypeVirtualMachine, true) == 0)
            {
                //means we are running on a Hyper-V guest, check if disks can be attached directly to the VM
                HyperVManagement2Client clt = HyperVManagement2ClientFactory.CreateInstance(sdServer);
                if (clt != null)
                {
                    clt.channel.GetHypervSystemDetails2(out this.hyperv_details2, "");
                    if (this.hyperv_details2 != null )
                    {
                        LogUtility.WriteLog("DiskCreateInfo: local machine = " + this.sdServer.ServerName + " hot add supported: " + 
                            (this.hyperv_details2.bHotAddRemoveSupported ? "true" : "false") + " scsiAssigned=" + 
                            (this.hyperv_details2.bSCSIControllerAssigned ? "true" : "false") + " scsiAvail=" +
                            (this.hyperv_details2.bSCSIControllerAvailable ? "true" : "false") );

                        // Passthrough turns on only when all three capabilities are reported true;
                        // the same client then fetches the parent disk system info.
                        if (this.hyperv_details2.bHotAddRemoveSupported && this.hyperv_details2.bSCSIControllerAssigned && this.hyperv_details2.bSCSIControllerAvailable)
                        {
                            //our VM do have SCSI controller and free slot for new disk attach to.
                            this.bPassthrougDiskProvisioningEnabled = true;
                            clt.channel.GetVirtualDiskSystemInfo(false, out this.hypervparent_vdsysinfobuffer);
                        }
                    }
                }
            }

         }

        /// <summary>
        /// The server fills vdcreateInfo for the filer and path, and both are then recorded in
        /// vdcreateParam so it carries the checked location.
        /// </summary>
        public void CanCreateVirtualDisk(string filername, string path, bool bDedicated)
        {
            LUNProvisioningClientFactory.CreateInstance(this.sdServer).channel.CanCreateVirtualDiskUsingFilerNameAndPath(filername, path, out vdcreateInfo, bDedicated);
            vdcreateParam.filerpath = path;
            vdcreateParam.filername = filername;
        }

        
    }
}
