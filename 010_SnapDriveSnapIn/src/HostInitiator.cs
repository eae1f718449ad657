/*
 * Builds and caches per-host initiator maps. A list keeps one HostInitiator per machine name. Each
 * HostInitiator holds a VDSysInfoBuffer describing every node's drivers, either fetched through
 * the LUN provisioning channel or passed in. Its three map-building methods each clear
 * InitiatorInfoDictionary and refill it, keyed by FCP port WWN or iSCSI node name, from a
 * caller-given port list, from the host's own node in the buffer, or from every node. The last of
 * these then asks the path management service, node by node, for paths to a given serial number
 * and marks initiators that already have one; the buffer-reading methods need vdsysinfobuffer set
 * by a constructor first.
 */
namespace SnapDriveSnapIn
{
    using System;
    using System.Collections.Generic;
    using SDManagedInterfaces;
    using SDManagedResources;
    using System.Windows.Forms;

    /// <summary>
    /// Caches HostInitiator objects by machine name, so repeated requests for one server reuse the
    /// same instance and its initiator map.
    /// </summary>
    public class HostInitiatorList
    {
        /// <summary>
        /// Uses the default ordinal, case-sensitive comparer, so "HOST1" and "host1" get separate
        /// entries.
        /// </summary>
        public Dictionary<string, HostInitiator> clientList = new Dictionary<string, HostInitiator>();

        /// <summary>
        /// Returns the cached instance for machinename if there is one; otherwise builds one from
        /// the supplied buffer and stores it. On a cache hit, szPortNo and vdsysinfobuffer are
        /// ignored and the earlier buffer stays in use. A null machinename makes ContainsKey throw
        /// ArgumentNullException, which propagates to the caller.
        /// </summary>
        public HostInitiator GetUniqueInitiatorInstance(string machinename, string szPortNo, SDManagedInterfaces.VDSysInfoBuffer vdsysinfobuffer)
        {
            HostInitiator hostinitiator = null;
            try
            {
                if (clientList.ContainsKey(machinename))
                {
                    hostinitiator = clientList[machinename];
                }
                else
                {
                    hostinitiator = new HostInitiator(machinename, szPortNo, vdsysinfobuffer);
                    // Only names not yet present reach this branch, so Add cannot meet a duplicate
                    // key here.
                    clientList.Add(machinename, hostinitiator);
                }
            }
            catch (Exception ex2)
            {
                 string ErrMesg = String.Format("Unable to get the InitiatorInfo instance for the server {0}.\n{1}", machinename, ex2.Message);
                 throw ex2;
            }
            return hostinitiator;
        }
    }

    /// <summary>
    /// One host's view of its initiators: the system-info buffer, the server object and
    /// InitiatorInfoDictionary, which the Populate and Apply methods rebuild from scratch on every
    /// call.
    /// </summary>
    public class HostInitiator
    {
        /// <summary>
        /// Keyed by FCP initiatorPortName or iSCSI nodeName; a later initiator with the same key
        /// replaces the earlier one, so a key seen on several nodes keeps only the last.
        /// </summary>
        public Dictionary<string, InitiatorInfo> InitiatorInfoDictionary = new Dictionary<string, InitiatorInfo>();
        /// <summary>
        /// Per-node driver data; ulNumNodes bounds the Buffer index in both Apply methods.
        /// </summary>
        public SDManagedInterfaces.VDSysInfoBuffer vdsysinfobuffer;
        public string sdServerName;
        public string FilerName = "";
        public string szPortNo;
        /// <summary>
        /// Each constructor sets these three flags to false; nothing else in this file reads or
        /// changes them.
        /// </summary>
        public bool bIsConnected;
        public bool bIsMPIO;
        public bool bFinished;
        /// <summary>
        /// to store reference to SnapDriveServer object
        /// </summary>
        public SnapDriveServer svr;

        /// <summary>
        /// Chains to the three-argument constructor with bLocalNode false, so it also fetches the
        /// system info over the channel.
        /// </summary>
        public HostInitiator(string sdServerName, string szPortNo)
            :this(sdServerName,szPortNo,false)
        {
        }

