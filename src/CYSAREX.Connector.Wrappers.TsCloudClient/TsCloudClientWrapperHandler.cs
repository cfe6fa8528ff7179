/*
 * Exposes the factory's shared wrapper through the same interface and forwards every call to
 * whichever instance the factory holds at that moment. Wrapper is read on each call, so replacing
 * or clearing the factory's instance takes effect at once.
 */
using System;
using System.Collections.Generic;

using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsCloudClient.v1;

namespace CYSAREX.Connector.Wrappers.TsCloudClient
{
    public class TsCloudClientWrapperHandler : ITsCloudClientWrapper
    {
        /// <summary>
        /// Read from parameters, so reading it never creates a wrapper.
        /// </summary>
        public string Host => TsConnectorParameters.TsCloudUri;

        public void Dispose()
        {
            // Disposes the current wrapper and then clears the factory. The next call therefore
            // builds a new TsCloudClientWrapper, which starts its own login loop.
            Wrapper.Dispose();
            TsCloudClientWrapperFactory.SetWrapper(null);
        }

        /// <summary>
        /// Reading this creates the wrapper if none exists yet.
        /// </summary>
        private static ITsCloudClientWrapper Wrapper => TsCloudClientWrapperFactory.GetWrapper();

        public DateTime ConnectionStartUtcTime => Wrapper.ConnectionStartUtcTime;

        public ClientHandlerType ClientType => Wrapper?.ClientType ?? ClientHandlerType.TsCloud;

        public bool IsAuthenticated => Wrapper.IsAuthenticated;
        public bool IsConnected => Wrapper.IsConnected;

        public void DoSyncRequest(DeviceEntity device) => Wrapper.DoSyncRequest(device);

        public LoginOutput DoLogin(LoginEntry login) => Wrapper.DoLogin(login);

        public List<RaceOutput> GetRaces(string enterprise) => Wrapper.GetRaces(enterprise);

        public void GetRewindRequest(DeviceEntity device, DateTime? fromFilter,
            DateTime? toFilter) => Wrapper.GetRewindRequest(device, fromFilter, toFilter);

        public void GetStatus() => Wrapper.GetStatus();

        public void GetTagreads(long skip, long take) => Wrapper.GetTagreads(skip, take);

        public void SetDevice(DeviceEntity device) => Wrapper.SetDevice(device);
        public void SetConnectionId(Guid connectionId) => Wrapper.SetConnectionId(connectionId);

        public void Start()
        {
            Wrapper.Start();
        }
    }
}
