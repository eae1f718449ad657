using System;
using Microsoft.Win32;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Reads SnapDrive settings kept in the registry of this machine.
    /// </summary>
    public static class SnapDriveRegistryManager
    {
        private const string SnapDriveKey = @"SOFTWARE\" + SnapDriveServer.GaldaLorFullName + @"\SnapDrive";
        private const string ESXSettingsValue = "ESXSettingsEnabled";

        /// <summary>
        /// True when the VirtualCenter or ESX server settings are switched on (a non-zero value).
        /// </summary>
        public static bool ESXSettingsEnabled()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SnapDriveKey))
            {
                if (key == null)
                    return false;
                object value = key.GetValue(ESXSettingsValue);
                return value != null && Convert.ToInt32(value) != 0;
            }
        }
    }
}
