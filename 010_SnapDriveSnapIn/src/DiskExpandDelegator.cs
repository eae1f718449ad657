/*
 * Resizes an existing virtual disk. Start first asks the LUN provisioning service how far the disk
 * can grow, and shrink if allowed, and asks for confirmation on certain shared disks. It then
 * shows a size form on the calling thread and, for a non-zero size, starts a BackgroundWorker. Run
 * reads the signed size from that form: a negative value shrinks, a positive value expands, and
 * either can be preceded by a snapshot of the volume. The form object and the volume name found in
 * Start are the state that links the two stages, and the completion handler disposes the form
 * after Run ends.
 */
namespace SnapDriveSnapIn
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Windows.Forms;
	using SDManagedInterfaces;
	using System.ComponentModel;
	using System.Threading;
	using SDManagedResources;

	public class DiskExpandDelegator : ThreadDelegator
	{
		DiskOperation diskoperation;
		ExpandDiskForm2 expandDiskForm;
		/// <summary>
		/// When false and the web service version is above 10, Start queries both expand and shrink
		/// limits; otherwise it queries expand limits only.
		/// </summary>
		public bool bExpandShrinkDisk;
		/// <summary>
		/// Volume name returned by the capability query; Run names this volume when it takes the
		/// optional pre-resize snapshot.
		/// </summary>
		public string szVolumeName;
		
		public DiskExpandDelegator(SnapDriveServer svr, DiskOperation diskoperation, bool bExpandShrinkDisk)
			: base(svr)
		{
			this.bExpandShrinkDisk = bExpandShrinkDisk;
			this.diskoperation = diskoperation;
		}

		public override bool Start()
		{
			base.Start();
			bool retVal = true;
			VDExpandInfo vdExpandInfo = null;
			VDShrinkInfo vdShrinkInfo = null;
			VDInfo vdInfo = null;
			try
			{
				// For a version value of 11 with bExpandShrinkDisk false, the resize query fills
				// vdExpandInfo, vdShrinkInfo and vdInfo; in every other case the expand query
				// leaves vdShrinkInfo null, and the form receives it that way.
				if ((int)svr.eCurrentWebServiceVersion > 10 && !bExpandShrinkDisk)
				{
					LogUtility.WriteLog("before calling CanResizeVirtualDiskUsingFilerNameAndPath");
					LUNProvisioningClientFactory.CreateInstance(svr).channel.CanResizeVirtualDiskUsingFilerNameAndPath(diskoperation.VirtualDiskInfo.szFilerName, diskoperation.VirtualDiskInfo.szFilerDiskPath, out vdExpandInfo, out vdShrinkInfo, out vdInfo);
					szVolumeName = vdInfo.szVolumeName;
					LogUtility.WriteLog("after calling CanResizeVirtualDiskUsingFilerNameAndPath");
				}
				else
				{
					LogUtility.WriteLog("before calling CanExpandVirtualDiskUsingFilerNameAndPath");
					LUNProvisioningClientFactory.CreateInstance(svr).channel.CanExpandVirtualDiskUsingFilerNameAndPath(diskoperation.VirtualDiskInfo.szFilerName, diskoperation.VirtualDiskInfo.szFilerDiskPath, out vdExpandInfo, out vdInfo);
					szVolumeName = vdInfo.szVolumeName;
					LogUtility.WriteLog("after calling CanExpandVirtualDiskUsingFilerNameAndPath " + szVolumeName);
				}
				// A missing expand result becomes an exception, so the catch below shows the
				// resize error message.
				if (vdExpandInfo == null)
				{
					throw new Exception("CanExpand method returned a failue");
				}
				// Shared disks whose cluster behaviour is Other need the user's confirmation;
				// answering No is the only path on which Start returns false.
				if ((vdExpandInfo.bShared) && (vdExpandInfo.ExpandBehaviour == M_EMSClusterBehaviour.EMSClusterBehaviourOther))
				{
					string message = SDResourceAccessor.GetString(MessageConstants.IDS_SHARED_VD_EXPAND_CONFIRM);
					DialogResult dialogResult = snapDriveInstanceNode.ShowMessageBox(message, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_DISKS_105"), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
					if (dialogResult == DialogResult.No)
					{
						return false;
					}
				}
				// get the new disk size for expansion
				if (!bExpandShrinkDisk)
				{
					// The flag passed to the form is the negation of bExpandShrinkDisk.
					expandDiskForm = new ExpandDiskForm2(svr, vdExpandInfo, vdShrinkInfo, true);
				}
				else
				{
					expandDiskForm = new ExpandDiskForm2(svr, vdExpandInfo, vdShrinkInfo, false);
				}

				DialogResult result = expandDiskForm.ShowDialog();

				// A size of zero is handled like a cancel: no worker is started and the form is
				// disposed here.
				if (result == DialogResult.OK && expandDiskForm.DiskExpandShrinkSizeInMegabytes != 0.0)
				{
					//Change the status of operation
					diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
					Fire_SetOperationStatus(diskoperation);

					LogUtility.WriteLog("ResizeDisk::BackgroundWorker created");
					worker = new BackgroundWorker();
					worker.DoWork += new DoWorkEventHandler(worker_DoWork);
					worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
					worker.RunWorkerAsync();
				}
				else
				{
					if (expandDiskForm != null)
						expandDiskForm.Dispose();
				}
			}
			catch (Exception ex)
			{
				// Failures of the capability query or the dialog are shown to the user, and Start
				// still returns true.
				string message = MessageConstructor.ConstructErrorString(MessageConstants.IDS_ERROR_RESIZE_VIRTUAL_DISK, ex.Message);
				snapDriveInstanceNode.ShowMessageBox(message, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return retVal;
		}
		void diskProgressEvent_handler(string szPath, string szMachineName, M_EPROGTYPE eProgress)
		{
			// Only progress for this operation's disk is handled: the path must equal its disk
			// serial number, compared case-sensitively, and a null path or missing disk info is
			// ignored.
			if ( szPath != null && diskoperation.VirtualDiskInfo != null && string.Compare(szPath, diskoperation.VirtualDiskInfo.szDiskSerialNum) == 0)
			{
				string ProgressString = ResourceString.GetString(eProgress, false);
				string BalloonTipMessage = szMachineName + " : " + ProgressString;

				SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, szMachineName, new SDOperationData(ProgressString, SDOperationStatus.OperationProgress));
				Fire_CallbackMessage(diskoperation, szMachineName, ProgressString);
			}
		}

		public override void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			LogUtility.WriteLog("ResizeDisk::worker_RunWorkerCompleted called");
			if (expandDiskForm != null)
				expandDiskForm.Dispose();

			LogUtility.WriteLog("ResizeDisk::worker_RunWorkerCompleted finished");
		}

		public override void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			LogUtility.WriteLog("ResizeDisk::worker_DoWork called");
			Run();
			LogUtility.WriteLog("ResizeDisk::worker_DoWork finished");
		}

		public override void Run()
		{
			try
			{
				// A zero size returns at once; the finally block still detaches the handler and
				// fires the unchanged status.
				if (expandDiskForm.DiskExpandShrinkSizeInMegabytes == 0.0)
				{
					return;
				}

				if (diskoperation.VirtualDiskInfo != null)
					LogUtility.WriteLog("disk Resize called with volume guid = " + diskoperation.VirtualDiskInfo.szVolumeName);

                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";
				LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent += diskProgressEvent_handler;
				VDInfo newVDInfo = null;
				// The sign of the size chooses the action: negative shrinks and positive expands.
				if (expandDiskForm.DiskExpandShrinkSizeInMegabytes < 0.0)
				{
					VDShrinkParam vdshrinkparam = new VDShrinkParam();
					vdshrinkparam.filername = diskoperation.VirtualDiskInfo.szFilerName;
					vdshrinkparam.filerpath = diskoperation.VirtualDiskInfo.szFilerDiskPath;
					// The negative size is negated and truncated to an unsigned count, so -512.0
					// becomes 512.
					vdshrinkparam.uiNumberOfReclaimableBytes = (ulong)(-expandDiskForm.DiskExpandShrinkSizeInMegabytes);
					// A snapshot is taken first only when the user checked the option and gave a
					// name; the shrink is reached only after CheckSDResult returns for the
					// snapshot result.
					if (expandDiskForm.SnapShotName.Length > 0 && expandDiskForm.SnapShotChecked)
					{
						SnapShotDriveInput DriveInput = new SnapShotDriveInput();
						// The snapshot request has one drive entry naming the volume found in
						// Start, with bFailOneAbort false and bSnapSiblings true.
						DriveInput.bFailOneAbort = false;
						DriveInput.bSnapSiblings = true;
						DriveInput.pDriveInfo = new List<SnapShotDriveInfo>();
						SnapShotDriveInfo DriveInfo = new SnapShotDriveInfo();
						DriveInfo.wszVLD = szVolumeName;
						DriveInput.pDriveInfo.Add(DriveInfo);
						string BalloonTipMessage = MessageConstants.IDS_PROG_VLD_SNAPCREATE;
						BalloonTipMessage = ResourceString.GetString(BalloonTipMessage);
						Fire_CallbackMessage(diskoperation, diskoperation.MachineName, BalloonTipMessage);
						ISnapShotManagementService SnapServiceChannel1 = SnapShotClientFactory.CreateInstance(svr).channel;
						diskoperation.OperationResult = SnapServiceChannel1.CreateSnapShot(DriveInput, expandDiskForm.SnapShotName, true);
						SDResult.CheckSDResult(diskoperation.OperationResult);
						BalloonTipMessage = MessageConstants.IDS_SNAPCREATE_SUCCESS;
						BalloonTipMessage = ResourceString.GetString(BalloonTipMessage);
						Fire_CallbackMessage(diskoperation, diskoperation.MachineName, BalloonTipMessage);
						LUNProvisioningClientFactory.CreateInstance(svr).channel.ShrinkVirtualDisk(vdshrinkparam, out newVDInfo);
					}
					else
					{
						LUNProvisioningClientFactory.CreateInstance(svr).channel.ShrinkVirtualDisk(vdshrinkparam, out newVDInfo);
					}
				}
				else if (expandDiskForm.DiskExpandShrinkSizeInMegabytes > 0.0)
				{
					VDExpandParam vdexpandparam = new VDExpandParam();
					vdexpandparam.filername = diskoperation.VirtualDiskInfo.szFilerName;
					vdexpandparam.filerpath = diskoperation.VirtualDiskInfo.szFilerDiskPath;
					// The positive size is truncated toward zero, so 100.7 becomes 100.
					vdexpandparam.uiDskExpSize = (ulong)expandDiskForm.DiskExpandShrinkSizeInMegabytes;
					// The same snapshot-first sequence as the shrink branch; the expand is issued
					// only after the snapshot result passes CheckSDResult.
					if (expandDiskForm.SnapShotName.Length > 0 && expandDiskForm.SnapShotChecked)
					{
						SnapShotDriveInput DriveInput = new SnapShotDriveInput();
						DriveInput.bFailOneAbort = false;
						DriveInput.bSnapSiblings = true;
						DriveInput.pDriveInfo = new List<SnapShotDriveInfo>();
						SnapShotDriveInfo DriveInfo = new SnapShotDriveInfo();
						DriveInfo.wszVLD = szVolumeName;
						DriveInput.pDriveInfo.Add(DriveInfo);
						string BalloonTipMessage = MessageConstants.IDS_PROG_VLD_SNAPCREATE;
						BalloonTipMessage = ResourceString.GetString(BalloonTipMessage);
						Fire_CallbackMessage(diskoperation, diskoperation.MachineName, BalloonTipMessage);
						ISnapShotManagementService SnapServiceChannel1 = SnapShotClientFactory.CreateInstance(svr).channel;
						diskoperation.OperationResult = SnapServiceChannel1.CreateSnapShot(DriveInput, expandDiskForm.SnapShotName, true);
						SDResult.CheckSDResult(diskoperation.OperationResult);
						BalloonTipMessage = MessageConstants.IDS_SNAPCREATE_SUCCESS;
						BalloonTipMessage = ResourceString.GetString(BalloonTipMessage);
						Fire_CallbackMessage(diskoperation, diskoperation.MachineName, BalloonTipMessage);
						LUNProvisioningClientFactory.CreateInstance(svr).channel.ExpandVirtualDisk(vdexpandparam, out newVDInfo);
					}
					else
					{
						LUNProvisioningClientFactory.CreateInstance(svr).channel.ExpandVirtualDisk(vdexpandparam, out newVDInfo);
					}
				}
				// The disk info returned by the resize replaces the operation's copy and is marked
				// initialized before Done is set.
				diskoperation.VirtualDiskInfo = newVDInfo;
				diskoperation.VirtualDiskInfo.bInitialized = true;
				var mountPoints = diskoperation.VirtualDiskInfo.MountPoints;
				diskoperation.OperationStatus = SDOperationStatus.OperationDone;
				if (newVDInfo != null)
					LogUtility.WriteLog("disk Resize new volume guid = " + newVDInfo.szVolumeName);
			}
			catch (ThreadAbortException tae)
			{
				LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
			}
			catch (Exception e)
			{
				//Construct an exception handler and store the results in the operation
				SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(e);
				// Failures are recorded on the operation, stored as a failed progress entry and
				// sent to listeners before the status changes to Failed.
				diskoperation.OperationResult = sdExceptionHandler.sdResult;
				SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, diskoperation.MachineName, new SDOperationData(e.Message, SDOperationStatus.OperationFailed));
				Fire_CallbackMessage(diskoperation, diskoperation.MachineName, e.Message);
				diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
			}
			finally
			{
				// The handler is detached and the final status fired on every exit, including the
				// zero-size return.
				LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= diskProgressEvent_handler;
				Fire_SetOperationStatus(diskoperation);

				if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
				{
					// Stored progress is removed only after a successful resize; after a failure
					// the failed entry added in the catch stays.
					SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation);
					string finishMessage = MessageConstants.IDS_FIN_EXPAND_DISK;
					finishMessage = ResourceString.GetString(finishMessage);
				}
			}
		}
	}
}
