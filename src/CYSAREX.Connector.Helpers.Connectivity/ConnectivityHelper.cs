/*
 * Sends ICMP pings to answer reachability questions. The internet check pings one server drawn at
 * random from the configured list. Address checks go through a retry loop that repeats a single
 * guarded ping until one succeeds or the attempts run out.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using CYSAREX.Connector.Parameters;

namespace CYSAREX.Connector.Helpers.Connectivity
{
    public static class ConnectivityHelper
    {
        private static string[] PingServers => TsConnectorParameters.PingServers;

        /// <summary>
        /// Each read draws a fresh index, so two reads can name different servers.
        /// </summary>
        private static string RandPingServer => PingServers[new Random().Next(PingServers.Length)];

        public static bool CheckInternetAccess()
        {
            return DoPing(RandPingServer, 150);
        }

        public static bool CheckAccess(string ipAddress, int timeout = 150, int retries = 1)
        {
            return DoPing(ipAddress, timeout, retries);
        }

        public static bool CheckAccess(IPAddress ipAddress, int timeout = 150, int retries = 1)
        {
            return DoPing(ipAddress.ToString(), timeout, retries);
        }

        /// <summary>
        /// One attempt: any exception or non-success status, such as a timeout after the given
        /// milliseconds, yields false.
        /// </summary>
        private static bool DoPing(string ipAddress, int timeout)
        {
            using (var ping = new Ping())
            {
                try
                {
                    var reply = ping.Send(ipAddress, timeout);
                    return reply != null && reply.Status == IPStatus.Success;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private static bool DoPing(string ipAddress, int timeout, int retries)
        {
            var success = false;
            // With retries of 3, a failed first ping and a successful second stop after two
            // attempts; retries of zero or less return false without pinging.
            for (var retry = 0; retry < retries && !success; retry++) 
                success = success || DoPing(ipAddress, timeout);
            return success;
        }
    }
}
