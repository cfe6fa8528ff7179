/*
 * Keeps one connection to the cloud service through the v1Client. The constructor starts a
 * one-second loop that calls Authorize until a token is stored, or until Dispose ends it. It then
 * marks the connection's handshake complete and stops itself. Authorize also rebuilds the
 * tag-read sequence manager, which Start's 200 ms poll needs before it asks for tag reads. Poll and
 * request results are not returned; they are raised as TsCloudEvents tagged with the id from
 * SetConnectionId, so that id should be set before authorization succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Helpers.Sequence;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.RemoteSession;
using CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration;
using CYSAREX.Connector.TsCloudClient.v1;

using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Wrappers.TsCloudClient
{
    public class TsCloudClientWrapper : BaseClientWrapper, ITsCloudClientWrapper
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(TsCloudClientWrapper));

        private readonly v1Client _client;
        /// <summary>
        /// Empty means not signed in. IsAuthenticated and every polled service call depend on it,
        /// and ClearAuthFunc resets it to empty.
        /// </summary>
        private string _token = string.Empty;
        /// <summary>
        /// Null until the first successful Authorize, and Start skips tag reads while it is null.
        /// </summary>
        private CachedSequenceManager _tagReadSequenceManager;
        private IDisposable _taskDisposable;
        /// <summary>
        /// The login loop, ended by its own first success or by Dispose.
        /// </summary>
        private IDisposable _loginDisposable;
        /// <summary>
        /// Set while a poll tick's body runs; a tick that arrives in that time does nothing.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Countdown of poll ticks between status requests; see Start.
        /// </summary>
        private int _iterations;

        private Guid _connectionId;
        public DateTime ConnectionStartUtcTime { get; }

        public TsCloudClientWrapper()
        {
            _client = new v1Client { BaseUrl = TsConnectorParameters.TsCloudUri };
            // Set once per instance and sent with every access request.
            ConnectionStartUtcTime = DateTime.UtcNow;
            AuthorizeFunc = Authorize;
            IsAuthenticatedFunc = () => IsAuthenticated;
            ClearAuthFunc = () => _token = string.Empty;

            // Kept in a field so that the callback and Dispose can end the subscription.
            _loginDisposable = Observable
                .Interval(TimeSpan.FromSeconds(1))
                .Subscribe(l =>
                {
                    // Failures are swallowed so the loop keeps retrying every second, and so does
                    // the early return while race code or user is still empty.
                    try
                    {
                        Authorize();
                    }
                    // ReSharper disable once EmptyGeneralCatchClause
                    catch
                    {
                    }

                    if (IsAuthenticated)
                    {
                        // Uses the value _connectionId holds at this tick.
                        ConnectionManagerFactory
                            .GetManager()
                            .GetConnection(_connectionId)
                            .HandShakeComplete();

                        // Stops the retry loop after the first success. A later token loss through
                        // ClearAuthFunc does not restart it here.
                        _loginDisposable?.Dispose();
                    }
                });
        }

        public void Dispose()
        {
            // Stops the poll timer and the login loop, which would otherwise go on for a removed
            // connection.
            _taskDisposable?.Dispose();
            _loginDisposable?.Dispose();
        }

        public string Host => _client.BaseUrl;

        public bool IsConnected => Connected;

        public bool IsAuthenticated => !string.IsNullOrWhiteSpace(_token);

        public ClientHandlerType ClientType => ClientHandlerType.TsCloud;

        public void GetTagreads(
             long skip,
             long take)
        {
            Caller(() => _client.TagReadGetAsync(_token, null, skip, take),
                exception =>
                {
                    // Any failure of the tag-read call counts as a lost connection, as in
                    // GetStatus, while rewind and sync failures are only logged.
                    TsCloudEvents.RaiseConnectionLost();
                    Logger.Error(exception);
                },
                result =>
                {
                    // A null result becomes an empty list, so every successful call raises the
                    // event.
                    var items = result?.ToList() ?? new List<TagReadItem>();

                    var guid = _connectionId;

                    TsCloudEvents.RaiseTagReadsReceived(new TsCloudEvents.TagReadsReceivedArguments(items, _tagReadSequenceManager, guid));
                });
        }

        public void GetStatus()
        {
            Caller(() => _client.StatusGetAsync(_token, null),
                exception =>
                {
                    TsCloudEvents.RaiseConnectionLost();
                    Logger.Error(exception);
                },
                result =>
                {
                    var guid = _connectionId;
                    var items = result?.ToList() ?? new List<DeviceStatusItem>();

                    TsCloudEvents.RaiseStatusReceived(new TsCloudEvents.StatusReceivedArguments(items, guid));
                });
        }


        public void GetRewindRequest(DeviceEntity device, DateTime? fromFilter, DateTime? toFilter)
        {
            // The timing point name, device unique id and device name identify the device, and
            // null date filters are passed on unchanged.
            Caller(() => _client.RewindRequestGetAsync(
                    _token,
                    null,
                    device.OriginalTimingPointInfo.Name,
                    device.DeviceInfo.UniqueId,
                    device.DeviceInfo.Name,
                    fromFilter,
                    toFilter),
                    exception => Logger.Error(exception),
                    result =>
                  {
                      var guid = _connectionId;
                      TsCloudEvents
                          .RaiseRewindRequestCompleteReceived(
                              new TsCloudEvents.RewindRequestCompleteReceivedArguments(
                                  result,
                                  device,
                                  guid));
                  });
        }

        public void DoSyncRequest(DeviceEntity device)
        {
            // The sync call's completion callback takes no result, so the event carries only the
            // device and connection id.
            Caller(() => _client.SyncRequestPostAsync(
                    _token,
                    new SyncRequestEntry
                    {
                        Name = device.DeviceInfo.Name,
                        UniqueId = device.DeviceInfo.UniqueId,
                        Type = (SyncRequestEntryType)device.DeviceInfo.Type
                    },
                    null),
                    exception => Logger.Error(exception),
                    () =>
                  {
                      var guid = _connectionId;
                      TsCloudEvents
                          .RaiseSyncRequestCompleteReceived(
                              new TsCloudEvents.SyncRequestCompleteReceivedArguments(
                                  device, guid));
                  });
        }

        private void Authorize()
        {
            try
            {
                var remoteRaceCode = RemoteSessionManagerFactory
                    .GetManager()
                    .GetRemoteSessionInfo()
                    .RemoteRaceCode;

                var zenvovikUser = ZenvovikConfigurationManagerFactory
                    .GetManager()
                    .GetConfiguration()
                    .SmUser;

                // Without both values there is nothing to sign in with. Returning leaves the token
                // empty, so the login loop tries again on its next tick.
                if (string.IsNullOrWhiteSpace(remoteRaceCode) ||
                    string.IsNullOrWhiteSpace(zenvovikUser))
                    return;

                // GetResult blocks the calling thread until the service answers, and throws the
                // service's own exception, so a refusal reaches the catch below.
                var output = _client.TsConnectorAccessGetAsync(
                        null,
                        remoteRaceCode,
                        Environment.OSVersion.VersionString,
                        Environment.MachineName + "\\" + Environment.UserName,
                        zenvovikUser,
                        TsConnectorParameters.Version,
                        ConnectionStartUtcTime)
                    .GetAwaiter().GetResult();

                _token = output.Token;

                // A new manager replaces any earlier one, so each successful authorization starts
                // the sequence state afresh.
                _tagReadSequenceManager =
                    new CachedSequenceManager();

                // Marks ranks 1 through TagReadPointer as present. For example, a pointer of 3
                // adds 1, 2 and 3, and a pointer of 0 adds nothing.
                int i = 1;

                while (i <= output.TagReadPointer.Value)
                {
                    _tagReadSequenceManager.AddValue(i);
                    ++i;
                }
            }
            catch (SwaggerException ex)
            {
                Logger.Error(ex);
                // Rethrown as a plain Exception with the original as its inner exception.
                throw new Exception(ex.Message, ex);
            }
        }

        public LoginOutput DoLogin(LoginEntry login)
        {
            try
            {
                // Sends no token, so it can be called before authorization. Errors are logged and
                // rethrown.
                return _client.LoginPostAsync(login, null).Result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        public List<RaceOutput> GetRaces(string enterprise)
        {
            try
            {
                return _client.RacesGetAsync(null, enterprise).Result.ToList();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        public void SetDevice(DeviceEntity device)
        {
            // This wrapper takes no single device, so this always throws.
            throw new NotSupportedException();
        }

        public void SetConnectionId(Guid connectionId)
        {
            _connectionId = connectionId;
        }

        public void Start()
        {
            // Each 200 ms tick asks for tag reads, and every fifth tick also asks for status.
            _taskDisposable = Observable.Interval(TimeSpan.FromMilliseconds(200))
                .Subscribe(l =>
                {
                    if (!_running)
                    {
                        _running = true;
                        try
                        {
                            // _iterations starts at 0, so the first tick requests status and sets
                            // it to 4. The next four ticks count it down to 0, and the sixth tick
                            // requests status again, which is once per second.
                            if (_iterations-- == 0)
                            {
                                _iterations = 4;
                                GetStatus();
                            }
                            if (_tagReadSequenceManager is null) return;
                            // The first gap the manager reports is fetched first. With no gap,
                            // reading goes on from the total rank in pages of 1000; for example, a
                            // total rank of 250 gives skip 250 and take 1000.
                            var sequenceClear = _tagReadSequenceManager.GetSequenceClears().FirstOrDefault();

                            GetTagreads(
                                (int)(sequenceClear?.Skip ?? _tagReadSequenceManager.GetTotalRank()),
                                (int)(sequenceClear?.Take ?? 1000L));
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged and the timer keeps running.
                            Logger.Error(ex);
                        }
                        finally
                        {
                            _running = false;
                        }
                    }
                });
        }
    }
}
