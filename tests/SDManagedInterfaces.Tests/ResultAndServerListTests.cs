using System;
using System.ServiceModel;
using SDManagedInterfaces;
using Xunit;

namespace SDManagedInterfaces.Tests
{
    public class ResultAndServerListTests
    {
        [Fact]
        public void CheckSDResultThrowsOnFailureOnly()
        {
            SDResult.CheckSDResult(new SDResult());

            SDResult failed = new SDResult(5, "volume is offline");
            var ex = Assert.Throws<FaultException<SDResult>>(() => SDResult.CheckSDResult(failed));
            Assert.Same(failed, new SDExceptionHandler(ex).sdResult);

            SDResult fromOther = new SDExceptionHandler(new TimeoutException("no answer")).sdResult;
            Assert.True(fromOther.Failed());
            Assert.Equal("no answer", fromOther._message);
        }

        [Fact]
        public void ServerManagerAddsFindsAndRemovesServers()
        {
            SnapDriveServerManager manager = SnapDriveServerManager.GetUniqueInstance();
            SnapDriveServer server = new SnapDriveServer("FilerHost7", "4000");

            manager.AddServer(server, false);
            Assert.True(manager.DoesServerExist("filerhost7"));
            Assert.Same(server, manager.GetSDServerInstance("FILERHOST7"));
            Assert.False(manager.IsRemoteMMC());

            manager.RemoveServer(server, false);
            Assert.False(manager.DoesServerExist("FilerHost7"));
            Assert.Null(manager.GetSDServerInstance("FilerHost7"));
        }
    }
}
