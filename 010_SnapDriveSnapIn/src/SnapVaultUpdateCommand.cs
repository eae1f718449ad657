/*
 * Archives a disk's snapshot to SnapVault on a dedicated thread. Start launches Run and does not
 * change the operation status. Run shows a progress form and sends one backup-set element, built
 * from the operation's volume and snapshot name, to the SnapVault service. It closes the form when
 * the call succeeds. On failure it records the result on the operation and shows the error.
 */
namespace SnapDriveSnapIn
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Windows.Forms;
	using SDManagedInterfaces;
	using System.Threading;
	using SDManagedResources;

	public class SnapVaultUpdateCommand : ThreadDelegator
	{
		public SnapOperation operation;

		public SnapVaultUpdateCommand(SnapDriveServer svr,SnapOperation operation)
			: base(svr)
		{
			this.operation = operation;
		}

		public override bool Start()
		{
			base.Start();
			
			bool retVal = true;
			Thread SnapVaultUpdateThread;
			try
			{

				// Run executes on a new thread with the caller's culture for both culture
				// properties; only failures while starting the thread make Start return false.
				SnapVaultUpdateThread = new Thread(new ThreadStart(this.Run));
				SnapVaultUpdateThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
				SnapVaultUpdateThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
				SnapVaultUpdateThread.Start();

			}
			catch (Exception e)
			{
				string ErrorResourceString = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, e.Message);
				snapDriveInstanceNode.ShowMessageBox(ErrorResourceString, GlobalConstants.SnapshotCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				retVal = false;
				
			}
			return retVal;
		}

		public override void Run()
		{
			
			try
			{
				LogUtility.WriteLog("snapvault update called");
				// The progress form stays open until the archive call returns and its result has
				// been checked.
				snapDriveInstanceNode.ShowProgressForm(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_PERFORM_367"),SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"),new System.Drawing.Size(300,50));
				InputBackupSet inputSet = new InputBackupSet();
				inputSet.is_verified = false;
				inputSet.InputBackupSetElem = new List<InputBackupSetElem>();
				InputBackupSetElem inputDrive = new InputBackupSetElem();
				// The set holds one element: the volume name as LUN identification and the
				// operation's snapshot as source. The same snapshot name is also passed to the
				// archive call.
				inputDrive.LUNIdentification = operation.VirtualDiskInfo.szVolumeName;
				inputDrive.SourceSnapshot = operation.SnapName;
				inputSet.InputBackupSetElem.Add(inputDrive);
				SDResult r = SnapVaultClientFactory.CreateInstance(svr).channel.SnapVaultArchive(inputSet, operation.SnapName, true);
				// The form is closed here only when CheckSDResult returns normally; the catch
				// closes it on failure.
				SDResult.CheckSDResult(r);
				snapDriveInstanceNode.CloseProgressForm();

			}
			catch (ThreadAbortException tae)
			{
				LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
			}
			catch (Exception e)
			{
				//Construct an exception handler and store the results in the operation
				SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(e);
				// A failure marks the operation Failed with the handler's result, closes the form,
				// and logs and shows the handler's message.
				operation.OperationResult = sdExceptionHandler.sdResult;
				operation.OperationStatus = SDOperationStatus.OperationFailed;
				string szResourceString = sdExceptionHandler.sdResult._message;
				snapDriveInstanceNode.CloseProgressForm();
				LogUtility.WriteLog("Snapvault update thrown an exception reason = " + szResourceString);
				snapDriveInstanceNode.ShowMessageBox(szResourceString, GlobalConstants.SnapshotCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
