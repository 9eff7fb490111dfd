/*
 * Sends ASCII text as UDP datagrams to the broadcast address of each IPv4 address this host has,
 * always on port 10006. The constructor resolves the host's IPv4 addresses through DNS and finds
 * each one's subnet mask among the network interfaces. It turns each address and mask into a
 * broadcast address and opens one connected UdpClient per address. send then pushes the same bytes
 * through every client, so each datagram goes out once per local network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Common.Tools
{
    public class UDPSender 
    {
        readonly IEnumerable<string> broadcasts;
        readonly IEnumerable<UdpClient> clients;

        public UDPSender() 
        {
            // ToList runs the DNS and interface lookups once, so the constructor and the client
            // loop see the same list.
            broadcasts = getBroadCastAddresses().ToList();
            var clients = new List<UdpClient>();
            foreach (var broadcast in broadcasts)
            {
                var client = new UdpClient();
                client.EnableBroadcast = true;
                // Connect fixes the default remote endpoint, which is why send can call Send
                // without naming a target.
                client.Connect(new IPEndPoint(System.Net.IPAddress.Parse(broadcast), 10006));
                clients.Add(client);
            }
            this.clients = clients;
        }

		public bool Exiting { get; set; }
        public void send(string data) 
        {
            // ASCII encoding turns any character outside 0–127 into '?', so non-ASCII text reaches
            // the receivers altered.
            var bytes = Encoding.ASCII.GetBytes(data);
            foreach (var client in clients)
            {
                client.Send(bytes, bytes.Length);
            }
        }

        string getBroadCastAddress()
        {
            IPAddress localIP = Dns.GetHostEntry(Dns.GetHostName()).AddressList
            .FirstOrDefault(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            IPAddress localMask = GetSubnetMask(localIP);

            string[] pars = localIP.ToString().Split('.');
            string[] masks = localMask.ToString().Split('.');
            string broadcast =
                (int.Parse(pars[0]) | (255 - int.Parse(masks[0]))) + "." +
                (int.Parse(pars[1]) | (255 - int.Parse(masks[1]))) + "." +
                (int.Parse(pars[2]) | (255 - int.Parse(masks[2]))) + "." +
                (int.Parse(pars[3]) | (255 - int.Parse(masks[3])));
            return broadcast;
        }

        IEnumerable<string> getBroadCastAddresses()
        {
            var ret = new List<string>();
            IEnumerable<IPAddress> localIPs = Dns.GetHostEntry(Dns.GetHostName()).AddressList
            .Where(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            foreach (var localIP in localIPs) 
            {
                IPAddress localMask = GetSubnetMask(localIP);

                string[] pars = localIP.ToString().Split('.');
                string[] masks = localMask.ToString().Split('.');
                string broadcast =
                    (int.Parse(pars[0]) | (255 - int.Parse(masks[0]))) + "." +
                    (int.Parse(pars[1]) | (255 - int.Parse(masks[1]))) + "." +
                    (int.Parse(pars[2]) | (255 - int.Parse(masks[2]))) + "." +
                    (int.Parse(pars[3]) | (255 - int.Parse(masks[3])));
                ret.Add(broadcast);
            }
            return ret;
        }

        /// <summary>
        /// Returns the IPv4 mask of the first adapter address that exactly equals the given one. If
        /// nothing matches it throws, and in the constructor that stops the sender from being
        /// built.
        /// </summary>
        public IPAddress GetSubnetMask(IPAddress address)
        {
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (System.Net.NetworkInformation.UnicastIPAddressInformation unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(unicastIPAddressInformation.Address))
                        {
                            return unicastIPAddressInformation.IPv4Mask;
                        }
                    }
                }
            }
            throw new ArgumentException(string.Format("Can't find subnetmask for IP address '{0}'", address));
        }
    }
}
