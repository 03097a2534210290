using Ixvera.Ctlrsvc.Flogserver;
using Ixvera.IFace.Logi;
using Xunit;

namespace Flogserver.Tests
{
    public class LogClientTests
    {
        [Fact]
        public void LoggingToDiskRunsTheCallbackThenReplies()
        {
            LogClient logClient = LogClient.Instance();
            int replies = -1;
            logClient.callBack = () => replies = LogConnector.Service.Replies;
            logClient.OnConnect();

            LogConnector.Service.RequestLoggingToDisk();

            // A value of 0 means the callback ran before Done. Replies is process-wide, so no
            // other request may run in this process.
            Assert.Equal(0, replies);
            Assert.Equal(1, LogConnector.Service.Replies);
        }
    }
}
