/*
 * WCF contract for SnapVault: relationship status, primary filer lookup, configuration checks,
 * archiving to a secondary, and renaming, deleting and listing secondary snapshots. All operations
 * return SDResult values, and the service's callback contract is IGenericEvent. A separate
 * interface describes archive progress reports.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SDManagedInterfaces
{
	public interface ISnapVaultManagementServiceEvent
	{
		/// <summary>
		/// Each report names the LUN, the primary and secondary systems, their paths and the source
		/// and secondary snapshot names, and carries a SnapVaultProgress value.
		/// </summary>
		SDResult OnSnapVaultArchiveProgress(	string strLunId,
												string strSourceSnapName,
												string strPrimarySystem,
												string strSecondarySystem,
												string strPrimaryPath,
												string strSecondaryPath,
												string strSecondarySnapName,
												SnapVaultProgress snapvaultProgress);
	}

	[ServiceContractAttribute( CallbackContract = typeof(IGenericEvent) )]
	public interface ISnapVaultManagementService : IRemoteServer
	{
		[OperationContractAttribute]
		SDResult GetSnapvaultRelationshipStatus(string szPrimaryFilerName, string szPrimaryFilerPath, out SnapVaultStatusInfo snapVaultStatusInfo);

		/// <summary>
		/// Takes back the status object returned by GetSnapvaultRelationshipStatus.
		/// </summary>
		[OperationContractAttribute]
		SDResult FreeSnapVaultStatus(SnapVaultStatusInfo p);

		[OperationContractAttribute]
		SDResult GetPrimaryFilerNameandPath(string LUNIdentification, out string swzFilerName, out string swzQtreePath);

		[OperationContractAttribute]
		SDResult VerifySnapVaultConfiguration( InputBackupSet pBackupSet );

		/// <summary>
		/// bForceSecondarySnapshot is sent with the backup set and the secondary snapshot name.
		/// </summary>
		[OperationContractAttribute]
		SDResult SnapVaultArchive(InputBackupSet pBackupSet, string SecondarySnapShotName, bool bForceSecondarySnapshot);
	
		[OperationContractAttribute]
		SDResult RenameSecondarySnapshot(string LUNIdentification, string SecondarySnapShotName, string SecondarySnapShotNewName);
	
		[OperationContractAttribute]
		SDResult DeleteSecondarySnapshot(string LUNIdentification, string SecondarySnapShotName);
	
		[OperationContractAttribute]
		SDResult EnumSnapvaultSecondarySnapShot(string strVolPathName, out List<SnapSVCStat3> pSnapList, out UInt64 pBlocksUsed, out UInt64 pBlocksTotal, out UInt64 pBlocksReserved);
		
	}
}
