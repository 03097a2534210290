/*
 * Registers with the logging server as a logging client, so that a logging-to-disk request arrives
 * at LoggingToDisk. That method runs the callBack action and then reports completion to the reply
 * handler. Instance lazily creates the single object, and OnConnect must run before OnDisconnect
 * because it sets the session.
 */
using System;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Ctlrsvc.Flogserver
{
    using Ixvera.IFace.Logi;

    public class LogClient : ILoggingClient
    {
        private static LogClient mLogClient = null;

        private ILog mLogServer;
        private IServerSession mLogSession;


        /// <summary>
        /// This must be assigned before any logging-to-disk request can arrive, because
        /// LoggingToDisk invokes it directly.
        /// </summary>
        public Action callBack;

        private LogClient()
        {
            Dus.Trace2("Constructing LogClient");
        }

        public static LogClient Instance()
        {
            return mLogClient ?? (mLogClient = new LogClient());
        }

        public void OnInfraRegister()
        {
            Dus.Trace2("");
        }
        public void OnConnect()
        {

            mLogServer = LogConnector.Connect();

            mLogSession = mLogServer.RegisterClient("Flogserver");
            mLogSession.RegisterLoggingClient(this);
        }
        public void OnDisconnect()
        {
            mLogSession.UnregisterClient();
        }

        public void LoggingToDisk(ILoggingToDiskReplyHandler replyHandler)
        {
            Dus.Trace2("Logging to disk requested, let's do something!");
            /*Take snapshot, Trigger Flogserver*/
            callBack();

            // Done is called only after callBack has returned.
            replyHandler.Done();
        }
    }
}
