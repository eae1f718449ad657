// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): the host's connections to storage systems, i.e. iSCSI targets and sessions
// (IiSCSIManagementService), FC logins (IFCPManagementService), the paths of a disk's LUN through
// the host's initiators (IPathManagementService) and the igroups of a storage system
// (IiGroupManagementService).
using System;
using System.Collections.Generic;
using SDManagedInterfaces;

namespace SnapDriveService
{
    public partial class SnapDriveServiceStandIn : IiSCSIManagementService, IFCPManagementService, IPathManagementService, IiGroupManagementService
    {
        #region iSCSI

        public void EnumerateFilerTargets(string sFilerName, out List<ISCSITarget> ppTargets)
        {
            Trace("EnumerateFilerTargets", sFilerName);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(sFilerName);
                ISCSITarget target = new ISCSITarget();
                target.szNodeName = filer.TargetNodeName;
                target.infoSpecifiedFlags = (uint)(M_EISCSITargetInfoSpecifiedFlags.M_NODE_NAME | M_EISCSITargetInfoSpecifiedFlags.M_ELEMENT_TYPE);
                target.LUNCount = (uint)IscsiLunCount(filer);
                target.inboundAuth = NoAuth();
                target.outboundAuth = NoAuth();
                target.portals = new List<IscsiPortal>();
                foreach (TargetPortal portal in filer.Portals)
                {
                    target.portals.Add(Portal(portal.Address, portal.Port, portal.Tag));
                }
                ppTargets = new List<ISCSITarget>();
                ppTargets.Add(target);
            }
        }

        private static AuthParams NoAuth()
        {
            AuthParams auth = new AuthParams();
            auth.authType = M_EAuthType.eAuthType_None;
            auth.chap = new ChapAuthParams();
            return auth;
        }

