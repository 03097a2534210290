// Stand-in for the controller's logging service: each line read from standard input is one
// logging-to-disk request to every registered logging client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Ixvera.IFace.Logi
{
    public interface ILoggingToDiskReplyHandler
    {
        void Done();
    }

    public interface ILoggingClient
    {
        void LoggingToDisk(ILoggingToDiskReplyHandler replyHandler);
    }

    public interface IServerSession
    {
        void RegisterLoggingClient(ILoggingClient client);
        void UnregisterClient();
    }

    public interface ILog
    {
        IServerSession RegisterClient(string name);
    }

    public static class LogConnector
    {
        public static readonly LogService Service = new LogService();

        public static ILog Connect() => Service;
    }

    public class LogService : ILog, ILoggingToDiskReplyHandler
    {
        private readonly List<(Session Session, ILoggingClient Client)> mClients = new List<(Session, ILoggingClient)>();
        private Thread mReader;
        public int Replies;

        public IServerSession RegisterClient(string name) => new Session { Service = this };

        public void RequestLoggingToDisk()
        {
            ILoggingClient[] clients;
            lock (mClients) clients = mClients.Select(entry => entry.Client).ToArray();
            foreach (ILoggingClient client in clients)
            {
                client.LoggingToDisk(this);
            }
        }

        public void Done()
        {
            Interlocked.Increment(ref Replies);
            Console.WriteLine("Logging to disk done");
        }

        private class Session : IServerSession
        {
            public LogService Service;

            public void RegisterLoggingClient(ILoggingClient client)
            {
                lock (Service.mClients)
                {
                    Service.mClients.Add((this, client));
                    if (Service.mReader != null) return;
                    Service.mReader = new Thread(() => { while (Console.ReadLine() != null) Service.RequestLoggingToDisk(); });
                    Service.mReader.IsBackground = true;
                    Service.mReader.Start();
                }
            }

            public void UnregisterClient()
            {
                lock (Service.mClients) Service.mClients.RemoveAll(entry => entry.Session == this);
            }
        }
    }
}
