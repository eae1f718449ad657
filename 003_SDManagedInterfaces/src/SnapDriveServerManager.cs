using System;
using System.Collections;
using Microsoft.Win32;

namespace SDManagedInterfaces
{
    /// <summary>
    /// The SnapDrive servers the snap-in manages, keyed by server name (case-insensitive). Servers
    /// added or removed with persist set are kept in the current user's registry, and the list is
    /// read back when the manager is first made. Under Computer Management for another machine
    /// (a remote console) the list holds that machine only.
    /// </summary>
    public class SnapDriveServerManager
    {
        private const string ServersKey = @"Software\" + SnapDriveServer.GaldaLorFullName + @"\SnapDrive\ManagedServers";

        private static SnapDriveServerManager uniqueInstance;
        private static readonly object instanceLock = new object();

        private readonly string remoteMachine;
        public Hashtable snapDriveList = new Hashtable(StringComparer.OrdinalIgnoreCase);

        private SnapDriveServerManager(string remoteMachine)
        {
            this.remoteMachine = remoteMachine;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ServersKey))
            {
                if (key == null)
                {
                    return;
                }
                foreach (string serverName in key.GetValueNames())
                {
                    if (!IsRemoteMMC() || string.Compare(serverName, remoteMachine, true) == 0)
                    {
                        snapDriveList[serverName] = new SnapDriveServer(serverName, Convert.ToString(key.GetValue(serverName)));
                    }
                }
            }
        }

        public static SnapDriveServerManager GetUniqueInstance()
        {
            return GetUniqueInstance(null);
        }

        /// <summary>
        /// The manager of this process; the first call decides the remote machine.
        /// </summary>
        public static SnapDriveServerManager GetUniqueInstance(string remoteMachine)
        {
            lock (instanceLock)
            {
                if (uniqueInstance == null)
                {
                    uniqueInstance = new SnapDriveServerManager(remoteMachine);
                }
                return uniqueInstance;
            }
        }

        /// <summary>
        /// True when the snap-in manages another machine through Computer Management.
        /// </summary>
        public bool IsRemoteMMC()
        {
            return !string.IsNullOrEmpty(remoteMachine) && string.Compare(remoteMachine, Environment.MachineName, true) != 0;
        }

        public void AddServer(SnapDriveServer server, bool persist)
        {
            lock (snapDriveList.SyncRoot)
            {
                if (!snapDriveList.ContainsKey(server.ServerName))
                {
                    snapDriveList.Add(server.ServerName, server);
                }
            }
            if (persist)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ServersKey))
                {
                    key.SetValue(server.ServerName, server.PortNo ?? "");
                }
            }
        }

        public void RemoveServer(SnapDriveServer server, bool persist)
        {
            lock (snapDriveList.SyncRoot)
            {
                snapDriveList.Remove(server.ServerName);
            }
            if (persist)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ServersKey, true))
                {
                    if (key != null)
                    {
                        key.DeleteValue(server.ServerName, false);
                    }
                }
            }
        }

        public bool DoesServerExist(string serverName)
        {
            return serverName != null && snapDriveList.ContainsKey(serverName);
        }

        /// <summary>
        /// The server of that name, or null.
        /// </summary>
        public SnapDriveServer GetSDServerInstance(string serverName)
        {
            return serverName == null ? null : (SnapDriveServer)snapDriveList[serverName];
        }

        /// <summary>
        /// The server that stands for this machine, or null when it is not managed.
        /// </summary>
        public SnapDriveServer GetLocalSDServerInstance()
        {
            return GetSDServerInstance(Environment.MachineName);
        }
    }
}