        /// <param name="sdServerName"> Name of the host </param>
        /// <param name="szPortNo"> Port number, here it is of SnapDrive service </param>
        public HostInitiator(string sdServerName,string szPortNo,bool bLocalNode)
        {
            this.sdServerName = sdServerName;
            this.szPortNo = szPortNo;

            // Looks up a server registered under this host name, so later channel calls go through
            // that object rather than a freshly built one.
            SnapDriveServerManager pServerManager = SnapDriveServerManager.GetUniqueInstance();
            if (pServerManager != null)
            {
                this.svr = pServerManager.GetSDServerInstance(this.sdServerName);
            }

            // Both branches fetch the same VDSysInfoBuffer with bLocalNode passed through; they
            // differ only in which SnapDriveServer the channel is created from. Any exception from
            // the channel propagates out of the constructor, so no instance is produced.
            if (this.svr == null)
            {
                ILUNProvisioningService LUNProvisioningUniqueInstance = LUNProvisioningClientFactory.CreateInstance(new SnapDriveServer(this.sdServerName, szPortNo)).channel;
                LUNProvisioningUniqueInstance.GetVirtualDiskSystemInfo(bLocalNode, out vdsysinfobuffer);
            }
            else
            {
                ILUNProvisioningService LUNProvisioningUniqueInstance = LUNProvisioningClientFactory.CreateInstance(svr).channel;
                LUNProvisioningUniqueInstance.GetVirtualDiskSystemInfo(bLocalNode, out vdsysinfobuffer);
            }

            bIsMPIO = false;
            bIsConnected = false;
            bFinished = false;
        }