        /// <summary>
        /// The connected disks of the storage system that the host reaches through iSCSI.
        /// </summary>
        private int IscsiLunCount(StorageSystem filer)
        {
            int count = 0;
            foreach (Disk disk in state.Disks)
            {
                if (disk.Lun.Volume.Filer == filer && LivePaths(disk.Lun).Exists(p => string.Compare(p, state.Host.IscsiNodeName, true) == 0))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Each target the host has sessions with, and the sessions with their one connection.
        /// </summary>
        public void EnumerateConnectedTargets(string hostName, out List<SDConnectedISCITarget> ppTargets)
        {
            Trace("EnumerateConnectedTargets", hostName);
            lock (state)
            {
                CheckHost(hostName);
                ppTargets = new List<SDConnectedISCITarget>();
                foreach (StorageSystem filer in state.StorageSystems)
                {
                    List<IscsiSession> sessions = state.Sessions.FindAll(s => s.Filer == filer);
                    if (sessions.Count == 0)
                    {
                        continue;
                    }
                    SDConnectedISCITarget target = new SDConnectedISCITarget();
                    target.name = filer.TargetNodeName;
                    target.info_specified_flags = (uint)(M_EISCSITargetInfoSpecifiedFlags.M_NODE_NAME | M_EISCSITargetInfoSpecifiedFlags.M_ACTIVE_SESSIONS);
                    target.number_of_luns = (uint)IscsiLunCount(filer);
                    target.sessions = new List<SDISCSISession>();
                    foreach (IscsiSession session in sessions)
                    {
                        target.sessions.Add(ToSession(session));
                    }
                    ppTargets.Add(target);
                }
            }
        }

        private SDISCSISession ToSession(IscsiSession session)
        {
            SDISCSISession result = new SDISCSISession();
            result.info_specified_flags = (uint)(M_EIscsiSessionInfoSpecifiedFlags.M_ISCSI_SESSION_CONNECTIONS | M_EIscsiSessionInfoSpecifiedFlags.M_ISCSI_SESSION_INITIATOR_PORTAL)
                | (uint)SDISCSISession.InfoSpecifiedFlags.ADAPTER_ID_VALID;
            result.session_id = new SDISCSISessionID();
            result.session_id.adapter_unique = session.AdapterUnique;
            result.session_id.adapter_specific = session.AdapterSpecific;
            result.initiator_name = state.Host.IscsiNodeName;
            result.adapter = HostIscsiAdapter();
            SDISCSIConnection connection = new SDISCSIConnection();
            connection.info_specified_flags = (uint)M_EIscsiSessionConnectionInfoSpecifiedFlags.M_ISCSI_SESSION_CONNECTION_INITIATOR_PORTAL;
            connection.connection_id = new SDISCSISessionID();
            connection.connection_id.adapter_unique = session.AdapterUnique;
            connection.connection_id.adapter_specific = session.ConnectionId;
            connection.CID = new byte[] { 0, 1 };
            connection.initiator_portal = Portal(state.Host.IscsiPortal, 0, HostInfo.IscsiPortalId);
            connection.target_portal = Portal(session.Portal.Address, session.Portal.Port, session.Portal.Tag);
            result.connections = new List<SDISCSIConnection>();
            result.connections.Add(connection);
            return result;
        }

        /// <summary>
        /// Logs in from the host's portal to one portal of the target. CHAP needs a user name and a
        /// secret of 12 to 16 characters, as the Microsoft initiator demands.
        /// </summary>
        public void EstablishSession(string hostName, string targetNodename, SDISCSISession managedsession, AuthParams managedauthParams)
        {
            Trace("EstablishSession", hostName, targetNodename);
            lock (state)
            {
                CheckHost(hostName);
                StorageSystem filer = FindTarget(targetNodename);
                if (managedsession == null || managedsession.connections == null || managedsession.connections.Count == 0 || managedsession.connections[0].target_portal == null)
                {
                    throw Refusal(Errors.InvalidArgument, "Select the target portal to log in to.");
                }
                SDISCSIConnection connection = managedsession.connections[0];
                TargetPortal portal = filer.FindPortal(connection.target_portal.strIPAddress, connection.target_portal.IPPort);
                if (portal == null)
                {
                    throw Refusal(Errors.NotFound, "The target {0} has no portal {1}:{2}.", targetNodename, connection.target_portal.strIPAddress, connection.target_portal.IPPort);
                }
                if (connection.initiator_portal != null && connection.initiator_portal.strIPAddress != null && connection.initiator_portal.strIPAddress != state.Host.IscsiPortal)
                {
                    throw Refusal(Errors.NotFound, "{0} is not an iSCSI portal of {1}.", connection.initiator_portal.strIPAddress, state.Host.Name);
                }
                if (state.Sessions.Exists(s => s.Portal == portal))
                {
                    throw Refusal(Errors.AlreadyExists, "The host is already logged in to {0} through the portal {1}:{2}.", targetNodename, portal.Address, portal.Port);
                }
                if (managedauthParams != null && managedauthParams.authType == M_EAuthType.eAuthType_CHAP)
                {
                    ChapAuthParams chap = managedauthParams.chap ?? new ChapAuthParams();
                    if (string.IsNullOrEmpty(chap.userName) || chap.password == null || chap.password.Length < 12 || chap.password.Length > 16)
                    {
                        throw Refusal(Errors.AccessDenied, "CHAP needs a user name and a secret of 12 to 16 characters.");
                    }
                }
                state.AddSession(filer, portal);
            }
        }

        private StorageSystem FindTarget(string targetNodename)
        {
            StorageSystem filer = state.StorageSystems.Find(f => string.Compare(f.TargetNodeName, targetNodename, true) == 0);
            if (filer == null)
            {
                throw Refusal(Errors.NotFound, "No storage system has the iSCSI target {0}.", targetNodename);
            }
            return filer;
        }

        /// <summary>
        /// Refuses to end the last session to a storage system while disks use it: their devices
        /// would be lost while open.
        /// </summary>
        private void CheckSessionsRemovable(StorageSystem filer, int removing)
        {
            int left = state.Sessions.FindAll(s => s.Filer == filer).Count - removing;
            if (left == 0 && IscsiLunCount(filer) > 0)
            {
                throw Refusal(Errors.Busy, "The session cannot be logged out because disks of the storage system {0} are in use through it.", filer.Name);
            }
        }

        public void TerminateSession(string hostName, SDISCSISession managedsession)
        {
            Trace("TerminateSession", hostName);
            lock (state)
            {
                CheckHost(hostName);
                IscsiSession session = managedsession == null || managedsession.session_id == null ? null : state.Sessions.Find(s =>
                    s.AdapterUnique == managedsession.session_id.adapter_unique && s.AdapterSpecific == managedsession.session_id.adapter_specific);
                if (session == null)
                {
                    throw Refusal(Errors.NotFound, "The iSCSI session does not exist.");
                }
                CheckSessionsRemovable(session.Filer, 1);
                state.Sessions.Remove(session);
            }
        }

        public void DisconnectTarget(string hostName, string targetNodename)
        {
            Trace("DisconnectTarget", hostName, targetNodename);
            lock (state)
            {
                CheckHost(hostName);
                StorageSystem filer = FindTarget(targetNodename);
                int sessions = state.Sessions.FindAll(s => s.Filer == filer).Count;
                if (sessions == 0)
                {
                    throw Refusal(Errors.NotFound, "The host is not connected to the target {0}.", targetNodename);
                }
                CheckSessionsRemovable(filer, sessions);
                state.Sessions.RemoveAll(s => s.Filer == filer);
            }
        }

        #endregion

        #region FCP

        public void GetConnectedFCPInitiators(string sHostName, string sFilerName, out List<VDInitiator> ppInitiators)
        {
            Trace("GetConnectedFCPInitiators", sHostName, sFilerName);
            lock (state)
            {
                CheckHost(sHostName);
                StorageSystem filer = FindStorageSystem(sFilerName);
                ppInitiators = new List<VDInitiator>();
                foreach (string port in filer.LoggedInFcPorts)
                {
                    ppInitiators.Add(FcpInitiator(port));
                }
            }
        }

        private static VDInitiator FcpInitiator(string port)
        {
            VDInitiator initiator = new VDInitiator();
            initiator.initiatorType = M_EInitiatorType.eInitiatorType_FCP;
            initiator.fcpInitiator = new VDFcpInitiator();
            initiator.fcpInitiator.initiatorPortName = port;
            return initiator;
        }

        #endregion

        #region Paths

        /// <summary>
        /// The real service reports the host's MPIO information; this stub throws instead of
        /// answering.
        /// </summary>
        public SDResult GetNTAPDSMInfo(string hostName, out MPIOInfo info)
        {
            throw Uncalled();
        }

        private Disk FindDiskBySerial(string serial)
        {
            Disk disk = state.FindDiskBySerial(serial);
            if (disk == null)
            {
                throw Refusal(Errors.NotFound, "No disk of {0} has the serial number {1}.", state.Host.Name, serial);
            }
            return disk;
        }

        /// <summary>
        /// One path per FC port, and per iSCSI session, through which the host reaches the LUN.
        /// </summary>
        public SDResult EnumeratePaths(string hostName, string lunSerialNumber, out List<VDPathInfo> paths)
        {
            Trace("EnumeratePaths", hostName, lunSerialNumber);
            List<VDPathInfo> result = new List<VDPathInfo>();
            SDResult answer = Answer(delegate
            {
                lock (state)
                {
                    CheckHost(hostName);
                    Disk disk = FindDiskBySerial(lunSerialNumber);
                    StorageSystem filer = disk.Lun.Volume.Filer;
                    for (int i = 0; i < state.Host.FcPorts.Count; i++)
                    {
                        string port = state.Host.FcPorts[i];
                        if (LivePaths(disk.Lun).Exists(p => string.Compare(p, port, true) == 0))
                        {
                            VDPathInfo path = NewPath(M_EInitiatorType.eInitiatorType_FCP, (byte)(2 + i), disk.LunId);
                            path.FCPPathInfo = new VDFCPPathInfo();
                            path.FCPPathInfo.initiatorPortName = port;
                            result.Add(path);
                        }
                    }
                    if (LivePaths(disk.Lun).Exists(p => string.Compare(p, state.Host.IscsiNodeName, true) == 0))
                    {
                        foreach (IscsiSession session in state.Sessions.FindAll(s => s.Filer == filer))
                        {
                            VDPathInfo path = NewPath(M_EInitiatorType.eInitiatorType_ISCSI, 3, disk.LunId);
                            path.iSCSIPathInfo = new VDISCSIPathInfo();
                            path.iSCSIPathInfo.initiatorName = state.Host.IscsiNodeName;
                            path.iSCSIPathInfo.hba_description = HostInfo.IscsiAdapterName;
                            path.iSCSIPathInfo.hba_id = HostInfo.IscsiAdapterId;
                            path.iSCSIPathInfo.portal_id = HostInfo.IscsiPortalId;
                            path.iSCSIPathInfo.targetName = filer.TargetNodeName;
                            path.iSCSIPathInfo.strTargetIPAddress = session.Portal.Address;
                            path.iSCSIPathInfo.target_ip_address = IPv4.ToUInt32(session.Portal.Address);
                            path.iSCSIPathInfo.target_ip_port = session.Portal.Port;
                            result.Add(path);
                        }
                    }
                }
            });
            paths = result;
            return answer;
        }

        private static VDPathInfo NewPath(M_EInitiatorType type, byte scsiPort, byte lunId)
        {
            VDPathInfo path = new VDPathInfo();
            path.initiatorType = type;
            path.SCSIAddress = new VDSCSIAddress();
            path.SCSIAddress.port = scsiPort;
            path.SCSIAddress.lun = lunId;
            return path;
        }

        /// <summary>
        /// Maps the LUN to an igroup holding just the initiator, for each initiator that does not
        /// reach it yet.
        /// </summary>
        public SDResult AddPaths(string hostName, VDPathsParam param)
        {
            Trace("AddPaths", hostName, param == null ? null : param.serialNumber);
            return Answer(delegate
            {
                lock (state)
                {
                    CheckHost(hostName);
                    Disk disk = FindPathsDisk(param);
                    StorageSystem filer = disk.Lun.Volume.Filer;
                    foreach (VDInitiator initiator in param.initiators ?? new List<VDInitiator>())
                    {
                        M_EInitiatorGroupType type = CheckUsableInitiator(filer, initiator);
                        string name = InitiatorName(initiator);
                        if (LivePaths(disk.Lun).Exists(p => string.Compare(p, name, true) == 0))
                        {
                            throw Refusal(Errors.AlreadyExists, "The initiator {0} already has a path to the LUN {1}.", name, disk.Lun.Path);
                        }
                        IGroup igroup = IGroupFor(filer, type, new List<string>(new string[] { name }));
                        if (!disk.Lun.MappedIGroups.Contains(igroup.Name))
                        {
                            disk.Lun.MappedIGroups.Add(igroup.Name);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Unmaps the LUN from every igroup holding the initiator; the other initiators of those
        /// igroups keep their paths through igroups of their own.
        /// </summary>
        public SDResult RemovePaths(string hostName, VDPathsParam param)
        {
            Trace("RemovePaths", hostName, param == null ? null : param.serialNumber);
            return Answer(delegate
            {
                lock (state)
                {
                    CheckHost(hostName);
                    Disk disk = FindPathsDisk(param);
                    Lun lun = disk.Lun;
                    StorageSystem filer = lun.Volume.Filer;
                    foreach (VDInitiator initiator in param.initiators ?? new List<VDInitiator>())
                    {
                        string name = InitiatorName(initiator);
                        if (!LivePaths(lun).Exists(p => string.Compare(p, name, true) == 0))
                        {
                            throw Refusal(Errors.NotFound, "The initiator {0} has no path to the LUN {1}.", name, lun.Path);
                        }
                        foreach (string igroupName in new List<string>(lun.MappedIGroups))
                        {
                            IGroup igroup = filer.FindIGroup(igroupName);
                            if (igroup == null || !igroup.Contains(name))
                            {
                                continue;
                            }
                            lun.MappedIGroups.Remove(igroupName);
                            foreach (string other in igroup.Initiators)
                            {
                                if (string.Compare(other, name, true) != 0)
                                {
                                    IGroup own = IGroupFor(filer, igroup.Type, new List<string>(new string[] { other }));
                                    if (!lun.MappedIGroups.Contains(own.Name))
                                    {
                                        lun.MappedIGroups.Add(own.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            });
        }

        private Disk FindPathsDisk(VDPathsParam param)
        {
            if (param == null)
            {
                throw Refusal(Errors.InvalidArgument, "No LUN is given.");
            }
            Disk disk = FindDiskBySerial(param.serialNumber);
            if (string.Compare(disk.Lun.Volume.Filer.Name, param.filerName, true) != 0 || (!string.IsNullOrEmpty(param.lunPath) && disk.Lun.Path != param.lunPath))
            {
                throw Refusal(Errors.NotFound, "The disk with the serial number {0} is not the LUN {1}:{2}.", param.serialNumber, param.filerName, param.lunPath);
            }
            return disk;
        }

        #endregion

        #region igroups

        /// <summary>
        /// The real service lists the igroups the LUN is mapped to; this stub throws instead of
        /// answering.
        /// </summary>
        public void GetLunMappedIGroups(string lpszFilerName, string lpszLunPath, out List<IGroupInformation> pIGroupsArr)
        {
            throw Uncalled();
        }

        public void GetFilerIGroups(string lpszFilerName, out List<IGroupInformation> pIGroupsArr)
        {
            Trace("GetFilerIGroups", lpszFilerName);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(lpszFilerName);
                pIGroupsArr = new List<IGroupInformation>();
                foreach (IGroup igroup in filer.IGroups)
                {
                    pIGroupsArr.Add(igroup.ToInformation());
                }
            }
        }

        public void CreateFilerIGroup(string lpszFilerName, IGroupInformation IGroupInformation, string lpszHostName)
        {
            Trace("CreateFilerIGroup", lpszFilerName, IGroupInformation == null ? null : IGroupInformation.szIGroupName, lpszHostName);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(lpszFilerName);
                if (IGroupInformation == null)
                {
                    throw Refusal(Errors.InvalidArgument, "No igroup is given.");
                }
                CheckStorageName("igroup", IGroupInformation.szIGroupName);
                if (filer.FindIGroup(IGroupInformation.szIGroupName) != null)
                {
                    throw Refusal(Errors.AlreadyExists, "The igroup {0} already exists on the storage system {1}.", IGroupInformation.szIGroupName, filer.Name);
                }
                if (IGroupInformation.eIGroupType != M_EInitiatorGroupType.eInitiatorGroupTypeFCP && IGroupInformation.eIGroupType != M_EInitiatorGroupType.eInitiatorGroupTypeISCSI)
                {
                    throw Refusal(Errors.InvalidArgument, "An igroup is either FCP or iSCSI.");
                }
                IGroup igroup = new IGroup();
                igroup.Name = IGroupInformation.szIGroupName;
                igroup.Type = IGroupInformation.eIGroupType;
                foreach (IGroupInitiator initiator in IGroupInformation.initiatorsArr ?? new List<IGroupInitiator>())
                {
                    string name = (initiator.szName ?? "").Trim();
                    bool bFcp = name.Split(':').Length == 8;
                    if (name.Length == 0 || bFcp != (igroup.Type == M_EInitiatorGroupType.eInitiatorGroupTypeFCP))
                    {
                        throw Refusal(Errors.InvalidArgument, "'{0}' is not an initiator of an {1} igroup.", name, igroup.Type == M_EInitiatorGroupType.eInitiatorGroupTypeFCP ? "FCP" : "iSCSI");
                    }
                    if (!igroup.Contains(name))
                    {
                        igroup.Initiators.Add(name);
                    }
                }
                if (igroup.Initiators.Count == 0)
                {
                    throw Refusal(Errors.InvalidArgument, "Select at least one initiator for the igroup.");
                }
                filer.IGroups.Add(igroup);
            }
        }

        public void CanCreateFilerIGroup(string lpszFilerName, string lpszIGroupName, out bool pbIGroupExist)
        {
            Trace("CanCreateFilerIGroup", lpszFilerName, lpszIGroupName);
            lock (state)
            {
                pbIGroupExist = FindStorageSystem(lpszFilerName).FindIGroup(lpszIGroupName) != null;
            }
        }

        public void DeleteIGroup(string lpszFilerName, string lpszIGroupName)
        {
            Trace("DeleteIGroup", lpszFilerName, lpszIGroupName);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(lpszFilerName);
                IGroup igroup = FindIGroup(filer, lpszIGroupName);
                Lun mapped = MappedLun(filer, igroup.Name);
                if (mapped != null)
                {
                    throw Refusal(Errors.Busy, "The igroup {0} is mapped to the LUN {1}; it cannot be deleted.", igroup.Name, mapped.Path);
                }
                filer.IGroups.Remove(igroup);
            }
        }

        private static IGroup FindIGroup(StorageSystem filer, string name)
        {
            IGroup igroup = filer.FindIGroup(name);
            if (igroup == null)
            {
                throw Refusal(Errors.NotFound, "The igroup {0} does not exist on the storage system {1}.", name, filer.Name);
            }
            return igroup;
        }

        private static Lun MappedLun(StorageSystem filer, string igroupName)
        {
            foreach (Volume volume in filer.Volumes)
            {
                Lun lun = volume.Luns.Find(l => l.MappedIGroups.Exists(n => string.Compare(n, igroupName, true) == 0));
                if (lun != null)
                {
                    return lun;
                }
            }
            return null;
        }

        public void CanRenameIGroup(string lpszFilerName, out bool pbRenameSupported)
        {
            Trace("CanRenameIGroup", lpszFilerName);
            lock (state)
            {
                FindStorageSystem(lpszFilerName);
                pbRenameSupported = true;
            }
        }

        public void RenameIGroup(string lpszFilerName, string lpszIGroupName, string lpszIGroupNewName)
        {
            Trace("RenameIGroup", lpszFilerName, lpszIGroupName, lpszIGroupNewName);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(lpszFilerName);
                IGroup igroup = FindIGroup(filer, lpszIGroupName);
                CheckStorageName("igroup", lpszIGroupNewName);
                IGroup existing = filer.FindIGroup(lpszIGroupNewName);
                if (existing != null && existing != igroup)
                {
                    throw Refusal(Errors.AlreadyExists, "The igroup {0} already exists on the storage system {1}.", lpszIGroupNewName, filer.Name);
                }
                foreach (Volume volume in filer.Volumes)
                {
                    foreach (Lun lun in volume.Luns)
                    {
                        int index = lun.MappedIGroups.FindIndex(n => string.Compare(n, igroup.Name, true) == 0);
                        if (index != -1)
                        {
                            lun.MappedIGroups[index] = lpszIGroupNewName;
                        }
                    }
                }
                igroup.Name = lpszIGroupNewName;
            }
        }

        #endregion
    }
}
