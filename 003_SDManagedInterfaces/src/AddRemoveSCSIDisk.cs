/*
 * Attaches host physical disks to a Hyper-V virtual machine as pass-through drives, and detaches
 * them, through WMI in root\virtualization. It then realigns failover-cluster resources in
 * root\MSCluster so the disk resource follows the VM. AddDisk and RemoveDisk find the VM by
 * ElementName and the host disk by SystemName and DriveNumber. They call AddVirtualSystemResources
 * or RemoveVirtualSystemResources and, when a disk resource name is given, chain into
 * AddDisk_RefreshVMConfig or RemoveDisk_RefreshVMConfig. Those cluster sequences are built from
 * small helpers that bind a cluster resource or group by name and invoke one method with an
 * unlimited timeout. GetParentName and GetVMName read guest registry values through StdRegProv,
 * and no state is kept between calls.
 */
using System;
using System.IO;
using System.Management;
using System.Security.Cryptography;

namespace SDManagedInterfaces
{
    /// <summary>
    /// Stateless holder of static methods. Disk and VM operations report their outcome as a bool
    /// and write progress through LogUtility. Several cluster helpers signal failure by throwing
    /// instead.
    /// </summary>
    public class AddRemoveSCSIDisk
    {
        /// <summary>
        /// Makes a value fit inside a single-quoted WQL literal. Backslashes are doubled first and
        /// quotes escaped second; in the other order, the backslash added before each quote would
        /// be doubled as well, giving \\' and ending the literal early. Example: a'b\c becomes
        /// a\'b\\c. A null input is returned as null, and string.Format renders that as an empty
        /// string.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Attaches host disk number diskID on host parent_name to the VM named vm_name, at slot
        /// controllerLocation of the controller whose settings path is controllerRSDPath. A null
        /// name or path returns false before any WMI work. Failures inside the try are raised as
        /// NullReferenceException only to reach the catch, which turns them into false.
        /// </summary>
        public static bool AddDisk(string vm_name, string parent_name, string controllerRSDPath, int controllerLocation, int diskID, string DiskResName)
        {
            LogUtility.WriteLog("entered AddRemoveSCSIDisk.AddDisk()");
            // Starts true and is cleared only by a failed job, a nonzero non-job return code or an
            // exception; the cluster step can also overwrite it afterwards.
            bool bRet = true;
            if (vm_name != null)
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() vm_name=" + vm_name);
            }
            else
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() vm_name is null!");
                return false;
            }
            if (parent_name != null)
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() parent_name=" + parent_name);
            }
            else
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() parent_name is null!");
                return false;
            }
            if (controllerRSDPath != null)
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() contollerRSDPath=" + controllerRSDPath);
            }
            else
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() contollerRSDPath is null!");
                return false;
            }
            LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() contollerLocation=" + controllerLocation);
            LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() DiskID=" + diskID);
            try
            {
                // The scope is not connected explicitly; System.Management connects it on first
                // use by the calls below.
                ManagementScope sc = new ManagementScope("root\\virtualization");
                // The management service object owns the add and remove methods invoked later. A
                // null result aborts the whole attach.
                ManagementObject mgmtService = HyperVUtility.GetServiceObject(sc, "Msvm_VirtualSystemManagementService");
                if (mgmtService == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() failed to get Msvm_VirtualSystemManagementService");
                    // The exception type is never inspected. Throwing here is only a jump to the
                    // catch block, which logs and returns false.
                    throw new System.NullReferenceException();
                }
                // Matches on the VM display name. If several VMs share that name, only the first
                // one enumerated is used.
                string queryString1 = string.Format("select * from Msvm_ComputerSystem Where ElementName = '{0}'", EscapeWqlString(vm_name));
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(sc, new ObjectQuery(queryString1));
                if (searcher == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() searcher is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection computers = searcher.Get();
                if (computers == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() computers is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection.ManagementObjectEnumerator en1 = computers.GetEnumerator();
                if (en1 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() en1 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObject vm = null;
                // An empty result set means no VM has that ElementName, and that counts as
                // failure.
                if (en1.MoveNext())
                {
                    vm = (ManagementObject)en1.Current;
                }
                else
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() vitural machine " + vm_name + " not found");
                    throw new System.NullReferenceException();
                }
                if (vm == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() vitural machine " + vm_name + " not found 2");
                    throw new System.NullReferenceException();
                }
                // The default settings object acts as a template. It is changed only in memory,
                // and nothing reaches the VM until it is serialized and passed to
                // AddVirtualSystemResources.
                ManagementObject DiskDefault = HyperVUtility.GetResourceAllocationsettingDataDefault(sc, 22, "Microsoft Physical Disk Drive", null); // type=22:disk
                if (DiskDefault == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() DiskDefault is null");
                    throw new System.NullReferenceException();
                }
                // Address places the drive at the given slot on the controller, and Parent ties
                // the drive to that controller's settings object.
                DiskDefault["Address"] = controllerLocation;
                DiskDefault["Parent"] = controllerRSDPath;
                // diskID is placed inside quotes. For example, host HOST1 and diskID 2 give
                // SystemName = 'HOST1' AND DriveNumber = '2'.
                string queryString2 = string.Format("select * from Msvm_DiskDrive Where SystemName = '{0}' AND DriveNumber = '{1}'", EscapeWqlString(parent_name), diskID);
                ManagementObjectSearcher sr2 = new ManagementObjectSearcher(sc, new ObjectQuery(queryString2));
                if (sr2 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() sr2 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection co2 = sr2.Get();
                if (co2 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() co2 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection.ManagementObjectEnumerator en2 = co2.GetEnumerator();
                if (en2 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() en2 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObject diskObj = null;
                // Only the first matching host disk is used; no match aborts the attach.
                if (en2.MoveNext())
                {
                    diskObj = (ManagementObject)en2.Current;
                }
                else
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() disk" + diskID + " not found for " + parent_name);
                    throw new System.NullReferenceException();
                }
                if (diskObj == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() diskObj is null");
                    throw new System.NullReferenceException();
                }
                // HostResource is an array holding the WMI path of the host disk, which binds the
                // new virtual drive to that physical disk.
                string[] sHostResource = new string[] { diskObj.Path.Path };
                DiskDefault["HostResource"] = sHostResource;
                // The method takes embedded instances as text, so the edited template is
                // serialized in CIM DTD 2.0 XML form and wrapped in a one-element array.
                String[] sDDSAsText = new string[] { DiskDefault.GetText(TextFormat.CimDtd20) };
                ManagementBaseObject inParams = mgmtService.GetMethodParameters("AddVirtualSystemResources");
                if (inParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() inParams is null");
                    throw new System.NullReferenceException();
                }
                // WMI property names are case-insensitive, so this casing still addresses the
                // method's ResourceSettingData parameter.
                inParams["ResourcesettingData"] = sDDSAsText;
                inParams["TargetSystem"] = vm.Path.Path;
                ManagementBaseObject outParams = mgmtService.InvokeMethod("AddVirtualSystemResources", inParams, null);
                if (outParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() outParams is null");
                    throw new System.NullReferenceException();
                }
                // ReturnValue is cast to uint. The code treats 4096 as a started job and hands the
                // output to JobCompleted to wait; 0 as immediate success; and any other value as
                // failure, whose code is logged.
                if ((uint)outParams["ReturnValue"] == 4096u)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk() wait for completion...");
                    if (HyperVUtility.JobCompleted(outParams, sc))
                    {
                        LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk(): Disk was added successfully.");
                    }
                    else
                    {
                        LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk(): Failed to add disk.");
                        bRet = false;
                    }
                }
                else if (((uint)outParams["ReturnValue"]) == 0)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk(): Disk was added successfully 2.");
                }
                else
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk(): Add disk failed with error: " + outParams["ReturnValue"]);
                    bRet = false;
                }
            }
            catch (Exception)
            {
                bRet = false;
                LogUtility.WriteLog("AddRemoveSCSIDisk.AddDisk(): exception caught");
            }
            // The cluster step runs only after a successful attach and only when a disk resource
            // name is given. Its result replaces bRet, so a cluster failure reports false even
            // though the disk is already attached.
            if (bRet && DiskResName != null)
            {
                bRet = AddDisk_RefreshVMConfig(vm_name, DiskResName);
            }
            LogUtility.WriteLog("exited AddRemoveSCSIDisk.AddDisk() bRet=" + bRet);
            return bRet;
        }

        /// <summary>
        /// Detaches host disk number diskID on host parent_name from the VM. Instead of building
        /// new settings, it finds the VM's existing allocation whose HostResource points at that
        /// host disk and removes it. The null checks and failure handling follow AddDisk.
        /// </summary>
        public static bool RemoveDisk(string vm_name, string parent_name, int diskID, string DiskResName)
        {
            LogUtility.WriteLog("entered AddRemoveSCSIDisk.RemoveDisk()");
            bool bRet = true;
            if (vm_name != null)
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() vm_name=" + vm_name);
            }
            else
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() vm_name is null!");
                return false;
            }
            if (parent_name != null)
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() parent_name=" + parent_name);
            }
            else
            {
                LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() parent_name is null!");
                return false;
            }
            LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() DiskID=" + diskID);
            try
            {
                ManagementScope sc = new ManagementScope("root\\virtualization");
                ManagementObject mgmtService = HyperVUtility.GetServiceObject(sc, "Msvm_VirtualSystemManagementService");
                if (mgmtService == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() failed to get Msvm_VirtualSystemManagementService");
                    throw new System.NullReferenceException();
                }
                string queryString1 = string.Format("select * from Msvm_ComputerSystem Where ElementName = '{0}'", EscapeWqlString(vm_name));
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(sc, new ObjectQuery(queryString1));
                if (searcher == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() searcher is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection computers = searcher.Get();
                if (computers == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() computers is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection.ManagementObjectEnumerator en1 = computers.GetEnumerator();
                if (en1 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() en1 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObject vm = null;
                if (en1.MoveNext())
                {
                    vm = (ManagementObject)en1.Current;
                }
                else
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() vitural machine " + vm_name + " not found");
                    throw new System.NullReferenceException();
                }
                if (vm == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() vitural machine " + vm_name + " not found 2");
                    throw new System.NullReferenceException();
                }
                // The VM's settings object is the anchor for listing its resource allocations
                // below.
                ManagementObject vmSettings = HyperVUtility.GetVirtualSystemSettingData(vm);
                // Finds the same host disk AddDisk would use, so its path can be matched against
                // the VM's allocations.
                string queryString2 = string.Format("select * from Msvm_DiskDrive Where SystemName = '{0}' AND DriveNumber = '{1}'", EscapeWqlString(parent_name), diskID);
                ManagementObjectSearcher sr2 = new ManagementObjectSearcher(sc, new ObjectQuery(queryString2));
                if (sr2 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() sr2 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection co2 = sr2.Get();
                if (co2 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() co2 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObjectCollection.ManagementObjectEnumerator en2 = co2.GetEnumerator();
                if (en2 == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() en2 is null");
                    throw new System.NullReferenceException();
                }
                ManagementObject diskObj = null;
                if (en2.MoveNext())
                {
                    diskObj = (ManagementObject)en2.Current;
                }
                else
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() disk" + diskID + " not found for " + parent_name);
                    throw new System.NullReferenceException();
                }
                if (diskObj == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() diskObj is null");
                    throw new System.NullReferenceException();
                }
                ManagementObject diskRSD = null;
                // Collects the resource allocation settings linked to the VM settings through
                // Msvm_VirtualSystemSettingDataComponent, with the allocations on the
                // PartComponent side.
                ManagementObjectCollection diskRSDs = vmSettings.GetRelated("Msvm_ResourceAllocationSettingData",
                                            "Msvm_VirtualSystemSettingDataComponent",
                                            null /*Role*/,
                                            null /*ResultRole*/,
                                            "PartComponent",
                                            null /*ResultClass*/,
                                            false /*KeysOnly*/,
                                            null /*EnumerationOptions*/);
                if (diskRSDs != null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() diskRSDs.Count=" + diskRSDs.Count);
                }
                else
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() diskRSDs is null");
                }
                // A null collection is only logged above. Enumerating it then throws, and the
                // catch returns false.
                foreach (ManagementObject cur_diskRSD in diskRSDs)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() ElementName: " + cur_diskRSD["ElementName"]);
                    // Only entries whose ElementName equals "Hard Drive", ignoring case, are
                    // considered.
                    if (cur_diskRSD["ElementName"] != null
                        && String.Compare(cur_diskRSD["ElementName"].ToString(), "Hard Drive", true) == 0)
                    {
                        Object hresobj = cur_diskRSD["HostResource"];
                        if (hresobj == null)
                        {
                            LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() hresobj is null");
                            continue;
                        }
                        // Only the first HostResource entry is compared, ignoring case, with the
                        // host disk path. The first match wins and stops the search.
                        string[] host_resources = (string[])hresobj;
                        if (String.Compare(host_resources[0], diskObj.Path.Path, true) == 0)
                        {
                            diskRSD = cur_diskRSD;
                            break;
                        }
                    }
                }
                if (diskRSD == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() diskRSD is null");
                    throw new System.NullReferenceException();
                }
                // Removal takes the path of the existing allocation, not serialized text as in
                // AddDisk.
                string[] sRS = new string[] { diskRSD.Path.Path };
                LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() passthrough disk path is " + diskRSD.Path.Path);
                ManagementBaseObject inParams = mgmtService.GetMethodParameters("RemoveVirtualSystemResources");
                if (inParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() inParams is null");
                    throw new System.NullReferenceException();
                }
                inParams["ResourcesettingData"] = sRS;
                inParams["TargetSystem"] = vm.Path.Path;
                ManagementBaseObject outParams = mgmtService.InvokeMethod("RemoveVirtualSystemResources", inParams, null);
                if (outParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() outParams is null");
                    throw new System.NullReferenceException();
                }
                // Return codes are handled as in AddDisk: 4096 waits on the job, 0 succeeds, and
                // anything else fails.
                if ((uint)outParams["ReturnValue"] == 4096u)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk() wait for completion...");
                    if (HyperVUtility.JobCompleted(outParams, sc))
                    {
                        LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk(): Disk was added successfully.");
                    }
                    else
                    {
                        LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk(): Failed to remove disk.");
                        bRet = false;
                    }
                }
                else if (((uint)outParams["ReturnValue"]) == 0)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk(): Disk was removed successfully 2.");
                }
                else
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk(): remove disk failed with error: " + outParams["ReturnValue"]);
                    bRet = false;
                }
            }
            catch (Exception)
            {
                bRet = false;
                LogUtility.WriteLog("AddRemoveSCSIDisk.RemoveDisk(): exception caught");
            }
            // Runs only when the detach succeeded and a disk resource name was given; its result
            // becomes the method's result.
            if (bRet && DiskResName != null)
            {
                bRet = RemoveDisk_RefreshVMConfig(vm_name, DiskResName);
            }
            LogUtility.WriteLog("exited AddRemoveSCSIDisk.RemoveDisk() bRet=" + bRet);
            return bRet;
        }

        /// <summary>
        /// Reads the PhysicalHostName value from the guest parameters key and writes it into
        /// parent_name. True means only that the WMI call ran. The provider's ReturnValue is not
        /// inspected, so parent_name receives whatever sValue holds, possibly null.
        /// </summary>
        public static bool GetParentName(ref string parent_name)
        {
            LogUtility.WriteLog("entered GetParentName()");
            bool ret = true;
            try
            {
                ManagementScope sc = new ManagementScope("root\\default");
                // GetStringValue is a static method of StdRegProv, so it is invoked on the class
                // and no instance is needed.
                ManagementClass regObj = new ManagementClass(sc, new ManagementPath("StdRegProv"), null);
                ManagementBaseObject inParams = regObj.GetMethodParameters("GetStringValue");
                if (inParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.GetParentName() inParams is null");
                    throw new System.NullReferenceException();
                }
                // hDefKey is left unset, so StdRegProv reads from its default hive,
                // HKEY_LOCAL_MACHINE.
                inParams["sSubKeyName"] = @"SOFTWARE\Microsoft\Virtual Machine\Guest\Parameters";
                inParams["sValueName"] = "PhysicalHostName";
                ManagementBaseObject outParams = regObj.InvokeMethod("GetStringValue", inParams, null);
                if (outParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.GetParentName() outParams is null");
                    throw new System.NullReferenceException();
                }
                // parent_name is assigned only on this path; after an exception it keeps the
                // caller's value.
                parent_name = (string)(outParams["sValue"]);
                LogUtility.WriteLog("AddRemoveSCSIDisk.GetParentName(): parent_name=" + parent_name);
            }
            catch (Exception e)
            {
                ret = false;
                LogUtility.WriteLog("AddRemoveSCSIDisk.GetParentName(): exception caught - " + e.Message);
            }
            LogUtility.WriteLog("exited AddRemoveSCSIDisk.GetParentName() bRet=" + ret);
            return ret;
        }

        /// <summary>
        /// Same StdRegProv read as GetParentName, but for VirtualMachineName, written into vm_name.
        /// The same caveats apply to a missing value and to exceptions.
        /// </summary>
        public static bool GetVMName(ref string vm_name)
        {
            LogUtility.WriteLog("entered GetVMName()");
            bool ret = true;
            try
            {
                ManagementScope sc = new ManagementScope("root\\default");
                ManagementClass regObj = new ManagementClass(sc, new ManagementPath("StdRegProv"), null);
                ManagementBaseObject inParams = regObj.GetMethodParameters("GetStringValue");
                if (inParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.GetVMName() inParams is null");
                    throw new System.NullReferenceException();
                }
                inParams["sSubKeyName"] = @"SOFTWARE\Microsoft\Virtual Machine\Guest\Parameters";
                inParams["sValueName"] = "VirtualMachineName";
                ManagementBaseObject outParams = regObj.InvokeMethod("GetStringValue", inParams, null);
                if (outParams == null)
                {
                    LogUtility.WriteLog("AddRemoveSCSIDisk.GetVMName() outParams is null");
                    throw new System.NullReferenceException();
                }
                vm_name = (string)(outParams["sValue"]);
                LogUtility.WriteLog("AddRemoveSCSIDisk.GetVMName(): vm_name=" + vm_name);
            }
            catch (Exception e)
            {
                ret = false;
                LogUtility.WriteLog("AddRemoveSCSIDisk.GetParentAndVMName(): exception caught - " + e.Message);
            }
            LogUtility.WriteLog("exited AddRemoveSCSIDisk.GetParentAndVMName() bRet=" + ret);
            return ret;
        }

        /// <summary>
        /// Returns the Name property of the Msvm_ComputerSystem whose ElementName matches, which
        /// Hyper-V sets to the VM's GUID. It returns an empty string when nothing matches, and the
        /// last match when several do. No exception is caught here.
        /// </summary>
        public static string GetVMGuid(string strVMName)
        {
            string strVMGuid = "";
            ConnectionOptions options = new ConnectionOptions();
            ManagementScope scope = new ManagementScope(@"root\virtualization", options);
            ObjectQuery query = new ObjectQuery("SELECT * FROM Msvm_ComputerSystem where ElementName='" + EscapeWqlString(strVMName) + "'");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            foreach (ManagementObject m in queryCollection)
            {
                strVMGuid = m["Name"].ToString();
            }
            return strVMGuid;
        }

        /// <summary>
        /// Runs after the disk is attached. It refreshes the cluster VM configuration around a
        /// change to the disk check setting, then moves the disk resource into the VM group and
        /// adds the dependencies. Every step runs in order, and an exception from a step that
        /// changes the cluster turns the result to false; a disk taken offline is brought back
        /// online first.
        /// </summary>
        public static bool AddDisk_RefreshVMConfig(string strVMName, string strDiskResName)
        {
            // The two RefreshVMConfig methods are the only callers of the group and dependency
            // helpers shown here.
            LogUtility.WriteLog("entered AddDisk_RefreshVMConfig");
            if (strVMName == null)
            {
                LogUtility.WriteLog("exited AddDisk_RefreshVMConfig - strVMName is null!");
                return false;
            }
            if (strDiskResName == null)
            {
                LogUtility.WriteLog("exited AddDisk_RefreshVMConfig - strDiskResName is null!");
                return false;
            }
            // The GUID feeds the VmID filter of the cluster queries below.
            string strVMGuid = GetVMGuid(strVMName);
            if (strVMGuid == null)
            {
                LogUtility.WriteLog("exited AddDisk_RefreshVMConfig - strVMGUID is null!");
                return false;
            }
            LogUtility.WriteLog("VM " + strVMName + "GUID found - disk resource name: " + strDiskResName);
            ConnectionOptions options = new ConnectionOptions();
            ManagementScope scope = new ManagementScope(@"root\MSCluster", options);
            // The cluster configuration resource is found by matching its VmID private property to
            // the Hyper-V GUID.
            ObjectQuery query = new ObjectQuery("SELECT * FROM MSCluster_Resource where PrivateProperties.VmID='" + strVMGuid + "' AND Type='Virtual Machine Configuration'");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            string strVMConfigResName = null;
            string strVMResName = null;
            string strVMResGroupName = null;
            // If nothing matches, the loop is skipped and strVMResGroupName stays null.
            // MoveResToNewGroup then throws, and the method returns false.
            foreach (ManagementObject m in queryCollection)
            {
                // The VM's cluster group is taken from the group related to its configuration
                // resource; if several are returned, the last name wins.
                ManagementObjectCollection oGroups = m.GetRelated("MSCluster_ResourceGroup");
                LogUtility.WriteLog("oGoups.Count: " + oGroups.Count);
                foreach (ManagementObject cur_group in oGroups)
                {
                    strVMResGroupName = cur_group["Name"].ToString();
                    LogUtility.WriteLog("group name: " + strVMResGroupName);
                }
                strVMConfigResName = m["Name"].ToString();
                LogUtility.WriteLog("VM config resource name: " + strVMConfigResName);
                try
                {
                    // SetDiskResPrivateProperty swallows its own errors, so only the offline step,
                    // the refresh or the online step can reach the catch below.
                    OnlineOfflineRes(strDiskResName, false);
                    SetDiskResPrivateProperty(strDiskResName, "DiskRunChkDsk", 6);
                    RefreshVMConfigResource(strVMConfigResName);
                    OnlineOfflineRes(strDiskResName, true);
                }
                catch (Exception e)
                {
                    LogUtility.WriteLog("exited AddDisk_RefreshVMConfig: caught exception - " + e.Message);
                    try
                    {
                        // Recovery tries to bring the disk online even if the failure came before
                        // it went offline. A second failure is only logged.
                        OnlineOfflineRes(strDiskResName, true);
                    }
                    catch (Exception e2)
                    {
                        LogUtility.WriteLog("AddDisk_RefreshVMConfig: bring online failed - " + e2.Message);
                    }
                    return false;
                }
            }
            // strVMConfigResName and strVMResGroupName now hold the values from the last matched
            // configuration resource.
            try
            {
                // Moves the disk resource into the VM's group. The group it leaves is assumed to
                // be named resource name plus "Group", the name RemoveDisk_RefreshVMConfig
                // creates. RemoveTempGroup ignores errors, so a missing group does not fail this
                // step.
                MoveResToNewGroup(strDiskResName, strVMResGroupName);
                RemoveTempGroup(strDiskResName + "Group");
                // The first argument is the resource that gains the dependency: here the
                // configuration resource comes to depend on the disk.
                ChangeResDependency(strVMConfigResName, strDiskResName, true);
                // Looks up the VM resource itself, of Type 'Virtual Machine', under the same GUID;
                // the last match wins.
                query = new ObjectQuery("SELECT * FROM MSCluster_Resource where PrivateProperties.VmID='" + strVMGuid + "' AND Type='Virtual Machine'");
                searcher = new ManagementObjectSearcher(scope, query);
                queryCollection = searcher.Get();
                foreach (ManagementObject m in queryCollection)
                {
                    strVMResName = m["Name"].ToString();
                    LogUtility.WriteLog("VM resource name: " + strVMResName);
                }
                // Reaching this return leaves the group move and the configuration dependency in
                // place; nothing done earlier is undone.
                if (strVMResName == null)
                {
                    LogUtility.WriteLog("exited AddDisk_RefreshVMConfig: strResVMName is null!");
                    return false;
                }
                // The VM resource also gets a dependency on the disk resource.
                ChangeResDependency(strVMResName, strDiskResName, true);
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("exited AddDisk_RefreshVMConfig: caught exception - " + e.Message);
                return false;
            }
            LogUtility.WriteLog("exited AddDisk_RefreshVMConfig: successful");
            return true;
        }

        /// <summary>
        /// Sends ExecuteResourceControl with a fixed control code to the named cluster resource,
        /// waiting without a time limit. Errors propagate to the caller.
        /// </summary>
        private static void RefreshVMConfigResource(string strVMResourceName)
        {
            ConnectionOptions newOptions = new ConnectionOptions();
            ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
            ObjectGetOptions newOptionsBind = new ObjectGetOptions();
            ManagementPath newPath = new ManagementPath(@"root\MSCluster:MSCluster_Resource.Name='" + strVMResourceName + "'");
            ManagementObject managementobject = new ManagementObject(newScope, newPath, newOptionsBind);
            // The scope is connected before the method parameters are requested from the bound
            // resource.
            newScope.Connect();
            ManagementBaseObject inParams = managementobject.GetMethodParameters("ExecuteResourceControl");
            inParams["ControlCode"] = 23068676;
            InvokeMethodOptions InvParms = new InvokeMethodOptions(null, System.TimeSpan.MaxValue);
            managementobject.InvokeMethod("ExecuteResourceControl", inParams, InvParms);
        }

        /// <summary>
        /// Moves the named cluster resource into the named group. Null names and a missing
        /// parameter object throw a plain Exception so the callers' catch blocks treat them as
        /// failures. WMI errors propagate too.
        /// </summary>
        public static void MoveResToNewGroup(string strResName, string strNewResGroupName)
        {
            LogUtility.WriteLog("entered MoveResToNewGroup()");
            if (strResName == null)
            {
                LogUtility.WriteLog("exited MoveResToNewGroup(): resource name is null!");
                throw new Exception("resource name is null!");
            }
            LogUtility.WriteLog("MoveResToNewGroup(): resource name: " + strResName);
            if (strNewResGroupName == null)
            {
                LogUtility.WriteLog("exited MoveResToNewGroup(): group name is null!");
                throw new Exception("group name is null!");
            }
            LogUtility.WriteLog("exited MoveResToNewGroup(): group name: " + strNewResGroupName);
            ConnectionOptions newOptions = new ConnectionOptions();
            ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
            ObjectGetOptions newOptionsBind = new ObjectGetOptions();
            ManagementPath newPath = new ManagementPath(@"root\MSCluster:MSCluster_Resource.Name='" + strResName + "'");
            ManagementObject resObj = new ManagementObject(newScope, newPath, newOptionsBind);
            newScope.Connect();
            if (resObj != null)
            {
                ManagementBaseObject inParams = resObj.GetMethodParameters("MoveToNewGroup");
                if (inParams != null)
                {
                    inParams["Group"] = strNewResGroupName;
                    // TimeSpan.MaxValue makes the call wait without a time limit for the cluster
                    // to finish the move.
                    InvokeMethodOptions InvParms = new InvokeMethodOptions(null, System.TimeSpan.MaxValue);
                    resObj.InvokeMethod("MoveToNewGroup", inParams, InvParms);
                }
                else
                {
                    LogUtility.WriteLog("MoveResToNewGroup(): inParams is null!");
                    throw new Exception("inParams is null!");
                }
            }
            else
            {
                LogUtility.WriteLog("MoveResToNewGroup(): resObj is null!");
                throw new Exception("resObj is null!");
            }
            LogUtility.WriteLog("exited MoveResToNewGroup() - successful");
        }

        /// <summary>
        /// Deletes the named cluster group. Every failure, including a group that does not exist,
        /// is logged and swallowed, so the caller continues either way.
        /// </summary>
        public static void RemoveTempGroup(string strTempGrpName)
        {
            LogUtility.WriteLog("entered RemoveTempGroup() strTempGrpName=" + strTempGrpName);
            try
            {
                ConnectionOptions newOptions = new ConnectionOptions();
                ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
                ObjectGetOptions newOptionsBind = new ObjectGetOptions();
                ManagementPath newPath = new ManagementPath(@"root\MSCluster:MSCluster_ResourceGroup.Name='" + strTempGrpName + "'");
                ManagementObject grpObj = new ManagementObject(newScope, newPath, newOptionsBind);
                newScope.Connect();
                ManagementBaseObject inParams = grpObj.GetMethodParameters("DeleteGroup");
                InvokeMethodOptions InvParms = new InvokeMethodOptions(null, System.TimeSpan.MaxValue);
                grpObj.InvokeMethod("DeleteGroup", inParams, InvParms);
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("exited RemoveTempGroup() caught exception: " + e.Message);
            }
            LogUtility.WriteLog("exited RemoveTempGroup()");
        }

        /// <summary>
        /// Creates a new group named strTempGrpName by calling CreateGroup through the existing
        /// group inGrpName. Errors are swallowed, so a group that was not created only shows up in
        /// the later owner lookup in RemoveDisk_RefreshVMConfig.
        /// </summary>
        public static void CreateTempGroup(string inGrpName, string strTempGrpName)
        {
            LogUtility.WriteLog("entered CreateTempGroup() inGrpName=" + inGrpName + " strTempGrpName=" + strTempGrpName);
            try
            {
                ConnectionOptions newOptions = new ConnectionOptions();
                ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
                ObjectGetOptions newOptionsBind = new ObjectGetOptions();
                ManagementPath newPath = new ManagementPath(@"root\MSCluster:MSCluster_ResourceGroup.Name='" + inGrpName + "'");
                ManagementObject grpObj = new ManagementObject(newScope, newPath, newOptionsBind);
                newScope.Connect();
                ManagementBaseObject inParams = grpObj.GetMethodParameters("CreateGroup");
                inParams["GroupName"] = strTempGrpName;
                InvokeMethodOptions InvParms = new InvokeMethodOptions(null, System.TimeSpan.MaxValue);
                grpObj.InvokeMethod("CreateGroup", inParams, InvParms);
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("exited RemoveTempGroup() caught exception: " + e.Message);
            }
            LogUtility.WriteLog("exited CreateTempGroup()");
        }

        /// <summary>
        /// Adds or removes a dependency of the first resource on the second. Example: (config,
        /// disk, true) makes config depend on disk and logs "added config dependency on disk". Null
        /// names and a missing parameter object throw; WMI errors propagate.
        /// </summary>
        public static void ChangeResDependency(string strDependingResName, string strDependedResName, bool bAddDependency) // depending on -> dependent
        {
            LogUtility.WriteLog("entered ChangeResDependency()");
            if (strDependingResName == null)
            {
                LogUtility.WriteLog("ChangeResDependency() strDependingResName is null!");
                throw new Exception("strDependingResName is null!");
            }
            if (strDependedResName == null)
            {
                LogUtility.WriteLog("ChangeResDependency() strDependedResName is null!");
                throw new Exception("strDependedResName is null!");
            }
            ConnectionOptions newOptions = new ConnectionOptions();
            ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
            ObjectGetOptions newOptionsBind = new ObjectGetOptions();
            ManagementPath newPath = new ManagementPath(@"root\MSCluster:MSCluster_Resource.Name='" + strDependingResName + "'");
            ManagementObject resObj = new ManagementObject(newScope, newPath, newOptionsBind);
            newScope.Connect();
            ManagementBaseObject inParams = null;
            // The flag picks the method name both when fetching the parameters and when invoking,
            // so the two always name the same method.
            if (bAddDependency)
            {
                inParams = resObj.GetMethodParameters("AddDependency");
            }
            else
            {
                inParams = resObj.GetMethodParameters("RemoveDependency");
            }
            if (inParams != null)
            {
                inParams["Resource"] = strDependedResName;
                InvokeMethodOptions InvParms = new InvokeMethodOptions(null, System.TimeSpan.MaxValue);
                if (bAddDependency)
                {
                    resObj.InvokeMethod("AddDependency", inParams, InvParms);
                }
                else
                {
                    resObj.InvokeMethod("RemoveDependency", inParams, InvParms);
                }
            }
            else
            {
                LogUtility.WriteLog("ChangeResDependency() inParams is null!");
                throw new Exception("inParams is null!");
            }
            LogUtility.WriteLog("exited ChangeResDependency():  " + (bAddDependency ? "added" : "removed") + " " + strDependingResName + " dependency " + (bAddDependency ? "on" : "from") + " " + strDependedResName);
        }

        /// <summary>
        /// Brings the named cluster resource online or takes it offline, waiting without a time
        /// limit. A missing parameter object throws, and WMI errors propagate to the caller.
        /// </summary>
        public static void OnlineOfflineRes(string strResName, bool bOnline)
        {
            LogUtility.WriteLog("entered OnlineOfflineRes(): try " + (bOnline ? "bring" : "take") + " " + strResName + " " + (bOnline ? "online" : "offline"));
            ConnectionOptions newOptions = new ConnectionOptions();
            ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
            ObjectGetOptions newOptionsBind = new ObjectGetOptions();
            ManagementPath newPath = new ManagementPath(@"root\MSCluster:MSCluster_Resource.Name='" + strResName + "'");
            ManagementObject diskRes = new ManagementObject(newScope, newPath, newOptionsBind);
            newScope.Connect();
            ManagementBaseObject inParams = null;
            if (bOnline)
            {
                inParams = diskRes.GetMethodParameters("BringOnline");
            }
            else
            {
                inParams = diskRes.GetMethodParameters("TakeOffline");
            }
            if (inParams != null)
            {
                // No input parameters are set; the default parameter object is passed unchanged.
                InvokeMethodOptions InvParms = new InvokeMethodOptions(null, System.TimeSpan.MaxValue);
                if (bOnline)
                {
                    diskRes.InvokeMethod("BringOnline", inParams, InvParms);
                }
                else
                {
                    diskRes.InvokeMethod("TakeOffline", inParams, InvParms);
                }
            }
            else
            {
                LogUtility.WriteLog("OnlineOfflineRes() inParams is null!");
                throw new Exception("inParams is null!");
            }
            LogUtility.WriteLog("exited OnlineOfflineRes()");
        }

        /// <summary>
        /// Sets one private property on each Physical Disk cluster resource with the given name. A
        /// null name throws before the try. Every error after that is logged and swallowed, so a
        /// failed write does not stop the caller's sequence.
        /// </summary>
        public static void SetDiskResPrivateProperty(string strDiskResName, string strPrivatePropertyName, int iPropertyValue)
        {
            LogUtility.WriteLog("entered SetDiskResPrivateProperty(): try set strDiskResName=" + strDiskResName + " property " + strPrivatePropertyName + " to " + iPropertyValue);
            string strReplacedResName = "";
            // Escapes the name for the WQL literal one character at a time, with the same result
            // as EscapeWqlString. Example: Disk 'A' becomes Disk \'A\'.
            for (int i = 0; i < strDiskResName.Length; i++)
            {
                string curChar = strDiskResName.Substring(i, 1);
                int iCmpResult = String.Compare(curChar, "\\");
                if (iCmpResult == 0)
                {
                    strReplacedResName += @"\\";
                    continue;
                }
                if (curChar == "'")
                {
                    strReplacedResName += @"\'";
                    continue;
                }
                strReplacedResName += curChar;
            }
            LogUtility.WriteLog("SetDiskResPrivateProperty(): resName=" + strReplacedResName);
            try
            {
                ConnectionOptions newOptions = new ConnectionOptions();
                ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
                // Filtering on Type limits the update to Physical Disk resources; a name with no
                // match updates nothing and raises no error.
                ObjectQuery newQuery = new ObjectQuery("SELECT * FROM MSCluster_Resource where Name='" + strReplacedResName + "' AND Type='Physical Disk'");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(newScope, newQuery);
                ManagementObjectCollection queryCollection = searcher.Get();
                foreach (ManagementObject mobj in queryCollection)
                {
                    ManagementBaseObject privateProperties = (ManagementBaseObject)mobj["PrivateProperties"];
                    // The changed private properties are written back onto the instance and then
                    // committed by Put.
                    privateProperties[strPrivatePropertyName] = iPropertyValue;
                    mobj["PrivateProperties"] = privateProperties;
                    PutOptions putOptions = new PutOptions();
                    // UpdateOnly makes Put change an existing instance and never create one.
                    putOptions.Type = PutType.UpdateOnly;
                    mobj.Put(putOptions);
                }
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("SetDiskResPrivateProperty() - caught exception: " + e.Message);
            }
            LogUtility.WriteLog("exited SetDiskResPrivateProperty()");
        }

        /// <summary>
        /// Returns the name of the node on which the named group is active, found through the
        /// MSCluster_NodeToActiveGroup association. If several nodes are returned, the last wins.
        /// It returns null for a null name, without any WMI call, and null when no node is related.
        /// </summary>
        public static string getOwnerNodeOfResourceGroup(string strResGroupName)
        {
            LogUtility.WriteLog("entered getOwnerNodeOfResourceGroup()");
            if (strResGroupName != null)
            {
                LogUtility.WriteLog("getOwnerNodeOfResourceGroup(): strResGroupName=" + strResGroupName);
            }
            else
            {
                LogUtility.WriteLog("getOwnerNodeOfResourceGroup() strResGroupName is null!");
                return null;
            }
            ConnectionOptions newOptions = new ConnectionOptions();
            ManagementScope newScope = new ManagementScope(@"root\MSCluster", newOptions);
            ObjectGetOptions newOptionsBind = new ObjectGetOptions();
            ManagementPath newPath = new ManagementPath(@"root\MSCluster:MSCluster_ResourceGroup.Name='" + strResGroupName + "'");
            ManagementObject managementobject = new ManagementObject(newScope, newPath, newOptionsBind);
            newScope.Connect();
            ManagementObjectCollection msclusterNodes = managementobject.GetRelated("MSCluster_Node",
                                                        "MSCluster_NodeToActiveGroup",
                                                        null /*Role*/,
                                                        null /*ResultRole*/,
                                                        "GroupComponent",
                                                        null /*ResultClass*/,
                                                        false /*KeysOnly*/,
                                                        null /*EnumerationOptions*/);
            string strOwnerNodeName = null;
            foreach (ManagementObject msclustNode in msclusterNodes)
            {
                strOwnerNodeName = msclustNode["Name"].ToString();
                if (strOwnerNodeName != null)
                {
                    LogUtility.WriteLog("Group: " + strResGroupName + " - Current Owner: " + strOwnerNodeName);
                }
                else
                {
                    LogUtility.WriteLog("OwnerNodeName is null!");
                }
            }
            LogUtility.WriteLog("exited getOwnerNodeOfResourceGroup");
            return strOwnerNodeName;
        }

        /// <summary>
        /// Reverses AddDisk_RefreshVMConfig. It removes the dependencies of the configuration and
        /// VM resources on the disk, then creates a group named resource name plus "Group" and
        /// moves the disk into it. Last, it resets DiskRunChkDsk to 0 with the disk offline and
        /// refreshes the configuration resource. Any exception in the try returns false.
        /// </summary>
        public static bool RemoveDisk_RefreshVMConfig(string strVMName, string strDiskResName)
        {
            LogUtility.WriteLog("entered RemoveDisk_RefreshVMConfig");
            if (strVMName == null)
            {
                LogUtility.WriteLog("exited RemoveDisk_RefreshVMConfig: strVMName is null!");
                return false;
            }
            if (strDiskResName == null)
            {
                LogUtility.WriteLog("exited RemoveDisk_RefreshVMConfig: strDiskResName is null!");
                return false;
            }
            string strVMGuid = GetVMGuid(strVMName);
            if (strVMGuid == null)
            {
                LogUtility.WriteLog("exited RemoveDisk_RefreshVMConfig: VM GUID not found!");
                return false;
            }
            LogUtility.WriteLog("VM " + strVMName + " GUID found - disk resource name: " + strDiskResName);
            ConnectionOptions options = new ConnectionOptions();
            ManagementScope scope = new ManagementScope(@"root\MSCluster", options);
            ObjectQuery query = new ObjectQuery("SELECT * FROM MSCluster_Resource where PrivateProperties.VmID='" + strVMGuid + "' AND Type='Virtual Machine Configuration'");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            string strVMConfigResName = null;
            string strVMResGroupName = null;
            // Takes the group and configuration resource names from the last match. With no match,
            // strVMConfigResName stays null and the first ChangeResDependency throws, so the
            // method returns false.
            foreach (ManagementObject m in queryCollection)
            {
                ManagementObjectCollection oGroups = m.GetRelated("MSCluster_ResourceGroup");
                foreach (ManagementObject cur_group in oGroups)
                {
                    strVMResGroupName = cur_group["Name"].ToString();
                    LogUtility.WriteLog("group name: " + strVMResGroupName);
                }
                strVMConfigResName = m["Name"].ToString();
                LogUtility.WriteLog("VM config resource name: " + strVMConfigResName);
            }
            try
            {
                // Dependencies are removed before the disk leaves the VM group, the reverse of the
                // add order.
                ChangeResDependency(strVMConfigResName, strDiskResName, false);
                query = new ObjectQuery("SELECT * FROM MSCluster_Resource where PrivateProperties.VmID='" + strVMGuid + "' AND Type='Virtual Machine'");
                searcher = new ManagementObjectSearcher(scope, query);
                queryCollection = searcher.Get();
                string strVMResName = null;
                foreach (ManagementObject m in queryCollection)
                {
                    strVMResName = m["Name"].ToString();
                    LogUtility.WriteLog("VM resource name: " + strVMResName);
                }
                if (strVMResName == null)
                {
                    LogUtility.WriteLog("exied RemoveDisk_RefreshVMConfig - strResVMName is null!");
                    return false;
                }
                ChangeResDependency(strVMResName, strDiskResName, false);
                // This check runs after both dependencies are already removed, so returning false
                // here leaves them removed.
                if (strVMResGroupName == null)
                {
                    LogUtility.WriteLog("exied RemoveDisk_RefreshVMConfig - strVMResGroupName is null!");
                    return false;
                }
                // The owner of the VM group is read before the new group exists, so the two owners
                // can be compared.
                string strCurOwnerNode = getOwnerNodeOfResourceGroup(strVMResGroupName);
                string strTargetGroupName = strDiskResName + "Group";
                LogUtility.WriteLog("RemoveDisk_RefreshVMConfig - strTargetGroupName=" + strTargetGroupName);
                CreateTempGroup(strVMResGroupName, strTargetGroupName);
                // If the new group was not created, this lookup fails or returns null, and the
                // method returns false.
                string strTargetGrpOwnerNode = getOwnerNodeOfResourceGroup(strTargetGroupName);
                if (strCurOwnerNode == null || strTargetGrpOwnerNode == null)
                {
                    return false;
                }
                bool bNeedToTakeOffline = false;
                // Compared ignoring case. Example: VM group active on NODE-A and new group on
                // NODE-B differ, so the disk goes offline for the move and comes back online; on
                // the same node, it moves while online.
                if (String.Compare(strCurOwnerNode, strTargetGrpOwnerNode, true) != 0)
                {
                    bNeedToTakeOffline = true;
                }
                if (bNeedToTakeOffline)
                {
                    OnlineOfflineRes(strDiskResName, false);
                }
                MoveResToNewGroup(strDiskResName, strTargetGroupName);
                if (bNeedToTakeOffline)
                {
                    OnlineOfflineRes(strDiskResName, true);
                }
                // Whatever happened with the move, the disk is taken offline again so that
                // DiskRunChkDsk can be set to 0. It is brought back online before the
                // configuration resource is refreshed.
                OnlineOfflineRes(strDiskResName, false);
                SetDiskResPrivateProperty(strDiskResName, "DiskRunChkDsk", 0);
                OnlineOfflineRes(strDiskResName, true);
                RefreshVMConfigResource(strVMConfigResName);
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("exited RemoveDisk_RefreshVMConfig: caught exception - " + e.Message);
                return false;
            }
            LogUtility.WriteLog("exited RemoveDisk_RefreshVMConfig: successful");
            return true;
        }
    }
}
