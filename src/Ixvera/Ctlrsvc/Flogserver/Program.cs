/*
 * Starts Flogserver's three clients and keeps them running until Ctrl+C or SIGINT. Each client
 * registers with its service, the OS and logging clients then connect, the firewall rules are
 * opened and the served address and paths are traced. The main thread then blocks, and when it
 * wakes it closes the firewall and disconnects the clients in the reverse of their registration
 * order.
 */
using System;
using System.Threading;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Ctlrsvc.Flogserver
{
    /// <summary>
    /// Starts Flogserver's clients and runs until Ctrl+C.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            ManualResetEventSlim stop = new ManualResetEventSlim();
            // Setting e.Cancel stops the runtime from ending the process, so Main wakes from
            // stop.Wait and runs the teardown.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };

            PersistClient persistClient = PersistClient.Instance();
            CosClient cosClient = CosClient.Instance();
            LogClient logClient = LogClient.Instance();
            persistClient.OnInfraRegister();
            cosClient.OnInfraRegister();
            logClient.OnInfraRegister();
            cosClient.OnConnect();
            logClient.callBack = () => Dus.Trace2("Snapshot taken");
            logClient.OnConnect();
            cosClient.EnableFirewallForFlogserver();
            Dus.Trace2($"Serving {cosClient.GetEngineInterfaceIP()}:{persistClient.GetServerPort()}, " +
                       $"root folder {persistClient.GetRootFolder()}, " +
                       $"configuration file {persistClient.GetConfigurationFilePath()}, " +
                       $"dprintf folder {persistClient.GetDprintfFolder()}");

            stop.Wait();
            // The firewall control is valid only while the clients stay registered.
            cosClient.DisableFirewallForFlogserver();
            logClient.OnDisconnect();
            cosClient.OnDisconnect();
            persistClient.OnDisconnect();
        }
    }
}
