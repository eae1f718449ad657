using System.Collections.Generic;
using System.Linq;

namespace SnapDrive.Proxy
{
    public static class LegacyEndpointUrls
    {
        /// <summary>
        /// Base address of discovery service
        /// Note: Added the version as well.
        /// </summary>
        public const string DiscoveryServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDDiscovery/v_10";

        /// <summary>
        /// BaseAddress of Dataset service
        /// Note: Added the version as well.
        /// </summary>
        public const string SDDatasetServiceBaseAddress_v1_2 = @"net.tcp://{0}:{1}/SnapDrive/SDDataset/v_1_2";
        /// <summary>
        /// DatasetServiceBaseAddress holds the same address as this constant, so a change to one
        /// leaves the two pointing at different endpoints.
        /// </summary>
        public const string SDDatasetServiceBaseAddress_v10 = @"net.tcp://{0}:{1}/SnapDrive/SDDataset/v_10";

        /// <summary>
        /// BaseAddress of snapshot service
        /// </summary>
        public const string SnapShotServiceBaseAddress_v1_1 = @"net.tcp://{0}:{1}/SnapDrive/SDSnapshot/v_1_1";
        /// <summary>
        /// The older v_1_1 address sits beside this one, so hosts that only expose either version
        /// can still be reached.
        /// </summary>
        public const string SnapShotServiceBaseAddress_v10 = @"net.tcp://{0}:{1}/SnapDrive/SDSnapshot/v_10";

        /// <summary>
        /// BaseAddress of ILUNProvisioning service
        /// </summary>
        public const string LUNProvisioningServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDProvision_DR";

        /// <summary>
        /// BaseAddress of snapmirror service
        /// </summary>
        public const string SnapMirrorServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDSnapRemote/v_10";

        /// <summary>
        /// This endpoint is used from 6.2 
        /// </summary>
        public const string SnapMirrorServiceBaseAddress_v1_3 = @"net.tcp://{0}:{1}/SnapDrive/SDSnapRemote/v_1_3";


        /// <summary>
        /// BaseAddress of dataset service
        /// </summary>
        public const string DatasetServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SDDataset/v_10";

        /// <summary>
        /// This address and the ones without a version suffix never change with the service
        /// version, so the agent must keep serving them at these exact paths.
        /// </summary>
        public const string iGroupManagementServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/iGroupManagementService";

        /// <summary>
        /// The path segment is case-sensitive text in the URI and must be kept exactly as the agent
        /// publishes it.
        /// </summary>
        public const string iSCSIServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/iSCSIManagementService";

        /// <summary>
        /// common name for service to verify nic name and port no correct or not u can accees this service url and check
        /// as well as we can use to check translated filer name proper or not
        /// for NFSVerifyService
        /// </summary>
        public const string ServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/";

        /// <summary>
        /// The scheme is net.tcp, so the client binding must be a TCP binding. An HTTP binding
        /// cannot use this address.
        /// </summary>
        public const string SnapVaultServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SnapVaultManagementService";

        //https support
        public const string LUNProvisioningServiceHTTPBaseAddress = @"http://{0}:{1}/SnapDrive/HTTPLunProvisioningService";
        
        /// <summary>
        /// BaseAddress of PathManagement service
        /// </summary>
        public const string PathManagementServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/PathManagementService";

        
        /// <summary>
        /// BaseAddress of epace reclaimer service used for space reclaimers
        /// </summary>
        public const string SpaceReclaimerServiceBaseAddress = @"net.tcp://{0}:{1}/SnapDrive/SpaceReclaimerService";

        /// <summary>
        /// Base address of admin service
        /// Note: Added the version as well.
        /// </summary>
        public const string SDAdminServiceBaseAddress_v10 = @"net.tcp://{0}:{1}/SnapDrive/SDAdmin/v_10";

        /// <summary>
        /// Base address of clone and split functionlaity at LUNProvisiong
        /// service.
        /// </summary>
        public const string SDCloneSplitServiceBaseAddress_v10 = @"net.tcp://{0}:{1}/SnapDrive/SDCloneSplit/v_10";

        /// <summary>
        /// Used for HTTPS purpose 
        /// Common base address for accessing https services 
        /// </summary>
        public const string HTTPServiceBaseAddress = @"http://{0}:{1}/SnapDrive/";


        #region Mex Address List


        /// <summary>
        /// This metadata address uses plain http, so fetching metadata from it needs an HTTP
        /// binding, not a TCP one.
        /// </summary>
        public const string HTTPLunProvisioningMex = @"http://{0}:{1}/SnapDrive/mexHTTPLunProvisioningService";
        #endregion
    }
}
