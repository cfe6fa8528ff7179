/*
 * Starts the connector once, as the program's start does, for the tests that drive it through its
 * web server, and stops it after them. The web server listens on the port the start picked.
 */
using System;
using System.Net.Http;
using System.Threading;
using CYSAREX.Connector.Parameters;
using Xunit;

namespace CYSAREX.Connector.Tests.Connector
{
    public class ConnectorFixture : IDisposable
    {
        public HttpClient Http { get; }

        public ConnectorFixture()
        {
            TsConnectorFactory.GetInstance().Start();
            Http = new HttpClient { BaseAddress = new Uri($"http://localhost:{TsConnectorParameters.Port}/") };
        }

        public void Dispose()
        {
            TsConnectorFactory.GetInstance().Stop();
        }

        public static void WaitUntil(Func<bool> condition, string what, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, what);
                Thread.Sleep(100);
            }
        }
    }

    [CollectionDefinition("Connector")]
    public class ConnectorCollection : ICollectionFixture<ConnectorFixture>
    {
    }
}