        /// <summary>
        /// Takes an already fetched buffer and makes no channel call; only the server lookup runs.
        /// HostInitiatorList builds its new entries through this constructor.
        /// </summary>
        public HostInitiator(string sdServerName, string szPortNo, SDManagedInterfaces.VDSysInfoBuffer vdsysinfobuffer)
        {
            this.sdServerName = sdServerName;
            this.szPortNo = szPortNo;
            this.vdsysinfobuffer = vdsysinfobuffer;

            SnapDriveServerManager pServerManager = SnapDriveServerManager.GetUniqueInstance();
            if (pServerManager != null)
            {
                this.svr = pServerManager.GetSDServerInstance(this.sdServerName);
            }
            bIsMPIO = false;
            bIsConnected = false;
            bFinished = false;
        }

        
        /// <summary>
        /// Rebuilds the map from a caller-given initiator list. Every entry is marked eNotChecked
        /// and tagged with szComputerName; FCP entries are keyed by initiatorPortName and iSCSI
        /// entries by nodeName, and any other initiatorType is skipped. Unlike the Apply methods,
        /// this sets eCheckStatus and never touches bIsSelected.
        /// </summary>
        public void PopulateSelectedInitiatorsMap(List<VDInitiator> ports, string szComputerName)
        {
            InitiatorInfoDictionary.Clear();
            for (int i = 0; i < ports.Count; i++)
            {
                switch ((int)ports[i].initiatorType)
                {
                    case (int)M_EInitiatorType.eFcpInitiator:
                        {
                            VDInitiator initiator1 = new VDInitiator();
                            initiator1.fcpInitiator = ports[i].fcpInitiator;
                            initiator1.initiatorType = M_EInitiatorType.eFcpInitiator;

                            InitiatorInfo initiatorInformation = new InitiatorInfo();
                            initiatorInformation.initiator = initiator1;
                            initiatorInformation.eCheckStatus = ECheckStatus.eNotChecked;
                            initiatorInformation.sNodeName = szComputerName;
                            initiatorInformation.bIsEsxIscsi = false;
                            // The indexer is used rather than Add, so a repeated port name
                            // replaces the earlier entry instead of throwing.
                            InitiatorInfoDictionary[initiator1.fcpInitiator.initiatorPortName] = initiatorInformation;
                        }
                        break;
                    case (int)M_EInitiatorType.eISCSIInitiator:
                        {
                            VDInitiator initiator1 = new VDInitiator();
                            InitiatorInfo initiatorInformation = new InitiatorInfo();
                            initiator1.initiatorType = M_EInitiatorType.eISCSIInitiator;
                            initiator1.iscsiInitiator = ports[i].iscsiInitiator;
                            initiatorInformation.eCheckStatus = ECheckStatus.eNotChecked;//in begining the status is not checked
                            initiatorInformation.sNodeName = szComputerName;
                            initiatorInformation.initiator = initiator1;
                            initiatorInformation.bIsEsxIscsi = false;
                            InitiatorInfoDictionary[initiator1.iscsiInitiator.nodeName] = initiatorInformation;
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Rebuilds the map from the buffer entries whose szNodeName equals sdServerName, ignoring
        /// case; if none match, the map stays empty. FCP drivers add one entry per port of every
        /// adapter, keyed by portWWN. iSCSI drivers of vendor ePriMSFT add their single msft
        /// initiator; any other vendor adds one entry per vmware adapter with bIsEsxIscsi set.
        /// Every entry starts unselected and is tagged with sdServerName.
        /// </summary>
        public void ApplyCurrentNodeInfo()
        {
            InitiatorInfoDictionary.Clear();
            // If several buffer entries match the host name, their initiators are merged into one
            // map.
            for (int j = 0; j < (int)vdsysinfobuffer.ulNumNodes; j++)
            {
                if (String.Compare(this.sdServerName, vdsysinfobuffer.Buffer[j].szNodeName, true) == 0)
                {
                    List<VDDriverProp> DriverPropBuffer = vdsysinfobuffer.Buffer[j].DriverPropBuffer;
                    for (int i = 0; i < DriverPropBuffer.Count; i++)
                    {
                        switch ((int)DriverPropBuffer[i].driverType)
                        {
                            case (int)M_EDriverType.eFCPDriver:
                                {
                                    List<VDFcpAdapterProp> FCPAdapterPropBuffer = DriverPropBuffer[i].FCPAdapterPropBuffer;
                                    for (int k = 0; k < FCPAdapterPropBuffer.Count; k++)
                                    {
                                        List<VDFcpPortProp> FcpPortPropBuffer = FCPAdapterPropBuffer[k].PortPropBuffer;
                                        for (int l = 0; l < FcpPortPropBuffer.Count; l++)
                                        {
                                            VDInitiator initiator1 = new VDInitiator();
                                            initiator1.fcpInitiator = new VDFcpInitiator();
                                            initiator1.fcpInitiator.initiatorPortName = FcpPortPropBuffer[l].portWWN;
                                            initiator1.initiatorType = M_EInitiatorType.eFcpInitiator;

                                            InitiatorInfo pInitiatorInformation = new InitiatorInfo();
                                            pInitiatorInformation.initiator = initiator1;
                                            pInitiatorInformation.bIsSelected = false;
                                            pInitiatorInformation.sNodeName = this.sdServerName;
                                            pInitiatorInformation.bIsEsxIscsi = false;
                                            InitiatorInfoDictionary[initiator1.fcpInitiator.initiatorPortName] = pInitiatorInformation;
                                        }
                                    }
                                }
                                break;
                            case (int)M_EDriverType.eiSCSIDriver:
                                {
                                    if (DriverPropBuffer[i].iscsi.vendorType == M_EISCSIVendor.ePriMSFT)
                                    {
                                        VDInitiator pInitiator = new VDInitiator();
                                        InitiatorInfo pInitiatorInformation = new InitiatorInfo();
                                        pInitiator.initiatorType = M_EInitiatorType.eISCSIInitiator;
                                        pInitiator.iscsiInitiator = DriverPropBuffer[i].iscsi.msft.initiator;
                                        pInitiatorInformation.bIsSelected = false;
                                        pInitiatorInformation.sNodeName = this.sdServerName;
                                        pInitiatorInformation.initiator = pInitiator;
                                        pInitiatorInformation.bIsEsxIscsi = false;
                                        // The msft initiator object is stored as is, not rebuilt
                                        // field by field as in the vmware branch below.
                                        InitiatorInfoDictionary[pInitiator.iscsiInitiator.nodeName] = pInitiatorInformation;
                                    }
                                    else
                                    {
                                        List<SDVMwareIscsiAdapter> AdapterList = DriverPropBuffer[i].iscsi.vmware.adapters;
                                        for (int k = 0; k < AdapterList.Count; k++)
                                        {
                                            VDInitiator pInitiator = new VDInitiator();
                                            InitiatorInfo pInitiatorInformation = new InitiatorInfo();
                                            pInitiator.initiatorType = M_EInitiatorType.eISCSIInitiator;
                                            // A new VDIscsiInitiator gets only nodeName and
                                            // iscsiInitiatorType from the adapter's initiator; its
                                            // other fields keep their defaults.
                                            pInitiator.iscsiInitiator = new VDIscsiInitiator();
                                            pInitiator.iscsiInitiator.nodeName = DriverPropBuffer[i].iscsi.vmware.adapters[k].initiator.nodeName;
                                            pInitiator.iscsiInitiator.iscsiInitiatorType = DriverPropBuffer[i].iscsi.vmware.adapters[k].initiator.iscsiInitiatorType;
                                            pInitiatorInformation.initiator = pInitiator;
                                            pInitiatorInformation.bIsSelected = false;
                                            pInitiatorInformation.sNodeName = this.sdServerName;
                                            pInitiatorInformation.bIsEsxIscsi = true;
                                            InitiatorInfoDictionary[pInitiator.iscsiInitiator.nodeName] = pInitiatorInformation;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the map the same way as ApplyCurrentNodeInfo but over every node, tagging each
        /// entry with its own node's name. It then enumerates existing paths to the LUN with
        /// szSerialNumber and sets bWasSelected and bIsSelected on initiators that already have a
        /// path. When bShared is false only the host's own node is queried; when it is true, every
        /// node is.
        /// </summary>
        public void ApplyAllNodeInfoAndEnumerateExistingPaths(string szSerialNumber, bool bShared)
        {
            // The cursor captured here is restored in finally, whether enumeration finishes or
            // throws.
            Cursor pPrevCursor = Cursor.Current;
            try
            {
                InitiatorInfoDictionary.Clear();
                for (int j = 0; j < (int)this.vdsysinfobuffer.ulNumNodes; j++)
                {
                    List<VDDriverProp> DriverPropBuffer = vdsysinfobuffer.Buffer[j].DriverPropBuffer;
                    for (int i = 0; i < DriverPropBuffer.Count; i++)
                    {
                        switch ((int)DriverPropBuffer[i].driverType)
                        {
                            case (int)M_EDriverType.eFCPDriver:
                                {
                                    List<VDFcpAdapterProp> FCPAdapterPropBuffer = DriverPropBuffer[i].FCPAdapterPropBuffer;
                                    for (int k = 0; k < FCPAdapterPropBuffer.Count; k++)
                                    {
                                        List<VDFcpPortProp> FcpPortPropBuffer = FCPAdapterPropBuffer[k].PortPropBuffer;
                                        for (int l = 0; l < FcpPortPropBuffer.Count; l++)
                                        {
                                            VDInitiator initiator1 = new VDInitiator();
                                            initiator1.fcpInitiator = new VDFcpInitiator();
                                            initiator1.fcpInitiator.initiatorPortName = FcpPortPropBuffer[l].portWWN;
                                            initiator1.initiatorType = M_EInitiatorType.eFcpInitiator;

                                            InitiatorInfo initiatorInformation = new InitiatorInfo();
                                            initiatorInformation.initiator = initiator1;
                                            initiatorInformation.bIsSelected = false;
                                            // Tagging each entry with its own node's name is what
                                            // lets the path pass below match entries to the node
                                            // being queried.
                                            initiatorInformation.sNodeName = this.vdsysinfobuffer.Buffer[j].szNodeName;
                                            initiatorInformation.bIsEsxIscsi = false;
                                            InitiatorInfoDictionary[initiator1.fcpInitiator.initiatorPortName] = initiatorInformation;
                                        }
                                    }
                                }
                                break;
                            case (int)M_EDriverType.eiSCSIDriver:
                                {
                                    if (DriverPropBuffer[i].iscsi.vendorType == M_EISCSIVendor.ePriMSFT)
                                    {
                                        VDInitiator initiator1 = new VDInitiator();
                                        InitiatorInfo initiatorInformation = new InitiatorInfo();
                                        initiator1.initiatorType = M_EInitiatorType.eISCSIInitiator;
                                        initiator1.iscsiInitiator = DriverPropBuffer[i].iscsi.msft.initiator;
                                        initiatorInformation.bIsSelected = false;
                                        initiatorInformation.sNodeName = this.vdsysinfobuffer.Buffer[j].szNodeName;
                                        initiatorInformation.initiator = initiator1;
                                        initiatorInformation.bIsEsxIscsi = false;
                                        InitiatorInfoDictionary[initiator1.iscsiInitiator.nodeName] = initiatorInformation;
                                    }
                                    else
                                    {
                                        List<SDVMwareIscsiAdapter> AdapterList = DriverPropBuffer[i].iscsi.vmware.adapters;
                                        for (int iAdapterCount = 0; iAdapterCount < AdapterList.Count; iAdapterCount++)
                                        {
                                            VDInitiator initiator1 = new VDInitiator();
                                            InitiatorInfo initiatorInformation = new InitiatorInfo();
                                            initiator1.initiatorType = M_EInitiatorType.eISCSIInitiator;
                                            initiator1.iscsiInitiator = new VDIscsiInitiator();
                                            initiator1.iscsiInitiator.nodeName = DriverPropBuffer[i].iscsi.vmware.adapters[iAdapterCount].initiator.nodeName;
                                            initiator1.iscsiInitiator.iscsiInitiatorType = DriverPropBuffer[i].iscsi.vmware.adapters[iAdapterCount].initiator.iscsiInitiatorType;
                                            initiatorInformation.initiator = initiator1;
                                            initiatorInformation.bIsSelected = false;
                                            initiatorInformation.sNodeName = this.vdsysinfobuffer.Buffer[j].szNodeName;
                                            initiatorInformation.bIsEsxIscsi = true;
                                            InitiatorInfoDictionary[initiator1.iscsiInitiator.nodeName] = initiatorInformation;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }

                // Runs only after the map is complete, because marks are set on entries already in
                // the dictionary. Example: with three nodes and bShared false, only the node whose
                // name equals sdServerName is queried; with bShared true, all three are.
                for (ulong i = 0; i < this.vdsysinfobuffer.ulNumNodes; i++)
                {
                    if (bShared || (String.Compare(this.vdsysinfobuffer.Buffer[(int)i].szNodeName, this.sdServerName, true) == 0))
                    {
                        List<VDPathInfo> ppPathInfo = null;

                        SDResult res;
                        // As in the constructor, svr is used if one is registered, otherwise a
                        // temporary SnapDriveServer built from sdServerName and szPortNo. The node
                        // to enumerate is passed as an argument, so every query goes through the
                        // same host.
                        if (this.svr == null)
                        {
                            IPathManagementService PathManagementServiceUniqueInstance = PathManagementClientFactory.CreateInstance(new SnapDriveServer(sdServerName, this.szPortNo)).channel;
                            res = PathManagementServiceUniqueInstance.EnumeratePaths(this.vdsysinfobuffer.Buffer[(int)i].szNodeName, szSerialNumber, out ppPathInfo);
                        }
                        else
                        {
                            IPathManagementService PathManagementServiceUniqueInstance = PathManagementClientFactory.CreateInstance(svr).channel;
                            res = PathManagementServiceUniqueInstance.EnumeratePaths(this.vdsysinfobuffer.Buffer[(int)i].szNodeName, szSerialNumber, out ppPathInfo);
                        }

                        // A failed result stops the whole method with an error built from
                        // IDS_PORTS_VLD and the service message; marks already set for earlier
                        // nodes stay in place.
                        if (res.Failed())
                        {
                            throw new Exception(MessageConstructor.ConstructErrorString(MessageConstants.IDS_PORTS_VLD, res._message));
                        }

                        int k;

                        // Only entries tagged with the queried node are compared, so an initiator
                        // is marked only by paths reported for its own node. FCP port names must
                        // match exactly, with case; iSCSI names match ignoring case. Entries with
                        // no matching path are left as they were.
                        foreach (KeyValuePair<string, InitiatorInfo> p in this.InitiatorInfoDictionary)
                        {
                            if (String.Compare(p.Value.sNodeName, this.vdsysinfobuffer.Buffer[(int)i].szNodeName, true) == 0)
                            {
                                for (k = 0; k < ppPathInfo.Count; k++)
                                {
                                    if (p.Value.initiator.initiatorType == ppPathInfo[k].initiatorType)
                                    {
                                        if (p.Value.initiator.initiatorType == M_EInitiatorType.eFcpInitiator &&
                                            p.Value.initiator.fcpInitiator.initiatorPortName == ppPathInfo[k].FCPPathInfo.initiatorPortName)
                                        {
                                            p.Value.bWasSelected = true;
                                            p.Value.bIsSelected = true;
                                        }

                                        if (p.Value.initiator.initiatorType == M_EInitiatorType.eISCSIInitiator &&
                                            string.Compare(p.Value.initiator.iscsiInitiator.nodeName, ppPathInfo[k].iSCSIPathInfo.initiatorName, true) == 0)
                                        {
                                            p.Value.bWasSelected = true;
                                            p.Value.bIsSelected = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                Cursor.Current = pPrevCursor;
            }
        }
    };
}
