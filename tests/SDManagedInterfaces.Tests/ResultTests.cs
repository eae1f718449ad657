/*
 * Checks that CheckSDResult passes a default SDResult and, on failure, throws a FaultException
 * carrying the very same SDResult object, and that SDExceptionHandler turns a plain exception into
 * a failed SDResult holding its message.
 */
using System;
using System.ServiceModel;
using Xunit;

namespace SDManagedInterfaces.Tests
{
    public class ResultTests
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
    }
}
