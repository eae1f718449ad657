using System.Management;
using System.Threading;

namespace SDManagedInterfaces
{
    /// <summary>
    /// Lookups in the Hyper-V WMI namespace (root\virtualization) and the wait for its jobs.
    /// </summary>
    internal static class HyperVUtility
    {
        /// <summary>
        /// Msvm_ConcreteJob states while a job has not ended, and the state of a job that succeeded.
        /// </summary>
        private const ushort JobStarting = 3;
        private const ushort JobRunning = 4;
        private const ushort JobCompletedState = 7;

        /// <summary>
        /// The single instance of a service class, e.g. Msvm_VirtualSystemManagementService, or null.
        /// </summary>
        public static ManagementObject GetServiceObject(ManagementScope scope, string serviceName)
        {
            using (ManagementClass serviceClass = new ManagementClass(scope, new ManagementPath(serviceName), null))
            {
                foreach (ManagementObject service in serviceClass.GetInstances())
                {
                    return service;
                }
            }
            return null;
        }

        /// <summary>
        /// The default resource allocation settings of a resource type and subtype, or null. The
        /// only caller passes a subtype and no "other" resource type, which is not looked at.
        /// </summary>
        public static ManagementObject GetResourceAllocationsettingDataDefault(ManagementScope scope, int resourceType, string resourceSubType, string otherResourceType)
        {
            string query = string.Format("select * from Msvm_AllocationCapabilities where ResourceType = {0} and ResourceSubType = '{1}'", resourceType, resourceSubType);
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query)))
            {
                foreach (ManagementObject capabilities in searcher.Get())
                {
                    foreach (ManagementObject settingsDefine in capabilities.GetRelationships("Msvm_SettingsDefineCapabilities"))
                    {
                        if (System.Convert.ToUInt16(settingsDefine["ValueRole"]) == 0)
                        {
                            return new ManagementObject(scope, new ManagementPath((string)settingsDefine["PartComponent"]), null);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The settings of a virtual machine, or null.
        /// </summary>
        public static ManagementObject GetVirtualSystemSettingData(ManagementObject virtualMachine)
        {
            foreach (ManagementObject settings in virtualMachine.GetRelated("Msvm_VirtualSystemSettingData"))
            {
                return settings;
            }
            return null;
        }

        /// <summary>
        /// Waits for the job a method started (its "Job" out parameter) to end; true when it
        /// completed.
        /// </summary>
        public static bool JobCompleted(ManagementBaseObject outParams, ManagementScope scope)
        {
            ManagementObject job = new ManagementObject(scope, new ManagementPath((string)outParams["Job"]), null);
            job.Get();
            while ((ushort)job["JobState"] == JobStarting || (ushort)job["JobState"] == JobRunning)
            {
                Thread.Sleep(1000);
                job.Get();
            }
            bool completed = (ushort)job["JobState"] == JobCompletedState;
            if (!completed)
            {
                LogUtility.WriteLog(string.Format("Hyper-V job failed: {0} {1}", job["ErrorCode"], job["ErrorDescription"]));
            }
            return completed;
        }
    }

    /// <summary>
    /// What WMI tells about the virtualisation of this machine.
    /// </summary>
    public static class WmiHyperV
    {
        /// <summary>
        /// True when this machine is a virtual machine: its BIOS or board reports a virtualisation
        /// vendor. False when WMI cannot answer.
        /// </summary>
        public static bool IsVirtualMachine()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select Manufacturer, Model from Win32_ComputerSystem"))
                {
                    foreach (ManagementObject system in searcher.Get())
                    {
                        string model = System.Convert.ToString(system["Model"]) ?? "";
                        string manufacturer = System.Convert.ToString(system["Manufacturer"]) ?? "";
                        if (model.Contains("Virtual Machine") || model.StartsWith("VMware") || manufacturer.Contains("VMware"))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogUtility.WriteLog("IsVirtualMachine: " + ex.Message);
            }
            return false;
        }
    }
}
