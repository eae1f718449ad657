/*
 * Lets the user change which host initiators have paths to a virtual disk, then removes and adds
 * those paths on a worker thread. Start builds a HostInitiator for the server and shows the
 * cluster or plain ports dialog with it. On OK it marks the operation started and launches Run; a
 * cancelled dialog or a dialog error returns false and starts nothing. Run reads the selection
 * flags left on the HostInitiator entries, builds one request per changed initiator, and sends
 * every removal before any addition through the path management service. Progress goes to the
 * shared progress holder and the callback events, and the final status is fired whether Run
 * succeeds or fails.
 */
using System.Threading;
using System.Windows.Forms;

using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class AddRemoveInitiatorDelegate : ThreadDelegator
    {
        /// <summary>
        /// Carries the target disk in vdInfo and receives each request, its kind and the service
        /// result as Run proceeds; it is also the object passed to every status and progress call.
        /// </summary>
        private PathManagementOperation operation;
        /// <summary>
        /// Created in Start and shared with the dialog; Run reads the bWasSelected, bIsSelected and
        /// bRemovedAndAdded flags on its InitiatorInfoDictionary entries, so Run depends on Start
        /// having run first.
        /// </summary>
        private HostInitiator hostInitiator;
        /// <summary>
        /// Holds the add and remove counts and request lists for this instance; the counts are only
        /// incremented in Run and never reset here.
        /// </summary>
        private VDPathManagement vdPathManagement = new VDPathManagement();

        public AddRemoveInitiatorDelegate(SnapDriveServer svr, PathManagementOperation operation) : base(svr)
        {
            this.operation = operation; ;
        }

        /// <summary>
        /// Runs on the calling thread and returns before any path is changed. status is never set
        /// to false, so an exception caught by the outer handler still returns true after the error
        /// is shown; only a cancelled dialog or a dialog error returns false.
        /// </summary>
        public override bool Start()
        {
            base.Start();
            bool status = true;

            try
            {
                hostInitiator = new HostInitiator(svr.HostName, svr.PortNo);

                // A clustered host with a shared disk gets the cluster ports page, and any other
                // combination gets the single-host page; both receive the same HostInitiator,
                // server and disk info.
                if (hostInitiator.vdsysinfobuffer.bClusterSystem == true && operation.vdInfo.bShared == true)
                {
                    PortsManagemenClusterPage portsManagemenClusterPage = null;
                    try
                    {
                        portsManagemenClusterPage = new PortsManagemenClusterPage(hostInitiator, svr, operation.vdInfo);
                        DialogResult dr = portsManagemenClusterPage.ShowDialog();
                        // Any result other than OK, including closing the window, leaves the
                        // operation unstarted; the finally still disposes the page.
                        if (dr != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                    catch (System.Exception err)
                    {
                        snapDriveInstanceNode.ShowMessageBox(err.Message, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_PORTSMAN_INITIAT_183"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    finally
                    {
                        if (portsManagemenClusterPage != null)
                        {
                            portsManagemenClusterPage.Dispose();
                        }
                    }//PortsManagemenClusterPage object dispose
                }//if(hostInitiator.vdsysinfobuffer.bClusterSystem == true && operation.vdInfo.bShared == true)
                else
                {
                    PortsManagementPage portsManagementPage = null;
                    try
                    {
                        portsManagementPage = new PortsManagementPage(hostInitiator, svr, operation.vdInfo);
                        DialogResult dr = portsManagementPage.ShowDialog();
                        if (dr != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                    catch (System.Exception err)
                    {
                        snapDriveInstanceNode.ShowMessageBox(err.Message, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_PORTSMAN_INITIAT_183"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    finally
                    {
                        if (portsManagementPage != null)
                        {
                            portsManagementPage.Dispose();
                        }
                    }//PortsManagementPage object dispose
                }//else of if(hostInitiator.vdsysinfobuffer.bClusterSystem == true && operation.vdInfo.bShared == true)

                // Reached only after OK: the status is set and announced before the worker starts,
                // so listeners see Started before Run switches it to progress.
                operation.OperationStatus = SDOperationStatus.OperationStarted;
                Fire_SetOperationStatus(operation);
                // The worker copies the caller's CurrentCulture so resource text and formatting on
                // it match the calling thread.
                Thread workerThread = new Thread(Run);
                workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                workerThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                workerThread.Start();
            }
            catch (System.Exception e)
            {
                string strError = MessageConstructor.ConstructErrorString(SDManagedResources.MessageConstants.IDS_GENERIC_ERROR, e.Message);
                snapDriveInstanceNode.ShowMessageBox(strError, GlobalConstants.InitiatorsCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return status;

        }// public override bool Start()

        /// <summary>
        /// Runs on the worker thread in three stages: count the changes, build the request lists,
        /// then call the service once per request. An entry's own flags decide its role: removal
        /// when it was selected and no longer is, addition when it was not and now is, and both
        /// when bRemovedAndAdded is set.
        /// </summary>
        public override void Run()
        {
            try
            {
                operation.OperationStatus = SDOperationStatus.OperationProgress;

                // Example: A was selected and is now cleared, B is newly selected, C has
                // bRemovedAndAdded set, D is unchanged. The removal count is 2 (A, C), the
                // addition count is 2 (B, C), and D takes no part.
                foreach (System.Collections.Generic.KeyValuePair<string, InitiatorInfo> pair in hostInitiator.InitiatorInfoDictionary)
                {
                    if (pair.Value.bWasSelected == true && pair.Value.bIsSelected == false || pair.Value.bRemovedAndAdded == true)
                    {
                        vdPathManagement.dwRemovePathsCount++;
                    }

                    if (pair.Value.bWasSelected == false && pair.Value.bIsSelected == true || pair.Value.bRemovedAndAdded == true)
                    {
                        vdPathManagement.dwAddPathsCount++;
                    }
                  
                }
              

                if (vdPathManagement.dwAddPathsCount > 0)
                {
                    // The list is created only when needed. Each matching entry appends one
                    // element, so index equals the list count before the append and [index]
                    // addresses the element just added.
                    if (vdPathManagement.AddPathNodeParams == null)
                    {
                        vdPathManagement.AddPathNodeParams = new System.Collections.Generic.List<VDPathsNodeParam>();
                    }

                    int index = 0;
                    foreach (System.Collections.Generic.KeyValuePair<string, InitiatorInfo> pair in hostInitiator.InitiatorInfoDictionary)
                    {
                        if (index > vdPathManagement.dwAddPathsCount)
                        {
                            break;
                        }

                        if (pair.Value.bWasSelected == false && pair.Value.bIsSelected == true || pair.Value.bRemovedAndAdded == true)
                        {
                            vdPathManagement.AddPathNodeParams.Add(new VDPathsNodeParam());
                            vdPathManagement.AddPathNodeParams[index].PathsParam.initiators = new System.Collections.Generic.List<VDInitiator>(); 
                            vdPathManagement.AddPathNodeParams[index].PathsParam.initiators.Add(new VDInitiator());

                            // Every request carries the disk's filer name, serial number and LUN
                            // path, plus the entry's node name and a single initiator.
                            vdPathManagement.AddPathNodeParams[index].szNodeName = pair.Value.sNodeName; 
                            vdPathManagement.AddPathNodeParams[index].PathsParam.filerName = operation.vdInfo.szFilerName;
                            vdPathManagement.AddPathNodeParams[index].PathsParam.serialNumber = operation.vdInfo.szDiskSerialNum;
                            vdPathManagement.AddPathNodeParams[index].PathsParam.lunPath = operation.vdInfo.szFilerDiskPath;

                            // Only FCP and iSCSI initiators get their identity copied; for any
                            // other type the request's initiator keeps its new, unset fields.
                            if (pair.Value.initiator.initiatorType == M_EInitiatorType.E_Fcp_Initiator)
                            {
                                vdPathManagement.AddPathNodeParams[index].PathsParam.initiators[0].initiatorType = M_EInitiatorType.E_Fcp_Initiator;
                                vdPathManagement.AddPathNodeParams[index].PathsParam.initiators[0].fcpInitiator = new VDFcpInitiator();
                                vdPathManagement.AddPathNodeParams[index].PathsParam.initiators[0].fcpInitiator.initiatorPortName = pair.Value.initiator.fcpInitiator.initiatorPortName;
                            }
                            else if (pair.Value.initiator.initiatorType == M_EInitiatorType.E_Iscsi_Initiator)
                            {
                                vdPathManagement.AddPathNodeParams[index].PathsParam.initiators[0].initiatorType = M_EInitiatorType.E_Iscsi_Initiator;
                                vdPathManagement.AddPathNodeParams[index].PathsParam.initiators[0].iscsiInitiator = new VDIscsiInitiator();
                                vdPathManagement.AddPathNodeParams[index].PathsParam.initiators[0].iscsiInitiator.nodeName = pair.Value.initiator.iscsiInitiator.nodeName;
                            }

                            // Clearing bIsSelected here does not change which entries the remove
                            // pass picks: a newly added entry has bWasSelected false either way,
                            // and a bRemovedAndAdded entry still matches through its own flag.
                            pair.Value.bIsSelected = false;
                            index++;
                        }//if(pair.Value.bWasSelected == false
                    }//foreach
                }//if(vdPathManagement.dwAddPathsCount > 0)

                // The same dictionary is walked again in the same order, so the removal requests
                // match the entries counted in the first loop.
                if (vdPathManagement.dwRemovePathsCount > 0)
                {
                    if (vdPathManagement.RemovePathNodeParams == null)
                    {
                        vdPathManagement.RemovePathNodeParams = new System.Collections.Generic.List<VDPathsNodeParam>();
                    }

                    int index = 0;
                    foreach (System.Collections.Generic.KeyValuePair<string, InitiatorInfo> pair in hostInitiator.InitiatorInfoDictionary)
                    {
                        if (index > vdPathManagement.dwRemovePathsCount)
                        {
                            break;
                        }

                        if (pair.Value.bWasSelected == true && pair.Value.bIsSelected == false || pair.Value.bRemovedAndAdded == true)
                        {
                            vdPathManagement.RemovePathNodeParams.Add(new VDPathsNodeParam());
                            vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators = new System.Collections.Generic.List<VDInitiator>();
                            vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators.Add(new VDInitiator());

                            vdPathManagement.RemovePathNodeParams[index].szNodeName = pair.Value.sNodeName;
                            vdPathManagement.RemovePathNodeParams[index].PathsParam.filerName = operation.vdInfo.szFilerName;
                            vdPathManagement.RemovePathNodeParams[index].PathsParam.serialNumber = operation.vdInfo.szDiskSerialNum;
                            vdPathManagement.RemovePathNodeParams[index].PathsParam.lunPath = operation.vdInfo.szFilerDiskPath;

                            if (pair.Value.initiator.initiatorType == M_EInitiatorType.E_Fcp_Initiator)
                            {
                                vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators[0].initiatorType = M_EInitiatorType.E_Fcp_Initiator;
                                vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators[0].fcpInitiator = new VDFcpInitiator();
                                vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators[0].fcpInitiator.initiatorPortName = pair.Value.initiator.fcpInitiator.initiatorPortName;
                            }
                            else if (pair.Value.initiator.initiatorType == M_EInitiatorType.E_Iscsi_Initiator)
                            {
                                vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators[0].initiatorType = M_EInitiatorType.E_Iscsi_Initiator;
                                vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators[0].iscsiInitiator = new VDIscsiInitiator();
                                vdPathManagement.RemovePathNodeParams[index].PathsParam.initiators[0].iscsiInitiator.nodeName = pair.Value.initiator.iscsiInitiator.nodeName;
                            }

                            // After queuing, a removed entry is left with bWasSelected cleared.
                            pair.Value.bWasSelected = false;
                            index++;
                        }//if(pair.Value.bWasSelected == false
                    }//foreach
                }//if(vdPathManagement.dwRemovePathsCount > 0)

                

                // All removals are sent before any additions, so an entry like C in the example
                // has its path removed first and then added again.
                if (vdPathManagement.RemovePathNodeParams != null && vdPathManagement.dwRemovePathsCount != 0)
                {
                    for (uint i = 0; i < vdPathManagement.dwRemovePathsCount; i++)
                    {
                        operation.PathNodeParam = vdPathManagement.RemovePathNodeParams[(int)i];
                        operation.ePathManagementOperation = EPATHMANAGEMENTOPERATION.PATH_MANAGEMENT_REMOVE;

                        // szPort holds the FCP port name or the iSCSI node name for the progress
                        // texts; it stays empty for any other initiator type.
                        string szPort = "";
                        if ((null != operation.PathNodeParam)
                            && (null != operation.PathNodeParam.PathsParam)
                            && (null != operation.PathNodeParam.PathsParam.initiators)
                            && (operation.PathNodeParam.PathsParam.initiators.Count > 0)
                            && (operation.PathNodeParam.PathsParam.initiators[0].initiatorType == M_EInitiatorType.E_Fcp_Initiator)
                            )
                        {
                            szPort = operation.PathNodeParam.PathsParam.initiators[0].fcpInitiator.initiatorPortName;
                        }
                        else if ((null != operation.PathNodeParam)
                            && (null != operation.PathNodeParam.PathsParam)
                            && (null != operation.PathNodeParam.PathsParam.initiators)
                            && (operation.PathNodeParam.PathsParam.initiators.Count > 0)
                            && (operation.PathNodeParam.PathsParam.initiators[0].initiatorType == M_EInitiatorType.E_Iscsi_Initiator)
                            )
                        {
                            szPort = operation.PathNodeParam.PathsParam.initiators[0].iscsiInitiator.nodeName;
                        }

                        SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, operation, svr.HostName, new SDOperationData(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_REMOVIN_405") + szPort, SDOperationStatus.OperationProgress));
                        Fire_CallbackMessage(operation, operation.PathNodeParam.szNodeName, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_REMOVIN_405") + szPort);

                        // A service channel is taken from the factory for each request, and the
                        // call uses the node name and path parameters built above.
                        IPathManagementService RemovePathsService = PathManagementClientFactory.CreateInstance(svr).channel as IPathManagementService;

                        operation.OperationResult = RemovePathsService.RemovePaths(vdPathManagement.RemovePathNodeParams[(int)i].szNodeName, vdPathManagement.RemovePathNodeParams[(int)i].PathsParam);
                        // Any exception from the call or from this check jumps to the catch: the
                        // remaining removals and all additions are skipped, and paths already
                        // changed are not restored.
                        SDResult.CheckSDResult(operation.OperationResult);

                        SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, operation, svr.HostName, new SDOperationData(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_REMOVIN_404") + szPort, SDOperationStatus.OperationProgress));
                        Fire_CallbackMessage(operation, operation.PathNodeParam.szNodeName, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_REMOVIN_404") + szPort);
                    } //for(int i = 0; i < vdPathManagement.dwRemovePathsCount; i++)
                } //if(vdPathManagement.RemovePathNodeParams != null
                

                // Additions follow the same pattern as removals and are reached only if every
                // removal finished without an exception.
                if (vdPathManagement.AddPathNodeParams != null && vdPathManagement.dwAddPathsCount != 0)
                {
                    for (uint i = 0; i < vdPathManagement.dwAddPathsCount; i++)
                    {
                        operation.PathNodeParam = vdPathManagement.AddPathNodeParams[(int)i];
                        operation.ePathManagementOperation = EPATHMANAGEMENTOPERATION.PATH_MANAGEMENT_ADD;

                        string szPort = "";
                        if ((null != operation.PathNodeParam)
                            && (null != operation.PathNodeParam.PathsParam)
                            && (null != operation.PathNodeParam.PathsParam.initiators)
                            && (operation.PathNodeParam.PathsParam.initiators.Count > 0)
                            && (operation.PathNodeParam.PathsParam.initiators[0].initiatorType == M_EInitiatorType.E_Fcp_Initiator)
                            )
                        {
                            szPort = operation.PathNodeParam.PathsParam.initiators[0].fcpInitiator.initiatorPortName;
                        }
                        else if ((null != operation.PathNodeParam)
                            && (null != operation.PathNodeParam.PathsParam)
                            && (null != operation.PathNodeParam.PathsParam.initiators)
                            && (operation.PathNodeParam.PathsParam.initiators.Count > 0)
                            && (operation.PathNodeParam.PathsParam.initiators[0].initiatorType == M_EInitiatorType.E_Iscsi_Initiator)
                            )
                        {
                            szPort = operation.PathNodeParam.PathsParam.initiators[0].iscsiInitiator.nodeName;
                        }
                        SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, operation, svr.HostName, new SDOperationData(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_ADDINGP_38") + szPort, SDOperationStatus.OperationProgress));
                        Fire_CallbackMessage(operation, operation.PathNodeParam.szNodeName, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_ADDINGP_38") + szPort);

                        IPathManagementService AddPathsService = PathManagementClientFactory.CreateInstance(svr).channel as IPathManagementService;

                        operation.OperationResult = AddPathsService.AddPaths(vdPathManagement.AddPathNodeParams[(int)i].szNodeName, vdPathManagement.AddPathNodeParams[(int)i].PathsParam);
                        SDResult.CheckSDResult(operation.OperationResult);
                        SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, operation, svr.HostName, new SDOperationData(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_ADDINGP_37")+ szPort, SDOperationStatus.OperationProgress));
                        Fire_CallbackMessage(operation, operation.PathNodeParam.szNodeName, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_ADDINGP_37")+ szPort);
                    }//for(int i = 0; i < vdPathManagement.dwAddPathsCount; i++)
                }//if(vdPathManagement.AddPathNodeParams != null

                // Done is set only after every request has returned; the finally then fires it and
                // leaves the operation in the progress holder.
                operation.OperationStatus = SDOperationStatus.OperationDone;
            }
            catch (ThreadAbortException eXcp)
            {
                // The status stays at progress here; the finally still fires it, and the runtime
                // raises the abort again after this block.
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + eXcp.Message);
            }
            catch (System.Exception err)
            {
                // The failure goes only to the progress log and the console callback, and no
                // message box is shown. strError is built but never shown. PathNodeParam is null
                // here if the failure came before the first service call; the host name is
                // reported then.
                operation.OperationStatus = SDOperationStatus.OperationFailed;
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, operation, svr.HostName, new SDOperationData(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_403"), SDOperationStatus.OperationProgress));
                Fire_CallbackMessage(operation, (operation.PathNodeParam != null) ? operation.PathNodeParam.szNodeName : svr.HostName, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_403"));
                string strError = MessageConstructor.ConstructErrorString(SDManagedResources.MessageConstants.IDS_GENERIC_ERROR, err.Message);
            }
            finally
            {
                // Fired on every exit from Run; a failed operation is then removed from the
                // progress holder, while a done or in-progress one stays.
                Fire_SetOperationStatus(operation);
                if (operation.OperationStatus == SDOperationStatus.OperationFailed)
                {
                    SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, operation); //NOTE: Remove the operation from handles
                }
            }
        }//public override void Run() 

    }//public class AddRemoveInitiatorDelegate : ThreadDelegator
}
