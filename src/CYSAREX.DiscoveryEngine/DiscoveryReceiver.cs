/*
 * Listens on a UDP port for discovery datagrams and passes each decoded DiscoveryInfo to a
 * callback. The constructor binds the port and starts the first asynchronous receive. Each
 * completion decodes the bytes as ASCII JSON, reports the result or the error, and then queues the
 * next receive, which forms a continuous loop.
 */
namespace CYSAREX.DiscoveryEngine
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using Newtonsoft.Json;

    public class DiscoveryReceiver
    {
        private readonly UdpClient _socket;
        private readonly int _port;
        private readonly Action<DiscoveryInfo> _onDiscoveryInfoReceived;
        private readonly Action<string, Exception> _onDiscoveryInfoException;

        public DiscoveryReceiver(int port = 8888, Action<DiscoveryInfo> onDiscoveryInfoReceived = null, Action<string, Exception> onDiscoveryInfoException = null)
        {
            _port = port;
            _onDiscoveryInfoException = onDiscoveryInfoException;
            _onDiscoveryInfoReceived = onDiscoveryInfoReceived;

            // Binding throws here if another socket already holds the port.
            _socket = new UdpClient(_port);

            _socket.BeginReceive(new AsyncCallback(ReceiveCallback), _socket);
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            var client = (UdpClient)ar.AsyncState;

            var endPoint = new IPEndPoint(IPAddress.Any, 0);

            var receiveBytes = client.EndReceive(ar, ref endPoint);

            // This returns before the try block, so its finally never runs: an empty datagram, or
            // a missing success callback, queues the next receive here before returning.
            if (receiveBytes.Length == 0 || _onDiscoveryInfoReceived == null)
            {
                _socket.BeginReceive(new AsyncCallback(ReceiveCallback), _socket);
                return;
            }

            // Declared outside the try so the error callback gets the raw text, or an empty string
            // if conversion failed.
            var rawString = string.Empty;

            try
            {
                rawString = Encoding.ASCII.GetString(receiveBytes);
                var data = JsonConvert.DeserializeObject<DiscoveryInfo>(rawString);

                _onDiscoveryInfoReceived.Invoke(data);
            }
            catch (Exception ex)
            {
                _onDiscoveryInfoException?.Invoke(rawString, ex);
            }
            finally
            {
                // Re-arming in finally keeps the loop going even when decoding or the success
                // callback throws.
                _socket.BeginReceive(new AsyncCallback(ReceiveCallback), _socket);
            }
        }
    }
}
