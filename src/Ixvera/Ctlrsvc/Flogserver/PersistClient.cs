/*
 * Supplies Flogserver settings from the persist server. OnInfraRegister connects and registers a
 * session under "Flogserver". Each getter then looks up the resource at
 * RES_CTLRSVC_SETTINGS/RES_FLOGSERVER and reads one attribute from it. The getters resolve the
 * resource again on every call and cache nothing. Unlike the COS and log clients, the connection
 * is made in OnInfraRegister, so that method must run before any getter or OnDisconnect.
 */
using Ixvera.IFace.Persisti;
using Ixvera.Proglibs.Dus;
using System;

namespace Ixvera.Ctlrsvc.Flogserver
{
    public class PersistClient
    {
        static PersistClient mPersistClient = null;

        private IPersist mPersistServer;
        private IServerSession mPersistSession;

        private PersistClient()
        {
            Dus.Trace2("Constructing PersistClient");
        }

        public static PersistClient Instance()
        {
            return mPersistClient ?? (mPersistClient = new PersistClient());
        }

        public void OnInfraRegister()
        {
            /* Connect to persist server*/
            mPersistServer = PersistConnector.Connect();

            /* Register flogserver as client  */
            mPersistSession = mPersistServer.RegisterClient("Flogserver");
        }

        public void OnDisconnect()
        {
            /* Unregister client */
            mPersistSession.UnregisterClient();
        }

        public string GetRootFolder()
        {
            Dus.Trace2("");
            // The lookup overwrites status through the out parameter, and the first assert checks
            // it before the resource is used.
            bool status = false;
            /* Get flogserver resource which is having the pesister attributes */
            IResource flogserverResource = mPersistSession.GetResourceByPath("RES_CTLRSVC_SETTINGS/RES_FLOGSERVER", out status);
            Dus.Assert(status, "RES_FLOGSERVER not found");
            // Presence is asserted before the read, so a missing setting is reported by its
            // attribute name.
            Dus.Assert(flogserverResource.HasAttribute(Attr.ATTR_FLOG_SERVER_ROOT_FOLDER), "ATTR_FLOG_SERVER_ROOT_FOLDER not found");
            return flogserverResource.GetStringAttribute(Attr.ATTR_FLOG_SERVER_ROOT_FOLDER);
        }

        public Int32 GetServerPort()
        {
            Dus.Trace2("");
            bool status = false;
            /* Get flogserver resource which is having the pesister attributes */
            IResource flogserverResource = mPersistSession.GetResourceByPath("RES_CTLRSVC_SETTINGS/RES_FLOGSERVER", out status);
            Dus.Assert(status, "RES_FLOGSERVER not found");
            Dus.Assert(flogserverResource.HasAttribute(Attr.ATTR_FLOG_SERVER_PORT), "ATTR_FLOG_SERVER_PORT not found");
            // The port is read with GetIntAttribute and returned as a 32-bit integer, not as a
            // string like the other settings.
            return flogserverResource.GetIntAttribute(Attr.ATTR_FLOG_SERVER_PORT);

        }

        /// <summary>
        /// This uses the same lookup-then-assert sequence as GetRootFolder, but reads the
        /// configuration file path attribute.
        /// </summary>
        public string GetConfigurationFilePath() {
            Dus.Trace2("");
            bool status = false;
            /* Get flogserver resource which is having the pesister attributes */
            IResource flogserverResource = mPersistSession.GetResourceByPath("RES_CTLRSVC_SETTINGS/RES_FLOGSERVER", out status);
            Dus.Assert(status, "RES_FLOGSERVER not found");
            Dus.Assert(flogserverResource.HasAttribute(Attr.ATTR_FLOG_SERVER_CONFIGURATION_FILE_PATH), "ATTR_FLOG_SERVER_CONFIGURATION_FILE_PATH not found");
            return flogserverResource.GetStringAttribute(Attr.ATTR_FLOG_SERVER_CONFIGURATION_FILE_PATH);
        }

        /// <summary>
        /// This follows the same sequence again, reading the dprintf folder attribute from the same
        /// resource.
        /// </summary>
        public string GetDprintfFolder()
        {
            Dus.Trace2("");
            bool status = false;
            /* Get flogserver resource which is having the pesister attributes */
            IResource flogserverResource = mPersistSession.GetResourceByPath("RES_CTLRSVC_SETTINGS/RES_FLOGSERVER", out status);
            Dus.Assert(status, "RES_FLOGSERVER not found");
            Dus.Assert(flogserverResource.HasAttribute(Attr.ATTR_FLOG_SERVER_DPRINTF_FOLDER), "ATTR_FLOG_SERVER_DPRINTF_FOLDER not found");
            return flogserverResource.GetStringAttribute(Attr.ATTR_FLOG_SERVER_DPRINTF_FOLDER);
        }
    }
}
