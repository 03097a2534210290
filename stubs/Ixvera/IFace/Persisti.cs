// Stand-in for the controller's settings service: the settings are an XML file, the one named by
// PERSIST_SETTINGS, else Settings.xml beside the program, read again at each look-up.
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Ixvera.IFace.Persisti
{
    public enum Attr
    {
        ATTR_FLOG_SERVER_ROOT_FOLDER,
        ATTR_FLOG_SERVER_PORT,
        ATTR_FLOG_SERVER_CONFIGURATION_FILE_PATH,
        ATTR_FLOG_SERVER_DPRINTF_FOLDER
    }

    public interface IResource
    {
        bool HasAttribute(Attr attr);
        string GetStringAttribute(Attr attr);
        Int32 GetIntAttribute(Attr attr);
    }

    public interface IServerSession
    {
        IResource GetResourceByPath(string path, out bool status);
        void UnregisterClient();
    }

    public interface IPersist
    {
        IServerSession RegisterClient(string name);
    }

    public static class PersistConnector
    {
        public static IPersist Connect() => new PersistService();
    }

    public class PersistService : IPersist, IServerSession
    {
        public IServerSession RegisterClient(string name) => this;

        public void UnregisterClient() { }

        public IResource GetResourceByPath(string path, out bool status)
        {
            string file = Environment.GetEnvironmentVariable("PERSIST_SETTINGS")
                ?? Path.Combine(AppContext.BaseDirectory, "Settings.xml");
            XContainer element = XDocument.Load(file);
            foreach (string name in path.Split('/'))
            {
                element = element?.Element(name);
            }
            status = element != null;
            return status ? new Resource((XElement)element) : null;
        }

        private class Resource : IResource
        {
            private readonly XElement mElement;

            public Resource(XElement element) { mElement = element; }

            public bool HasAttribute(Attr attr) => mElement.Attribute(attr.ToString()) != null;

            public string GetStringAttribute(Attr attr) => mElement.Attribute(attr.ToString()).Value;

            public Int32 GetIntAttribute(Attr attr) => Int32.Parse(GetStringAttribute(attr), CultureInfo.InvariantCulture);
        }
    }
}
