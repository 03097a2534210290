/*
 * Checks PersistClient's getters against settings files written for each test. WithSettings writes
 * a temporary XML file under RES_CTLRSVC_SETTINGS, points PERSIST_SETTINGS at it and registers the
 * client again, and Dispose clears the variable after each test.
 */
using System;
using System.IO;
using Ixvera.Ctlrsvc.Flogserver;
using Xunit;

namespace Flogserver.Tests
{
    public class PersistClientTests : IDisposable
    {
        private static PersistClient WithSettings(string flogserver)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, $"<RES_CTLRSVC_SETTINGS>{flogserver}</RES_CTLRSVC_SETTINGS>");
            Environment.SetEnvironmentVariable("PERSIST_SETTINGS", file);
            PersistClient.Instance().OnInfraRegister();
            return PersistClient.Instance();
        }

        public void Dispose() => Environment.SetEnvironmentVariable("PERSIST_SETTINGS", null);

        [Fact]
        public void GettersReturnTheSettings()
        {
            PersistClient persistClient = WithSettings("<RES_FLOGSERVER ATTR_FLOG_SERVER_ROOT_FOLDER='r' ATTR_FLOG_SERVER_PORT='12'" +
                " ATTR_FLOG_SERVER_CONFIGURATION_FILE_PATH='c' ATTR_FLOG_SERVER_DPRINTF_FOLDER='d' />");

            Assert.Equal("r", persistClient.GetRootFolder());
            Assert.Equal(12, persistClient.GetServerPort());
            Assert.Equal("c", persistClient.GetConfigurationFilePath());
            Assert.Equal("d", persistClient.GetDprintfFolder());
        }

        [Fact]
        public void MissingResourceOrAttributeAsserts()
        {
            PersistClient persistClient = WithSettings("");
            Assert.Equal("RES_FLOGSERVER not found", Assert.ThrowsAny<Exception>(persistClient.GetRootFolder).Message);

            // This relies on Instance() returning the same client that persistClient already
            // holds. The port look-up then reads the new file, which has a root folder but no
            // port.
            WithSettings("<RES_FLOGSERVER ATTR_FLOG_SERVER_ROOT_FOLDER='r' />");
            Assert.Equal("ATTR_FLOG_SERVER_PORT not found", Assert.ThrowsAny<Exception>(() => persistClient.GetServerPort()).Message);
        }
    }
}
