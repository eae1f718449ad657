/*
 * Keeps one shared, process-wide list of storage systems in a Hashtable keyed by name without
 * regard to case. The list is loaded on first use from the value names under a key in the current
 * user's registry. Adding and removing change the list under its SyncRoot lock. When asked to
 * persist, they also write or delete the matching registry value. Each storage system is stored as
 * a value name with empty data, and only the names are read back.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// The storage systems the snap-in knows, keyed by name (case-insensitive). Storage systems
    /// added or removed with persist set are kept in the current user's registry, and the list is
    /// read back when the manager is first made.
    /// </summary>
    public class StorageSystemManager
    {
        private const string StorageSystemsKey = @"Software\" + SnapDriveServer.GaldaLorFullName + @"\SnapDrive\StorageSystems";

        private static StorageSystemManager uniqueInstance;
        private static readonly object instanceLock = new object();

        /// <summary>
        /// Public so views can enumerate it. Names that differ only in case, such as FILER1 and
        /// filer1, are the same key.
        /// </summary>
        public Hashtable storageSystemList = new Hashtable(StringComparer.OrdinalIgnoreCase);

        private StorageSystemManager()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StorageSystemsKey))
            {
                // A missing key means nothing was ever persisted, so the list stays empty.
                if (key == null)
                    return;
                foreach (string name in key.GetValueNames())
                {
                    storageSystemList[name] = new StorageSystem(name);
                }
            }
        }

        public static StorageSystemManager GetUniqueInstance()
        {
            lock (instanceLock)
            {
                if (uniqueInstance == null)
                    uniqueInstance = new StorageSystemManager();
                return uniqueInstance;
            }
        }

        public void AddStorageSystem(StorageSystem storageSystem, bool persist)
        {
            lock (storageSystemList.SyncRoot)
            {
                // A duplicate name leaves the existing entry in place. With persist set, the
                // registry value is still written, which for an existing name just rewrites it.
                if (!storageSystemList.ContainsKey(storageSystem.StorageSystemName))
                    storageSystemList.Add(storageSystem.StorageSystemName, storageSystem);
            }
            if (persist)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StorageSystemsKey))
                {
                    key.SetValue(storageSystem.StorageSystemName, "");
                }
            }
        }

        public void RemoveStorageSystem(StorageSystem storageSystem, bool persist)
        {
            lock (storageSystemList.SyncRoot)
            {
                storageSystemList.Remove(storageSystem.StorageSystemName);
            }
            if (persist)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StorageSystemsKey, true))
                {
                    // Passing false to DeleteValue means a name that was never persisted is
                    // skipped without an exception.
                    if (key != null)
                        key.DeleteValue(storageSystem.StorageSystemName, false);
                }
            }
        }

        public bool DoesStorageSystemExist(string storageSystemName)
        {
            return storageSystemName != null && storageSystemList.ContainsKey(storageSystemName);
        }
    }
}
