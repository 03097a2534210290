/*
 * Lazily creates one shared client that connects to the COS server, registers under the name
 * "Flogserver", and keeps the session and its firewall control. OnConnect must run before the
 * other instance methods, because it is the only place the server, session and firewall fields are
 * assigned. The firewall methods switch the master and secondary Flogserver rules together.
 * GetEngineInterfaceIP reads the engine adapter's IPv4 settings from the session.
 */
using Ixvera.IFace.Cosi;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Ctlrsvc.Flogserver
{
    public class CosClient
    {
        static CosClient mCosClient = null;

        private ICos mCosServer;
        private IServerSession mCosSession;

        private IFirewall mCosFirewall;

        private CosClient()
        {
            Dus.Trace2("Constructing CosClient");
        }

        public static CosClient Instance()
        {
            // The ?? operator creates the object on the first call and stores it in the static
            // field, so every later call returns that same instance.
            return mCosClient ?? (mCosClient = new CosClient());
        }

        public void OnInfraRegister()
        {
            Dus.Trace2("");
        }
        public void OnConnect()
        {
            mCosServer = CosConnector.Connect();
            /*Register Flogserver client with COS and get session object*/
            mCosSession = mCosServer.RegisterClient("Flogserver");
            // The firewall control is taken from the new session, so it is replaced on each
            // reconnect.
            mCosFirewall = mCosSession.GetFirewallControl();
        }
        public void OnDisconnect()
        {
            /*Unregister the client*/
            mCosSession.UnregisterClient();
        }

        public void EnableFirewallForFlogserver()
        {
            Dus.Trace2("");
            mCosFirewall.EnableRule(FirewallRule.FLOGSERVER_MASTER);
            mCosFirewall.EnableRule(FirewallRule.FLOGSERVER_SECONDARY);
        }

        public void DisableFirewallForFlogserver()
        {
            Dus.Trace2("");
            mCosFirewall.DisableRule(FirewallRule.FLOGSERVER_MASTER);
            mCosFirewall.DisableRule(FirewallRule.FLOGSERVER_SECONDARY);
        }

        public string GetEngineInterfaceIP()
        {
            // The settings are fetched once to assert that an address exists, then fetched again
            // to read it.
            Dus.Assert(this.mCosSession.GetAdapterIpV4Settings(NetworkUsage.ENGINE).HasAddress,
                        "Engine adapter IP not found");
            return this.mCosSession.GetAdapterIpV4Settings(NetworkUsage.ENGINE).Address;
        }
    }
}
