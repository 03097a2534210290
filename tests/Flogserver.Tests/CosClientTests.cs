using System;
using Ixvera.Ctlrsvc.Flogserver;
using Ixvera.IFace.Cosi;
using Xunit;

// The clients are process-wide singletons and some tests set environment variables.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Flogserver.Tests
{
    public class CosClientTests
    {
        [Fact]
        public void FirewallRulesAreSwitchedTogether()
        {
            CosClient cosClient = CosClient.Instance();
            cosClient.OnConnect();

            cosClient.EnableFirewallForFlogserver();
            Assert.Equal(new[] { FirewallRule.FLOGSERVER_MASTER, FirewallRule.FLOGSERVER_SECONDARY },
                         CosConnector.Service.EnabledRules);

            cosClient.DisableFirewallForFlogserver();
            Assert.Empty(CosConnector.Service.EnabledRules);
        }

        [Fact]
        public void EngineInterfaceIPIsTheEngineAdapters()
        {
            CosClient cosClient = CosClient.Instance();
            cosClient.OnConnect();
            // With ENGINE_ADAPTER unset, the stub reads the lo adapter, whose IPv4 address is
            // 127.0.0.1.
            Assert.Equal("127.0.0.1", cosClient.GetEngineInterfaceIP());

            Environment.SetEnvironmentVariable("ENGINE_ADAPTER", "no-such-adapter");
            try
            {
                Exception error = Assert.ThrowsAny<Exception>(() => cosClient.GetEngineInterfaceIP());
                Assert.Equal("Engine adapter IP not found", error.Message);
            }
            finally
            {
                // The variable is cleared in finally, so a failed assertion cannot leave later
                // tests pointing at a missing adapter.
                Environment.SetEnvironmentVariable("ENGINE_ADAPTER", null);
            }
        }
    }
}
