/*
 * The cloud wrapper, run from its handler, against the cloud stand-in (stubs/cloud) at the
 * telrinex.server.url.connector setting: a refused login, which the remote wrapper turns into a
 * failed login. Login, races and connection run through the connector's routes in
 * Connector/RemoteTests.cs.
 */
using System;
using CYSAREX.Connector.TsCloudClient.v1;
using CYSAREX.Connector.Wrappers.TsCloudClient;
using Xunit;

namespace CYSAREX.Connector.Tests.Cloud
{
    public class TsCloudClientWrapperTests
    {
        [Fact]
        public void RefusedLoginThrowsWithItsStatusCode()
        {
            var handler = new TsCloudClientWrapperHandler();

            var e = Assert.ThrowsAny<Exception>(() => handler.DoLogin(new LoginEntry { Email = "timer@demo.example", Pass = "" }));

            Assert.Equal("401", Assert.IsType<SwaggerException>(e.InnerException).StatusCode);
        }
    }
}
