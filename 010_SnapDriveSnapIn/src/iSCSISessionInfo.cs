/*
 * Gathers what is needed to open one iSCSI session from a named host to one target on a storage
 * system. The constructor asks the iSCSI management service for the host's connected targets and
 * reads the host's MPIO flag from the node buffer. It then builds HostPortalInfo: for each
 * qualifying adapter, its portals and the target portals each one already reaches.
 * EnumerateFilerTargets then turns one storage system's targets into TargetPortalInfoList, works
 * out their address family, greys out host portals already connected to every target portal,
 * preselects one host portal and sets bIsConnected. EstablishSession sends the selected target's
 * name with session and Authorization to the service.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;

using SDManagedResources;
using SDManagedInterfaces;

using DevExpress.XtraEditors;

namespace SnapDriveSnapIn
{
    public class iSCSISessionInfo
    {
        // SnapDrive Server information
        public SnapDriveServer sdServer = null;
        /// <summary>
        /// Per-node system information; the first ulNumNodes entries of Buffer are searched for the
        /// node whose name matches szComputerName, ignoring case.
        /// </summary>
        public VDSysInfoBuffer vdsysinfobuffer = null;

        // Client computer name
        public Dictionary<ulong, List<HBA_PORTAL_INFO>> HostPortalInfo = new Dictionary<ulong,List<HBA_PORTAL_INFO>>();
        /// <summary>
        /// Host whose adapters, portals and sessions are used. It is matched against node names
        /// without regard to case.
        /// </summary>
        public string szComputerName = null;

        // List of connected targets
        public List<SDConnectedISCITarget> connectedTargets = null;

        // Selected filer
        public string FilerName = "";
        /// <summary>
        /// One entry per portal of each usable target, so a target with three portals gives three
        /// entries sharing a TargetName. EnumerateFilerTargets rebuilds it and leaves every entry
        /// unselected. EstablishSession uses the first entry whose bIsSelected is set.
        /// </summary>
        public List<TARGET_PORTAL_INFO> TargetPortalInfoList = new List<TARGET_PORTAL_INFO>();

        // Connection information
        public bool bIsConnected = false;
        /// <summary>
        /// Taken from the last node entry whose name matches szComputerName. EnumerateFilerTargets
        /// uses it to choose its rule for bIsConnected.
        /// </summary>
        public bool bIsMPIO = false;
        public bool bFinished = false;
        /// <summary>
        /// The session object and Authorization are created empty by the constructor and passed
        /// unchanged in shape to EstablishSession.
        /// </summary>
        public SDISCSISession session = null;
        public AuthParams Authorization = null;

        /// <summary>
        /// Summary of the storage system's portal address families. It is UNKNOWN before any portal
        /// is seen and takes the first portal's family. It becomes E_FAMILY_MIXED once a later
        /// family differs, and E_FAMILY_DNS whenever a portal has no string address.
        /// </summary>
        public M_EAFType eFilerAFType = M_EAFType.E_AFTYPE_UNKNOWN;

        #region Constructor
        /// <summary>
        /// The order of steps matters: connectedTargets must be fetched before populateHostPortals,
        /// which reads it together with vdsysinfobuffer.
        /// </summary>
        public iSCSISessionInfo(
            SnapDriveServer sdServer,
            VDSysInfoBuffer vdsysinfobuffer,
            string szComputerName)
        {
            try
            {
                this.sdServer = sdServer;
                this.vdsysinfobuffer = vdsysinfobuffer;
                this.szComputerName = szComputerName;

                // A new service channel is created from the stored server object for each service
                // call in this class.
                IiSCSIManagementService iscsiService = (IiSCSIManagementService)IISCSIFabricServiceFactory.CreateInstance(this.sdServer).channel;
                iscsiService.EnumerateConnectedTargets(
                    szComputerName,
                    out connectedTargets);

                // get the client MPIO
                for (ulong i = 0; i < vdsysinfobuffer.ulNumNodes; i++)
                {
                    // The comparison ignores case. If several nodes match, the last match sets
                    // bIsMPIO.
                    if (String.Compare(vdsysinfobuffer.Buffer[(int)i].szNodeName, szComputerName, true) == 0)
                    {
                        bIsMPIO = vdsysinfobuffer.Buffer[(int)i].bIsMPIOInstalled;
                    }
                }

                bIsConnected = false;
                bFinished = false;

                // The connection list starts empty. Nothing in this class adds to it.
                session = new SDISCSISession();
                session.connections = new List<SDISCSIConnection>();

                // The CHAP parameter object is created so that fields can be set on it before
                // EstablishSession runs.
                Authorization = new AuthParams();
                Authorization.chap = new ChapAuthParams();

                // populate iSCSI portals information
                populateHostPortals();
            }
            catch (Exception e)
            {
                SDExceptionHandler excptn = new SDExceptionHandler(e);
                // Any failure is rethrown as a plain Exception that carries only the message
                // extracted by SDExceptionHandler, so the original exception type is lost.
                throw new Exception(excptn.sdResult._message);
            }
        }
        #endregion

        #region Management
        // Establish session
        public bool EstablishSession()
        {
            // Returns true only when the service call returns without throwing. On failure it
            // shows an error box and returns false instead of throwing.
            bool bResult = false;
            
            try
            {
                IiSCSIManagementService iscsiService = (IiSCSIManagementService)IISCSIFabricServiceFactory.CreateInstance(sdServer).channel;
                // Find returns the first target portal entry marked selected. Its TargetName is
                // filled only when that target reported a node name.
                iscsiService.EstablishSession(
                    szComputerName,
                    TargetPortalInfoList.Find(p => p.bIsSelected).TargetName,
                    session,
                    Authorization);

                bResult = true;
            }
            catch (Exception e)
            {
                SDExceptionHandler excptn = new SDExceptionHandler(e);
                string szMessage = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, excptn.sdResult._message);
                // The message combines the generic error text with the message extracted from the
                // exception.
                XtraMessageBox.Show(szMessage, GlobalConstants.iSCSICaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return bResult;
        }
        #endregion

        #region Enumerate Filer targets
        /// <summary>
        /// Must run after construction, because it compares the storage system's portals with
        /// HostPortalInfo. Calling it again discards the previous list and recomputes every flag.
        /// </summary>
        public void EnumerateFilerTargets(string szFilerName)
        {
            try
            {
                this.FilerName = szFilerName;
                // The family is reset so that it is derived again from this storage system's
                // portals alone.
                eFilerAFType = M_EAFType.E_AFTYPE_UNKNOWN;

                // Cleared so that repeated calls do not add to the entries from an earlier call.
                TargetPortalInfoList.Clear();

                // Set once one host portal has been preselected. At most one host portal is
                // preselected per call.
                bool bFirstLeft = false;

                List<ISCSITarget> targets;

                IiSCSIManagementService iscsiService = (IiSCSIManagementService)IISCSIFabricServiceFactory.CreateInstance(this.sdServer).channel;
                iscsiService.EnumerateFilerTargets(
                    szFilerName,
                    out targets);

                // An empty target list raises an error, which the catch below rethrows after
                // clearing FilerName and the family.
                if (targets != null && targets.Count == 0)
                {
                    throw new Exception(ResourceString.GetString(MessageConstants.IDS_NO_TARGETS));
                }

                // First make everything not greyed out
                foreach(KeyValuePair<ulong, List<HBA_PORTAL_INFO>> portalinfo in HostPortalInfo)
                {
                    foreach(HBA_PORTAL_INFO hba_portal in portalinfo.Value)
                    {
                        // Selection, grey-out and item numbers on every host portal are reset
                        // before they are recomputed.
                        hba_portal.bIsSelected = false;
                        hba_portal.bIsGreyOut = false;
                        hba_portal.iItemNumber = -1;
                    }
                }

                // Populate filer portals
                for (int i = 0; i < targets.Count; i++)
                {
                    // Only targets that report an element type and have at least one portal
                    // contribute entries.
                    if ((targets[i].infoSpecifiedFlags & (long)M_EISCSITargetInfoSpecifiedFlags.M_ELEMENT_TYPE) > 0 && targets[i].portals.Count > 0)
                    {
                        for (int j = 0; j < targets[i].portals.Count; j++)
                        {
                            TARGET_PORTAL_INFO TargetPortalInfo = new TARGET_PORTAL_INFO();
                            // The entry is added to the list before its fields are set. Because
                            // the list holds a reference to the same object, the later assignments
                            // still show up in the list.
                            TargetPortalInfoList.Add(TargetPortalInfo);

                            TargetPortalInfo.bIsShow = true;
                            TargetPortalInfo.bIsSelected = false;
                            TargetPortalInfo.bIsGreyOut = false;
                            TargetPortalInfo.iItemNumber = -1;
                            TargetPortalInfo.Portal = targets[i].portals[j];

                            // check the address type of the filer
                            if (TargetPortalInfo.Portal.strIPAddress != null)
                            {
                                // Example: portals with families IPv4, IPv4, then IPv6 give IPv4,
                                // IPv4, then E_FAMILY_MIXED, which stays fixed for later portals
                                // that have addresses. Any portal without a string address sets
                                // E_FAMILY_DNS, even after MIXED.
                                if (eFilerAFType != M_EAFType.E_FAMILY_MIXED)
                                {
                                    if (eFilerAFType == M_EAFType.E_AFTYPE_UNKNOWN)
                                    {
                                        eFilerAFType = TargetPortalInfo.Portal.eAFType;
                                    }
                                    else if (eFilerAFType != TargetPortalInfo.Portal.eAFType)
                                    {
                                        eFilerAFType = M_EAFType.E_FAMILY_MIXED;
                                    }
                                }
                            }
                            else
                                eFilerAFType = M_EAFType.E_FAMILY_DNS;


                            // Get the filer node name
                            if ((targets[i].infoSpecifiedFlags & (long)M_EISCSITargetInfoSpecifiedFlags.M_NODE_NAME) > 0)
                            {
                                // Without the node-name flag, TargetName keeps its default value.
                                TargetPortalInfo.TargetName = targets[i].szNodeName;
                            }
                        }
                    }
                }

                // Grey out already connected portals
                bIsConnected = false;
                // Counts matches across all host portals. Without MPIO, any match at all marks the
                // host as connected.
                int iGreyOut = 0;
                foreach (KeyValuePair<ulong, List<HBA_PORTAL_INFO>> portalInfo in HostPortalInfo)
                {
                    foreach(HBA_PORTAL_INFO hbaPortalInfo in portalInfo.Value)
                    {
                        // Counts the target portals that this one host portal is already connected
                        // to.
                        int iNumGreyOut = 0;
                        for (int i = 0; i < hbaPortalInfo.ConnectedPortals.Count; i++)
                        {
                            for (int j = 0; j < TargetPortalInfoList.Count; j++)
                            {
                                // When both sides have string addresses, they are compared with
                                // IPAddresses.IsIPSame. Otherwise the IPAddress fields are
                                // compared directly. The port must match in both cases.
                                if (TargetPortalInfoList[j].Portal.strIPAddress != null && hbaPortalInfo.ConnectedPortals[i].strIPAddress != null)
                                {
                                    if (IPAddresses.IsIPSame(TargetPortalInfoList[j].Portal.strIPAddress, hbaPortalInfo.ConnectedPortals[i].strIPAddress) && TargetPortalInfoList[j].Portal.IPPort == hbaPortalInfo.ConnectedPortals[i].IPPort && !TargetPortalInfoList[j].bIsGreyOut)
                                    {
                                        // Only target entries not yet greyed out can match, and
                                        // the loop breaks after the first match. Each connected
                                        // portal therefore counts at most once, and a target entry
                                        // is never counted twice for the same host portal.
                                        TargetPortalInfoList[j].bIsGreyOut = true;
                                        iNumGreyOut++;
                                        iGreyOut++;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (TargetPortalInfoList[j].Portal.IPAddress == hbaPortalInfo.ConnectedPortals[i].IPAddress && TargetPortalInfoList[j].Portal.IPPort == hbaPortalInfo.ConnectedPortals[i].IPPort && !TargetPortalInfoList[j].bIsGreyOut)
                                    {
                                        TargetPortalInfoList[j].bIsGreyOut = true;
                                        iNumGreyOut++;
                                        iGreyOut++;
                                        break;
                                    }
                                }
                            }
                        }
                        // Example: with two target portals, a host portal connected to both gets
                        // iNumGreyOut = 2 ≥ 2 and is greyed out. With zero target portals, every
                        // host portal is greyed out, because 0 ≥ 0.
                        if (iNumGreyOut >= TargetPortalInfoList.Count)
                        {
                            hbaPortalInfo.bIsGreyOut = true;
                        }
                        else
                        {
                            // The first host portal that is not greyed out is preselected if its
                            // family equals the storage system's family or that family is MIXED. A
                            // host portal without a string address is preselected whatever the
                            // family.
                            if (!bFirstLeft)
                            {
                                if (hbaPortalInfo.Portal.strIPAddress != null)
                                {
                                    if (eFilerAFType == M_EAFType.E_FAMILY_MIXED || eFilerAFType == hbaPortalInfo.Portal.eAFType)
                                    {
                                        hbaPortalInfo.bIsSelected = true;
                                        bFirstLeft = true;
                                    }
                                }
                                else
                                {
                                    hbaPortalInfo.bIsSelected = true;
                                    bFirstLeft = true;
                                }
                            }
                        }

                        // Target grey-out marks are cleared after each host portal, so the next
                        // one is counted against the full list. No target entry is left greyed out
                        // when this method ends.
                        for (int j = 0; j < TargetPortalInfoList.Count; j++) TargetPortalInfoList[j].bIsGreyOut = false;
                    }
                }
                // With MPIO, the host counts as connected only when no host portal could be
                // preselected. Without MPIO, it counts as connected as soon as any host portal
                // already reaches any target portal.
                if ((bIsMPIO && bFirstLeft == false) || (!bIsMPIO && iGreyOut > 0))
                {
                    bIsConnected = true;
                    return;
                }
            }
            catch (Exception e)
            {
                // On failure the object no longer names this storage system or keeps its derived
                // family. Entries already added to TargetPortalInfoList stay in place.
                FilerName = "";
                eFilerAFType = M_EAFType.E_AFTYPE_UNKNOWN;
                SDExceptionHandler excptn = new SDExceptionHandler(e);
                throw new Exception(excptn.sdResult._message);
            }
        }
        #endregion

        #region Helpers
        // to populate the host portals and the target portals connected to them
        public void populateHostPortals()
        {
            // Get the CLIENT's portal information
            for (int i = 0; i < (int)vdsysinfobuffer.ulNumNodes; i++)
            {
                // Called by the constructor after connectedTargets is set. It fills
                // HostPortalInfo, keyed by adapter id, with one HBA_PORTAL_INFO for each portal of
                // the matching node's adapters. Keys from an earlier run that are not overwritten
                // stay in the dictionary.
                if (String.Compare(szComputerName, vdsysinfobuffer.Buffer[i].szNodeName, true) == 0)
                {
                    for (int j = 0; j < vdsysinfobuffer.Buffer[i].DriverPropBuffer.Count; j++)
                    {
                        // Only iSCSI driver entries whose vendor is the Microsoft initiator are
                        // read.
                        if (vdsysinfobuffer.Buffer[i].DriverPropBuffer[j].driverType == M_EDriverType.M_EDRIVERTYPE_ISCSI && 
                            vdsysinfobuffer.Buffer[i].DriverPropBuffer[j].iscsi.vendorType == M_EISCSIVendor.M_EISCSI_MICROSOFT)
                        {
                            List<SDMsftIscsiAdapter> adapters = vdsysinfobuffer.Buffer[i].DriverPropBuffer[j].iscsi.msft.adapters;
                            for (int k = 0; k < adapters.Count; k++)
                            {
                                // An adapter is used only if it reports both its controller
                                // portals and its id. That is why the id check further down always
                                // passes here.
                                if ((adapters[k].info_specified_flags & (uint)IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_CONTROLLER_PORTALS) > 0 &&
                                    (adapters[k].info_specified_flags & (uint)IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_ID) > 0)
                                {
                                    List<HBA_PORTAL_INFO> portalInfo = new List<HBA_PORTAL_INFO>();
                                    // Assigning through the indexer replaces any earlier list for
                                    // the same adapter id rather than adding to it.
                                    HostPortalInfo[adapters[k].id] = portalInfo;

                                    for (int m = 0; m < adapters[k].portals.Count; m++)
                                    {
                                        // Portals that do not report an element type get no entry.
                                        if ((adapters[k].portals[m].infoSpecifiedFlags & (long)M_EIscsiPortalInfoSpecifiedFlags.M_ELEMENT_TYPE) > 0)
                                        {
                                            HBA_PORTAL_INFO hbaPortalInfo = new HBA_PORTAL_INFO();
                                            portalInfo.Add(hbaPortalInfo);

                                            hbaPortalInfo.ConnectedPortals = new List<IscsiPortal>();
                                            hbaPortalInfo.Portal = adapters[k].portals[m];
                                            
                                            hbaPortalInfo.bIsGreyOut = false;
                                            hbaPortalInfo.bIsSelected = false;
                                            hbaPortalInfo.iItemNumber = -1;

                                            /// Client Adapter ID
                                            if ((adapters[k].info_specified_flags & (uint)IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_ID) > 0)
                                            {
                                                hbaPortalInfo.HBA_ID = adapters[k].id;
                                            }
                                            /// Client Adapter Description
                                            if ((adapters[k].info_specified_flags & (uint)IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_DESCRIPTION) > 0)
                                            {
                                                hbaPortalInfo.strDescription = adapters[k].description;
                                            }
                                            /// Client Adapter Driver
                                            if ((adapters[k].info_specified_flags & (uint)IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_NAME) > 0)
                                            {
                                                hbaPortalInfo.name = adapters[k].name;
                                            }

                                            /// Get connected iSCSI targets
                                            for (int s = 0; s < connectedTargets.Count; s++)
                                            {
                                                // A target portal is recorded for this host portal
                                                // only if several conditions hold. The session must
                                                // report its connections, its initiator portal and
                                                // an adapter id equal to this adapter's id. The
                                                // connection's initiator portal id must also equal
                                                // this host portal's id.
                                                if ((connectedTargets[s].info_specified_flags & (long)M_EISCSITargetInfoSpecifiedFlags.M_ACTIVE_SESSIONS) > 0)
                                                {
                                                    for (int t = 0; t < connectedTargets[s].sessions.Count; t++)
                                                    {
                                                        if ((connectedTargets[s].sessions[t].info_specified_flags & (long)M_EIscsiSessionInfoSpecifiedFlags.M_ISCSI_SESSION_CONNECTIONS) > 0 &&
                                                            (connectedTargets[s].sessions[t].adapter.info_specified_flags & (uint)IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_ID) > 0 &&
                                                            hbaPortalInfo.HBA_ID == connectedTargets[s].sessions[t].adapter.id &&
                                                            (connectedTargets[s].sessions[t].info_specified_flags & (long)M_EIscsiSessionInfoSpecifiedFlags.M_ISCSI_SESSION_INITIATOR_PORTAL) > 0)
                                                        {
                                                            for (int u = 0; u < connectedTargets[s].sessions[t].connections.Count; u++)
                                                            {
                                                                if ((connectedTargets[s].sessions[t].connections[u].info_specified_flags & (long)M_EIscsiSessionConnectionInfoSpecifiedFlags.M_ISCSI_SESSION_CONNECTION_INITIATOR_PORTAL) > 0 &&
                                                                    (connectedTargets[s].sessions[t].connections[u].initiator_portal.infoSpecifiedFlags & (long)M_EIscsiPortalInfoSpecifiedFlags.M_ELEMENT_TYPE) > 0 &&
                                                                    connectedTargets[s].sessions[t].connections[u].initiator_portal.id == hbaPortalInfo.Portal.id)
                                                                {
                                                                    // Each matching connection adds its target portal,
                                                                    // so the same target portal can appear more than
                                                                    // once if several connections use it.
                                                                    hbaPortalInfo.ConnectedPortals.Add(connectedTargets[s].sessions[t].connections[u].target_portal);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
