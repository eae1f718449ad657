/*
 * Connects a virtual disk in two stages: Start runs a modal wizard on the calling thread to
 * collect the connect parameters, and a BackgroundWorker then does the connect in Run. The
 * DiskConnectOperation carries the state shared by both stages: wizard input, resulting disk info,
 * status and result. Progress notifications from the LUN provisioning client reach the operation's
 * progress store and listeners while Run executes. Run's finally block detaches that handler,
 * clears stored progress and sends a completion message on success, and fires the final status.
 * The completion handler then disposes the wizard.
 */
namespace SnapDriveSnapIn
{
	using System;
	using System.Text;
	using SDManagedInterfaces;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Threading;
	using SDManagedResources;
	using System.Diagnostics;

	public class DiskConnectDelegator : ThreadDelegator
	{
		DiskConnectOperation diskoperation;
		/// <summary>
		/// Kept after Start returns so the worker's completion handler can dispose the wizard once
		/// the background connect finishes.
		/// </summary>
		ConnectDiskWizard wizard;

		public DiskConnectDelegator(SnapDriveServer svr)
			: base(svr)
		{
			// The operation is keyed to the server host name; its connect parameters are filled in
			// later from the wizard.
			diskoperation = new DiskConnectOperation(svr.HostName);
		}
		public override bool Start()
		{
			base.Start();
			bool retVal = true;
			try
			{	
 				// Show the wizard for the Selection of LUNS and Targets
				wizard = new ConnectDiskWizard(svr);
				// ShowDialog blocks the calling thread until the wizard is finished or cancelled,
				// so nothing is connected before the user confirms.
				DialogResult result = wizard.ShowDialog();

				if (result == DialogResult.OK) 
				{
					diskoperation.diskConnectInfo = wizard.diskConnectInfo;

					//Change the status of operation
					diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
					// Listeners see OperationStarted before the worker begins, so the status Run
					// fires at the end arrives after it.
					Fire_SetOperationStatus(diskoperation);

					// Now do the actual multi-threaded LUN connect
					LogUtility.WriteLog("ConnectDisk::BackgroundWorker created");
					// The connect runs on a BackgroundWorker so the dialog thread is not blocked;
					// RunWorkerCompleted then disposes the wizard.
					worker = new BackgroundWorker();
					worker.DoWork += new DoWorkEventHandler(worker_DoWork);
					worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
					worker.RunWorkerAsync();
				}
				else
				{
					// On cancel no worker exists to dispose the wizard, so it is disposed here.
					if (wizard != null)
						wizard.Dispose();
				}
			}
			catch (Exception ex)
			{
				// Start reports failures to the user itself and still returns true; only the log
				// keeps the inner exception and stack trace.
				SDExceptionHandler ex1 = new SDExceptionHandler(ex);
				string ErrorResourceString = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, ex1.sdResult._message);
				LogUtility.WriteLog(ErrorResourceString);
				if (ex.InnerException != null)
					LogUtility.WriteLog(ex.InnerException.ToString());
				LogUtility.WriteLog(ex.StackTrace.ToString());
				snapDriveInstanceNode.ShowMessageBox(ErrorResourceString, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
	
			}

			return retVal;
		}


		void diskProgressEvent_handler(string szPath, string szMachineName,M_EPROGTYPE eProgress)
		{

			// Only notifications whose path is null or equals DUMMY_SN, ignoring case, are
			// handled; a path of dummy_sn passes, while any other non-null path returns early.
			if(((szPath != null)&& string.Compare(szPath,"DUMMY_SN",true)!=0))
				return;

			string ProgressString = ResourceString.GetString(eProgress, false);
			string BalloonTipMessage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465") + szMachineName + " : " + ProgressString;
			// The operation count is re-evaluated before the progress message is stored and sent
			// to listeners.
			diskoperation.ReEvaluateOperationCount();
			SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, szMachineName, new SDOperationData(ProgressString, SDOperationStatus.OperationProgress));
			Fire_CallbackMessage(diskoperation, szMachineName, ProgressString);
			
		}

		public override void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			LogUtility.WriteLog("ConnectDisk::worker_RunWorkerCompleted called");
			if (wizard != null)
				wizard.Dispose();

