// Stand-in for the controller's OS service: the firewall rules are kept in memory; the ENGINE adapter
// is this machine's network interface named by ENGINE_ADAPTER, lo where it is unset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Ixvera.IFace.Cosi
{
    public enum FirewallRule { FLOGSERVER_MASTER, FLOGSERVER_SECONDARY }

    public enum NetworkUsage { ENGINE }

    public class AdapterIpV4Settings
    {
        public bool HasAddress;
        public string Address;
    }

    public interface IFirewall
    {
        void EnableRule(FirewallRule rule);
        void DisableRule(FirewallRule rule);
    }

    public interface IServerSession
    {
        IFirewall GetFirewallControl();
        AdapterIpV4Settings GetAdapterIpV4Settings(NetworkUsage usage);
        void UnregisterClient();
    }

    public interface ICos
    {
        IServerSession RegisterClient(string name);
    }

    public static class CosConnector
    {
        public static readonly CosService Service = new CosService();

        public static ICos Connect() => Service;
    }

    public class CosService : ICos, IServerSession, IFirewall
    {
        public readonly HashSet<FirewallRule> EnabledRules = new HashSet<FirewallRule>();

        public IServerSession RegisterClient(string name) => this;

        public void UnregisterClient() { }

        public IFirewall GetFirewallControl() => this;

        public void EnableRule(FirewallRule rule) => EnabledRules.Add(rule);

        public void DisableRule(FirewallRule rule) => EnabledRules.Remove(rule);

        public AdapterIpV4Settings GetAdapterIpV4Settings(NetworkUsage usage)
        {
            string adapter = Environment.GetEnvironmentVariable("ENGINE_ADAPTER") ?? "lo";
            string address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.Name == adapter)
                .SelectMany(nic => nic.GetIPProperties().UnicastAddresses)
                .Where(unicast => unicast.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(unicast => unicast.Address.ToString())
                .FirstOrDefault();
            return new AdapterIpV4Settings { HasAddress = address != null, Address = address };
        }
    }
}
