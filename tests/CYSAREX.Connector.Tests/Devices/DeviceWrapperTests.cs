/*
 * The firmware and TsRex client wrappers, run through their handlers against the device stand-ins
 * (stubs/devices: a firmware reader on 127.0.0.2:80, a TsRex reader on 127.0.0.3:81, started
 * before the tests): login, reads and status given to the stand-in and raised as events, a rewind
 * paged to its end, and a firmware sync that comes back through the connector's SNTP responder.
 * Each test gives its own chips and its own device, and listens only for that device's events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Wrappers.TsFirmwareClient;
using CYSAREX.Connector.Wrappers.TsRexClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CYSAREX.Connector.Tests.Devices
{
    public class DeviceWrapperTests
    {
        private const string FirmwareHost = "127.0.0.2";
        private const string TsRexHost = "127.0.0.3";
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
        private static readonly HttpClient Http = new HttpClient();
        private static long _chip = DateTime.UtcNow.Ticks % 1000000000;

        [Fact]
        public void FirmwareWrapperLogsInAndRaisesReadsAndStatus()
        {
            var device = NewDevice(FirmwareHost);
            var chip = NextChip();
            var temperature = (int) (chip % 50);
            var authorized = new TaskCompletionSource<TsFirmwareEvents.AuthorizeReceivedArguments>();
            var read = new TaskCompletionSource<TsFirmwareClient.v1.TagReadItem>();
            var status = new TaskCompletionSource<TsFirmwareClient.v1.StatusOutput>();
            EventHandler<TsFirmwareEvents.AuthorizeReceivedArguments> onAuthorize = (s, e) => { if (e.Device == device) authorized.TrySetResult(e); };
            EventHandler<TsFirmwareEvents.TagReadsReceivedArguments> onReads = (s, e) =>
            {
                var item = e.Result.FirstOrDefault(x => x.TagRead?.Chip == chip);
                if (e.Device == device && item != null) read.TrySetResult(item);
            };
            EventHandler<TsFirmwareEvents.StatusReceivedArguments> onStatus = (s, e) =>
            {
                if (e.Device == device && e.Result.Status.TryGetValue("tempCpu", out var item) && (int) JObject.Parse(item.StatusValue)["Value"] == temperature) status.TrySetResult(e.Result);
            };
            TsFirmwareEvents.OnAuthorizeReceived += onAuthorize;
            TsFirmwareEvents.OnTagReadsReceived += onReads;
            TsFirmwareEvents.OnStatusReceived += onStatus;
            var handler = new TsFirmwareClientWrapperHandler(FirmwareHost, Guid.NewGuid());
            try
            {
                handler.SetDevice(device);
                Assert.Equal(TsFirmwareClient.v1.DeviceInfoTsModelType._1, Await(authorized, "login").DeviceInfo.Type);
                Assert.True(handler.IsAuthenticated);

                Command(FirmwareHost, 80, chip + " 1 3", "temp cpu " + temperature);
                handler.Start();

                var received = Await(read, "read");
                Assert.Equal(3, received.TagRead.Antena);
                Assert.Equal(1, received.TagRead.ReadType);
                Assert.True(received.Pointer > 0);
                Await(status, "status");
            }
            finally
            {
                TsFirmwareEvents.OnAuthorizeReceived -= onAuthorize;
                TsFirmwareEvents.OnTagReadsReceived -= onReads;
                TsFirmwareEvents.OnStatusReceived -= onStatus;
                handler.Dispose();
            }
        }

        [Fact]
        public void TsRexWrapperLogsInAndRaisesReadsAndStatus()
        {
            var device = NewDevice(TsRexHost);
            var chip = NextChip();
            var level = (int) (chip % 100);
            var authorized = new TaskCompletionSource<TsRexEvents.AuthorizeReceivedArguments>();
            var read = new TaskCompletionSource<TsRexClient.v1.TagReadItem>();
            var status = new TaskCompletionSource<TsRexClient.v1.StatusOutput>();
            EventHandler<TsRexEvents.AuthorizeReceivedArguments> onAuthorize = (s, e) => { if (e.Device == device) authorized.TrySetResult(e); };
            EventHandler<TsRexEvents.TagReadsReceivedArguments> onReads = (s, e) =>
            {
                var item = e.Result.FirstOrDefault(x => x.TagRead?.Chip == chip);
                if (e.Device == device && item != null) read.TrySetResult(item);
            };
            EventHandler<TsRexEvents.StatusReceivedArguments> onStatus = (s, e) =>
            {
                if (e.Device == device && e.Result.Status.TryGetValue("_tsrex_battery", out var item) && (int) JObject.Parse(item.StatusValue)["Level"] == level) status.TrySetResult(e.Result);
            };
            TsRexEvents.OnAuthorizeReceived += onAuthorize;
            TsRexEvents.OnTagReadsReceived += onReads;
            TsRexEvents.OnStatusReceived += onStatus;
            var handler = new TsRexClientWrapperHandler(TsRexHost, Guid.NewGuid());
            try
            {
                handler.SetDevice(device);
                Assert.Equal(TsRexClient.v1.DeviceType._20, Await(authorized, "login").DeviceInfo.Type);

                Command(TsRexHost, 81, chip + " 2", "battery " + level + " 0");
                handler.Start();

                Assert.Equal(2, Await(read, "read").TagRead.ReadType);
                Await(status, "status");
            }
            finally
            {
                TsRexEvents.OnAuthorizeReceived -= onAuthorize;
                TsRexEvents.OnTagReadsReceived -= onReads;
                TsRexEvents.OnStatusReceived -= onStatus;
                handler.Dispose();
            }
        }

        [Fact]
        public void FirmwareRewindIsPagedToItsEnd()
        {
            var device = NewDevice(FirmwareHost);
            var chips = new[] { NextChip(), NextChip() };
            var from = DateTime.UtcNow.AddSeconds(-5);
            var opened = new TaskCompletionSource<TsFirmwareClient.v1.RewindPostOutput>();
            EventHandler<TsFirmwareEvents.RewindRequestCompleteReceivedArguments> onRewind = (s, e) => { if (e.Device == device) opened.TrySetResult(e.Result); };
            TsFirmwareEvents.OnRewindRequestCompleteReceived += onRewind;
            var handler = new TsFirmwareClientWrapperHandler(FirmwareHost, Guid.NewGuid());
            try
            {
                handler.SetDevice(device);
                Command(FirmwareHost, 80, chips.Select(x => x + " 1 1").ToArray());
                WaitUntil(() => handler.IsAuthenticated);

                handler.DoRewindRequest(from, DateTime.UtcNow.AddSeconds(5));
                var continuationToken = Await(opened, "rewind").ContinuationToken.Value;

                var rewound = new List<long?>();
                TsFirmwareClient.v1.RewindGetOutput page;
                do
                {
                    page = handler.GetRewindRequest(continuationToken);
                    Assert.Equal(page.Data.Count, page.TotalCount);
                    rewound.AddRange(page.Data.Select(x => x.Chip));
                } while (page.ContinuationToken != null);

                Assert.Contains(chips[0], rewound);
                Assert.Contains(chips[1], rewound);
            }
            finally
            {
                TsFirmwareEvents.OnRewindRequestCompleteReceived -= onRewind;
                handler.Dispose();
            }
        }

        [Fact]
        public void FirmwareSyncRequestIsAnsweredThroughTheSntpResponder()
        {
            // The SNTP responder finds the device by the address the reader's query comes from.
            // The wrapper is given no device, so an event with this device comes only that way,
            // not from the HTTP fallback.
            var device = NewDevice(FirmwareHost);
            DeviceManagerFactory.GetManager().AddDevice(device);
            var synced = new TaskCompletionSource<bool>();
            EventHandler<TsFirmwareEvents.SyncCompleteReceivedArguments> onSync = (s, e) => { if (e.Device == device) synced.TrySetResult(true); };
            TsFirmwareEvents.OnSyncCompleteReceived += onSync;
            var handler = new TsFirmwareClientWrapperHandler(FirmwareHost, Guid.NewGuid());
            try
            {
                WaitUntil(() => handler.IsAuthenticated);

                handler.DoSync();

                Assert.True(Await(synced, "sync"));
            }
            finally
            {
                TsFirmwareEvents.OnSyncCompleteReceived -= onSync;
                handler.Dispose();
                DeviceManagerFactory.GetManager().RemoveDevice(device.Id);
            }
        }

        private static DeviceEntity NewDevice(string host)
        {
            return new DeviceEntity(Guid.NewGuid(), Guid.NewGuid(), new List<string> { host });
        }

        private static long NextChip()
        {
            return Interlocked.Increment(ref _chip);
        }

        /// <summary>
        /// Gives the stand-in reads and status values through its control path.
        /// </summary>
        private static void Command(string host, int port, params string[] lines)
        {
            var response = Http.PostAsync($"http://{host}:{port}/stub/command", new StringContent(string.Join("\n", lines))).Result;
            Assert.True(response.IsSuccessStatusCode, "stand-in refused: " + string.Join(" | ", lines));
        }

        private static T Await<T>(TaskCompletionSource<T> source, string what)
        {
            Assert.True(source.Task.Wait(Timeout), what + " not raised");
            return source.Task.Result;
        }

        private static void WaitUntil(Func<bool> condition)
        {
            var end = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Thread.Sleep(100);
            }
        }
    }
}