			LogUtility.WriteLog("ConnectDisk::worker_RunWorkerCompleted finished");
		}
		
		public override void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			LogUtility.WriteLog("ConnectDisk::worker_DoWork called");
			Run();
			LogUtility.WriteLog("ConnectDisk::worker_DoWork finished");
		}

		public override void Run()
		{
			try
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";
				LogUtility.WriteLog("ConnectDisk::Run called");
				// Passthrough disks connect through the Hyper-V management channel and other disks
				// through the LUN provisioning channel; both write the resulting disk info into
				// vdInfo.
				if (diskoperation.diskConnectInfo.bConnectPassthroughDisk)
				{
					LogUtility.WriteLog("ConnectDisk::Run connecting passthrough");
					// The progress handler is attached to the LUN provisioning client in both
					// branches.
					LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent += diskProgressEvent_handler;
					((IHyperVManagementService2)(HyperVManagement2ClientFactory.CreateInstance(svr).channel)).ConnectVirtualDisk(
					   diskoperation.diskConnectInfo.vdconnectParam,
					   out diskoperation.vdInfo);
					LogUtility.WriteLog("ConnectDisk::Run passthrough connected");

				}
				else
				{

					LogUtility.WriteLog("ConnectDisk::Run connecting not passthrough");
					LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent += diskProgressEvent_handler;
					VDInfo tempInfo = diskoperation.VirtualDiskInfo;
					LUNProvisioningClientFactory.CreateInstance(svr).channel.ConnectVirtualDisk(diskoperation.diskConnectInfo.vdconnectParam, out diskoperation.vdInfo);
					LogUtility.WriteLog("ConnectDisk::Run not passthrough connected");
				}
				// Done is set only when the connect call returned without throwing.
				diskoperation.OperationStatus = SDOperationStatus.OperationDone;
			}
			catch (ThreadAbortException tae)
			{
				// An aborted thread leaves the status at OperationStarted; the finally block still
				// fires it.
				LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
			}
			catch (Exception e)
			{
				//Construct an exception handler and store the results in the operation
				SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(e);
				diskoperation.OperationResult = sdExceptionHandler.sdResult;
				SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, diskoperation.MachineName, new SDOperationData(e.Message, SDOperationStatus.OperationFailed));
				Fire_CallbackMessage(diskoperation, diskoperation.MachineName, e.Message);
				diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
			}
			finally
			{

				// Both branches detach the progress handler and, on success, clear stored progress
				// and send a completion message; they differ only in how the message id is chosen.
				if (!diskoperation.diskConnectInfo.bConnectPassthroughDisk)
				{
					LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= diskProgressEvent_handler;
					if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
					{
						SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation);
						String BalloonTipMessage = "";
						// Shared disks on a cluster get an MSCS message and shared disks without a
						// cluster get a NO_MSCS message, each with a SOLITARY_NON_OWNER_NODE
						// variant when bReserved is set; dedicated disks get
						// IDS_FIN_DEDICATED_CONNECT. For example, shared, clustered and not
						// reserved gives IDS_FIN_SHARED_MSCS_NORMAL.
						if (diskoperation.diskConnectInfo.vdconnectParam.bShared == true)
						{
							if (diskoperation.diskConnectInfo.vdsysinfobuffer.bClusterSystem)
							{
								if (diskoperation.diskConnectInfo.vdconnectParam.bReserved)
								{
									BalloonTipMessage = MessageConstants.IDS_FIN_SHARED_MSCS_SOLITARY_NON_OWNER_NODE;
								}
								else
								{
									BalloonTipMessage = MessageConstants.IDS_FIN_SHARED_MSCS_NORMAL;
								}
							}
							else
							{
								if (diskoperation.diskConnectInfo.vdconnectParam.bReserved)
								{
									BalloonTipMessage = MessageConstants.IDS_FIN_SHARED_NO_MSCS_SOLITARY_NON_OWNER_NODE; ;
								}
								else
								{
									BalloonTipMessage = MessageConstants.IDS_FIN_SHARED_NO_MSCS;
								}
							}
						}
						else
						{
							BalloonTipMessage = MessageConstants.IDS_FIN_DEDICATED_CONNECT;
						}
						// The chosen id is resolved to display text before it is sent.
						BalloonTipMessage = ResourceString.GetString(BalloonTipMessage);
						Fire_CallbackMessage(diskoperation, diskoperation.MachineName, BalloonTipMessage);
						LogUtility.WriteLog("ConnectDisk::Run finally exit not passthrough");
					}
                }
				else
				{
					LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= diskProgressEvent_handler;
					if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
					{
						SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation);
						String BalloonTipMessage ="";
						// A successful passthrough connect always reports the dedicated-connect
						// message.
						BalloonTipMessage = MessageConstants.IDS_FIN_DEDICATED_CONNECT;
						BalloonTipMessage = ResourceString.GetString(BalloonTipMessage);
						Fire_CallbackMessage(diskoperation, diskoperation.MachineName, BalloonTipMessage);
					}
                }
                // Fired on every exit path, so listeners receive Done, Failed, or after an abort
                // the unchanged Started status.
                Fire_SetOperationStatus(diskoperation);
			}
		}
	}
}
