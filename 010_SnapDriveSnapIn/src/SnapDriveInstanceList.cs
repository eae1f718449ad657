/*
 * Keeps a process-wide map from server name to SnapDriveInstanceNode. The dictionary is static, so
 * all users share it, whether or not they go through the lazily created instance from
 * GetUniqueInstance. Lookups return null for unknown names, adding keeps the first entry for a
 * name, and removing ignores names that are not present. Keys use the default case-sensitive
 * string comparison, and a null name throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;

namespace SnapDriveSnapIn
{
    public class SnapDriveInstanceList
    {
        static public Dictionary<String, SnapDriveInstanceNode>
            snapDriveInstanceList = new Dictionary<string, SnapDriveInstanceNode>();
        static SnapDriveInstanceList uniqueInstance;

        /// <summary>
        /// Creates the object on the first call and returns that same object on every later call.
        /// </summary>
        public static SnapDriveInstanceList GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new SnapDriveInstanceList();
            }
            return uniqueInstance;
        }

        public SnapDriveInstanceNode GetSnapDriveInstance(string serverName)
        {
            SnapDriveInstanceNode snapDriveInstance = null;

            try
            {
                // ContainsKey is checked first, so an unknown server name returns null and not a
                // KeyNotFoundException.
                if (snapDriveInstanceList.ContainsKey(serverName))
                {
                    snapDriveInstance = snapDriveInstanceList[serverName];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return snapDriveInstance;
        }

        public void AddSnapDriveInstance(string serverName, SnapDriveInstanceNode instance)
        {
            try
            {
                // A name that is already registered is left unchanged. Assignment is used only for
                // new keys, so the first instance added for a server is the one that stays.
                if (!snapDriveInstanceList.ContainsKey(serverName))
                {
                    snapDriveInstanceList[serverName] = instance;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void RemoveSnapDriveInstance(string serverName)
        {
            try
            {
                // Removing a name that is not registered does nothing.
                if (snapDriveInstanceList.ContainsKey(serverName))
                {
                    snapDriveInstanceList.Remove(serverName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
