namespace RestoreAgentUtils
{
    using System;
    using System.ServiceModel;
    using vDiskClient;

    /// <summary>
    /// Runs calls against the vDisk web service of the session over one client channel, and holds
    /// the four SOAP headers every call carries. The guest header names this guest by its BIOS id.
    /// </summary>
    public class VDiskExecutor : WCFExecutor<HyperVisorStorageServiceClient, HyperVisorStorageService, SingleWCFClientProvider<HyperVisorStorageServiceClient, HyperVisorStorageService>>
    {
        public VDiskExecutor(string destinationBiosId, EndpointAddress endPointAddress)
            : base(endPointAddress)
        {
            this.vDiskVersionHeader = new VersionHeader();

            this.vDiskClientHeader = new ClientIdentificationHeader();
            this.vDiskClientHeader.ClientDescriptor = "RestoreAgent";

            GuestIdentifier guestId = new GuestIdentifier();
            guestId.Type = GuestIdentifierType.BIOSSerialNumber;
            guestId.ID = destinationBiosId;
            this.GuestHeader = new GuestIdentificationHeader();
            this.GuestHeader.GuestInfo = new GuestVisibleGuestInfo();
            this.GuestHeader.GuestInfo.Identifier = guestId;
            this.GuestHeader.GuestInfo.HostName = Environment.MachineName;
            this.GuestHeader.GuestUsername = Environment.UserName;

            this.AuthHeader = new AuthenticationHeader();
        }

        public VersionHeader vDiskVersionHeader { get; private set; }

        public ClientIdentificationHeader vDiskClientHeader { get; private set; }

        public GuestIdentificationHeader GuestHeader { get; private set; }

        public AuthenticationHeader AuthHeader { get; private set; }
    }
}
