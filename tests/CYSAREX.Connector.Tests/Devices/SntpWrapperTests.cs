/*
 * The connector's SNTP responder answering a client query with this machine's clock.
 */
using System;
using System.Net;
using System.Net.Sockets;
using CYSAREX.Connector.Wrappers.Sntp;
using Xunit;

namespace CYSAREX.Connector.Tests.Devices
{
    public class SntpWrapperTests
    {
        [Fact]
        public void AnswersAClientQueryWithThisMachinesTime()
        {
            // The client binds to port 0, so the system picks a free loopback port for it.
            using (var responder = new SntpWrapper(device => { }))
            using (var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Receive throws after five seconds without an answer, so the test fails instead
                // of hanging.
                client.Client.ReceiveTimeout = 5000;
                // Version 4, mode 3 (client), with a transmit timestamp the answer must echo.
                var query = new byte[48];
                query[0] = 0x23;
                var transmit = new byte[] { 0xE0, 1, 2, 3, 4, 5, 6, 7 };
                transmit.CopyTo(query, 40);

                client.Send(query, query.Length, new IPEndPoint(IPAddress.Loopback, responder.Port));
                var remote = new IPEndPoint(IPAddress.Any, 0);
                var answer = client.Receive(ref remote);

                Assert.Equal(48, answer.Length);
                // Version 4 with mode 4, the server mode, in the same first-byte layout as the
                // query.
                Assert.Equal(0x24, answer[0]);
                // The answer's originate field, bytes 24 to 31, must hold the query's transmit
                // timestamp unchanged.
                Assert.Equal(transmit, new ArraySegment<byte>(answer, 24, 8));
                // Bytes 40 to 43 are the big-endian whole seconds of the answer's transmit
                // timestamp, counted from 1900 UTC.
                var seconds = (uint) (answer[40] << 24 | answer[41] << 16 | answer[42] << 8 | answer[43]);
                var sent = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
                // Dropping the fraction puts sent up to a second before the answer's real time,
                // and the bounds allow for that plus a short delay.
                Assert.InRange((DateTime.UtcNow - sent).TotalSeconds, -1, 2);
            }
        }
    }
}
