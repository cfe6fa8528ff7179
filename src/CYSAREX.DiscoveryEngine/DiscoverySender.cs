/*
 * Serializes a DiscoveryInfo to ASCII JSON and sends it as one UDP datagram to a broadcast address
 * on the configured port. With no address list it sends once to the limited broadcast address.
 * Otherwise, for each given local IPv4 address, it finds that interface's subnet mask and sends to
 * the subnet's directed broadcast address. Every send opens a new socket and closes it afterwards.
 */
namespace CYSAREX.DiscoveryEngine
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Text;
    
    public class DiscoverySender
    {
        private readonly int _port;

        public DiscoverySender(int port = 8888) => _port = port;

        public void SendInfo(DiscoveryInfo data, List<IPAddress> addresses = null)
        {
            if(addresses == null)
            {
                SendInfo(data, IPAddress.Broadcast);
                return;
            }

            // If an address matches no local interface, this throws partway through, after the
            // earlier addresses have already been sent to.
            addresses.ForEach(x => SendInfo(data, GetBroadcastAddress(x, GetSubnetMask(x))));
        }

        private void SendInfo(DiscoveryInfo data, IPAddress broadcastAddress)
        {
            var sendBytes = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(data));

            var targetEndPoint = new IPEndPoint(broadcastAddress, _port);

            // Binds locally to the target port plus one, for example 8889 for the default 8888, so
            // it differs from the port a receiver on this machine binds.
            var client = new UdpClient(targetEndPoint.Port+1);

            try
            {
                client.Send(sendBytes, sendBytes.Length, targetEndPoint);
            }
            finally
            {
                client.Close();
            }
        }

        private static IPAddress GetBroadcastAddress(IPAddress address, IPAddress subnetMask)
        {
            var ipAdressBytes = address.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            var broadcastAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }

            return new IPAddress(broadcastAddress);
        }

        private static IPAddress GetSubnetMask(IPAddress address)
        {
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Returns the mask of the first IPv4 unicast entry equal to the address, searching
                // all adapters in order.
                foreach (var unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses.Where(t => t.Address.AddressFamily == AddressFamily.InterNetwork).Where(t => address.Equals(t.Address)))
                {
                    return unicastIPAddressInformation.IPv4Mask;
                }
            }
            throw new ArgumentException($"Can't find subnetmask for IP address '{address}'");
        }
    }
}
