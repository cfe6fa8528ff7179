/*
 * An SNTP server (RFC 4330) on a free UDP port of this machine, for one firmware reader that is
 * told the port at login. It answers each client request (mode 3) with this machine's UTC clock
 * (mode 4) and then calls back with the device whose address sent the request, so that device can
 * be marked as synced. The constructor opens the port; Dispose closes it.
 */
namespace CYSAREX.Connector.Wrappers.Sntp
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using Connector.Providers.Device;
    using Connector.Providers.Managers.Device;
    using Logger.Core.Log4netWrapper;

    public class SntpWrapper : IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(SntpWrapper));
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private const int PacketLength = 48;

        private readonly Action<DeviceEntity> _onSynced;
        private readonly UdpClient _udpClient;

        public int Port { get; }

        public SntpWrapper(Action<DeviceEntity> onSynced)
        {
            _onSynced = onSynced;
            // Port 0 lets the system pick a free port; readers on the network reach it on any
            // local address.
            _udpClient = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
            Port = ((IPEndPoint) _udpClient.Client.LocalEndPoint).Port;
            new Thread(Listen) { IsBackground = true, Name = "SNTP " + Port }.Start();
        }

        public void Dispose()
        {
            _udpClient.Close();
        }

        private void Listen()
        {
            while (true)
            {
                var remote = new IPEndPoint(IPAddress.Any, 0);
                byte[] request;
                try
                {
                    request = _udpClient.Receive(ref remote);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset)
                {
                    // Windows reports here that an earlier answer found no listener.
                    continue;
                }
                catch (Exception)
                {
                    // Dispose closed the socket.
                    return;
                }

                var receiveTime = DateTime.UtcNow;
                // Anything other than a client request (mode 3, the low three bits) is dropped.
                if (request.Length < PacketLength || (request[0] & 0x07) != 3)
                {
                    continue;
                }

                try
                {
                    var answer = new byte[PacketLength];
                    // Leap indicator 0, the request's version, mode 4 (server).
                    answer[0] = (byte) ((request[0] & 0x38) | 4);
                    // Stratum 1 with the reference "LOCL": this machine's own clock is the source.
                    answer[1] = 1;
                    // Poll interval copied from the request; precision 2^-10 s. Root delay and
                    // root dispersion stay 0.
                    answer[2] = request[2];
                    answer[3] = unchecked((byte) -10);
                    Encoding.ASCII.GetBytes("LOCL").CopyTo(answer, 12);
                    WriteTimestamp(answer, 16, receiveTime);
                    // Originate timestamp: the request's transmit timestamp, for the client to
                    // match the answer.
                    Array.Copy(request, 40, answer, 24, 8);
                    WriteTimestamp(answer, 32, receiveTime);
                    WriteTimestamp(answer, 40, DateTime.UtcNow);
                    _udpClient.Send(answer, answer.Length, remote);

                    var address = remote.Address.ToString();
                    var device = DeviceManagerFactory.GetManager()
                        .GetDeviceByFilter(x => x.IpAddress?.Contains(address) == true)
                        .FirstOrDefault();
                    if (device != null)
                    {
                        _onSynced(device);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Writes an NTP timestamp: seconds since 1900-01-01 UTC in the high 32 bits, the fraction
        /// of a second in the low 32 bits, big-endian.
        /// </summary>
        private static void WriteTimestamp(byte[] buffer, int offset, DateTime utc)
        {
            var ticks = (utc - NtpEpoch).Ticks;
            var seconds = (ulong) (ticks / TimeSpan.TicksPerSecond);
            var fraction = (ulong) (ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond;
            var value = (seconds << 32) | fraction;
            for (var i = 7; i >= 0; i--)
            {
                buffer[offset + i] = (byte) value;
                value >>= 8;
            }
        }
    }
}
