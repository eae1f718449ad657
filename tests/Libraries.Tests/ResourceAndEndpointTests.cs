using RestoreAgentResources;
using SnapDrive.Proxy;
using Xunit;

namespace Libraries.Tests
{
    public class ResourceAndEndpointTests
    {
        [Fact]
        public void ResourceAccessorGivesTextOfKeyAndNullForUnknownKey()
        {
            Assert.Equal("Virtual Machine is not found.", ResourceAccessor.GetString(MessageConstants.ERR_VM_NOT_FOUND));
            Assert.Contains("({0})", ResourceAccessor.GetString(MessageConstants.ERR_ON_DISMOUNT));
            Assert.Null(ResourceAccessor.GetString("NO_SUCH_KEY"));
        }

        [Fact]
        public void LegacyEndpointUrlsGiveAddressForHostAndPort()
        {
            Assert.Equal("net.tcp://localhost:8808/SnapDrive/iSCSIManagementService",
                string.Format(LegacyEndpointUrls.iSCSIServiceBaseAddress, "localhost", 8808));
        }
    }
}
