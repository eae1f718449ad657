/*
 * Checks that ResourceAccessor returns the stored text for a known key, leaves format placeholders
 * such as ({0}) unexpanded, and returns null for an unknown key.
 */
using RestoreAgentResources;
using Xunit;

namespace Libraries.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void ResourceAccessorGivesTextOfKeyAndNullForUnknownKey()
        {
            Assert.Equal("Virtual Machine is not found.", ResourceAccessor.GetString(MessageConstants.ERR_VM_NOT_FOUND));
            Assert.Contains("({0})", ResourceAccessor.GetString(MessageConstants.ERR_ON_DISMOUNT));
            Assert.Null(ResourceAccessor.GetString("NO_SUCH_KEY"));
        }
    }
}
