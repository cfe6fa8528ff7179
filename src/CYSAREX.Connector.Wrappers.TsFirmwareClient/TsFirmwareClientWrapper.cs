/*
 * Talks to one timing device's firmware over HTTP on port 80. The constructor starts a one-second
 * login loop that calls Authorize until a token is held. Authorize stores the token, seeds the
 * tag-read sequence manager and raises the authorize event. Start then polls every 600 ms for
 * status and the next batch of tag reads. Results go out through TsFirmwareEvents, along with the
 * device set by SetDevice. Clock sync uses the helper's SNTP responder and falls back to an HTTP
 * call that sends the current time.
 */
namespace CYSAREX.Connector.Wrappers.TsFirmwareClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using Connector.ClientContract;
    using Connector.Events;
    using Connector.Parameters;
    using Connector.Providers.Device;
    using Connector.TsFirmwareClient.v1;
    using Logger.Core.Log4netWrapper;
    using Utils.Sequencer;

    public class TsFirmwareClientWrapper : BaseClientWrapper, ITsFirmwareClientWrapper
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(TsFirmwareClientWrapper));

        private readonly v1Client _client;
        private TsFirmwareClientWrapperSyncHelper _wrapperSyncHelper;
        private DeviceInfoTsModel _deviceInfo;
        private SequenceManager _tagReadSequenceManager;
        /// <summary>
        /// Guid.Empty means not logged in. ClearAuthFunc resets the token to this value to force a
        /// new login.
        /// </summary>
        private Guid? _token = Guid.Empty;
        private DeviceEntity _device;
        private Guid _connectionId;
        private IDisposable _taskDisposable;
        private IDisposable? _loginDisposable;

        public TsFirmwareClientWrapper(string host)
        {
            ConnectionStartUtcTime = DateTime.UtcNow;
            // These delegates let BaseClientWrapper log in again, check the login and drop it.
            AuthorizeFunc = Authorize;
            IsAuthenticatedFunc = () => IsAuthenticated;
            ClearAuthFunc = () => { _token = Guid.Empty; };

            _client = new v1Client()
            {
                BaseUrl = "http://" + host + ":80"
            };

            // Must be created before the first Authorize, because that call sends the helper's
            // NtpPort to the device.
            _wrapperSyncHelper = new TsFirmwareClientWrapperSyncHelper();

            // The subscription is kept in _loginDisposable so the callback can cancel it once
            // IsAuthenticated becomes true, and Dispose can cancel it before that. A failed login
            // is logged and tried again on the next tick.
            _loginDisposable = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(l =>
            {
                try
                {
                    Authorize();
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
                if (IsAuthenticated)
                {
                    _loginDisposable?.Dispose();
                }
            });
        }

        public void Dispose()
        {
            _loginDisposable?.Dispose();
            _taskDisposable?.Dispose();
            _wrapperSyncHelper.Dispose();
        }

        public DateTime ConnectionStartUtcTime { get; }

        public string Host => _client.BaseUrl;

        public bool IsConnected => Connected;

        public bool IsAuthenticated => _token != Guid.Empty;

        private bool _running;

        public ClientHandlerType ClientType => ClientHandlerType.TsFirmware;

        public void SetDevice(DeviceEntity device)
        {
            _device = device;
        }

        public void SetConnectionId(Guid connectionId)
        {
            _connectionId = connectionId;
        }

        public void Start()
        {
            _taskDisposable = Observable.Interval(TimeSpan.FromMilliseconds(600))
                .Subscribe(l =>
                {
                    // Skips a tick while the previous tick's work is still running, so polls never
                    // stack up.
                    if (_running) return;
                    _running = true;
                    try
                    {
                        GetStatus();
                        // The sequence manager exists only after a successful Authorize. Until
                        // then, ticks fetch status only.
                        if (_tagReadSequenceManager is null) return;
                        var sequenceClear = _tagReadSequenceManager.GetSequenceClears()
                            .FirstOrDefault();

                        // The first entry from GetSequenceClears supplies skip and take. With
                        // none, reading continues at GetTotalRank with a take of 1000. For
                        // example, a total rank of 250 requests skip 250, take 1000.
                        GetTagreads((int) (sequenceClear?.Skip ?? _tagReadSequenceManager.GetTotalRank()),
                            (int) (sequenceClear?.Take ?? 1000));
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                    finally
                    {
                        _running = false;
                    }
                });
        }

        public void GetTagreads(int skip, int take)
        {
            // The take is capped at 1000, so a request for 5000 asks the device for 1000.
            Caller(() => _client.TagReadGetAsync(_token!.Value, skip, Math.Min(take, 1000)),
                exception => { Logger.Error(exception); },
                result =>
                {
                    // A null result is turned into an empty list, so the event is still raised.
                    var tagreads = result?.ToList() ??
                                   new List<TagReadItem>();
                    TsFirmwareEvents.RaiseTagReadsReceived(new TsFirmwareEvents.TagReadsReceivedArguments(tagreads,
                        _tagReadSequenceManager, _device));
                });
        }

        public void GetStatus()
        {
            Caller(() => _client.StatusGetAsync(_token!.Value),
                exception => { Logger.Error(exception); },
                result =>
                {
                    TsFirmwareEvents.RaiseStatusReceived(new TsFirmwareEvents.StatusReceivedArguments(result, _device));
                });
        }

        public void DoRewindRequest(DateTime? from, DateTime? to)
        {
            Caller(() => _client.RewindPostAsync(_token!.Value,
                    new RewindPostEntry()
                    {
                        From = from,
                        To = to,
                    }),
                exception => { Logger.Error(exception); },
                result =>
                {
                    TsFirmwareEvents.RaiseRewindRequestCompleteReceived(
                        new TsFirmwareEvents.RewindRequestCompleteReceivedArguments(result, _device));
                });
        }

        public void DoSync(bool forceHttp = false)
        {
            // The HTTP path sends this machine's current UTC time. Sync-complete is raised only
            // when that call succeeds.
            if (forceHttp || _wrapperSyncHelper.UseNtpSync == false)
            {
                Caller(() => _client.TsConnectorSyncForcePostAsync(_token!.Value, DateTime.UtcNow), exception =>
                {
                    Logger.Error(exception);
                }, () =>
                {
                    TsFirmwareEvents.RaiseSyncCompleteReceived(new TsFirmwareEvents.SyncCompleteReceivedArguments(_device));
                });
            }
            else
            {
                // On this path the device syncs against the local SNTP responder. The helper's
                // callback raises sync-complete, so the success handler is empty. A failure
                // retries at once over HTTP.
                Caller(() => _client.TsConnectorSyncRequestPostAsync(_token!.Value), exception =>
                {
                    DoSync(true);
                    Logger.Error(exception);
                },() => { });
            }
        }

        private void Authorize()
        {
            try
            {
                // Blocks on the async call. The login name is the machine and user. NtpPort is
                // null when the SNTP responder could not start.
                var result = _client.TsConnectorAccessGetAsync(
                    $@"{Environment.MachineName}\{Environment.UserName}",
                    TsConnectorParameters.Version, _wrapperSyncHelper.NtpPort).GetAwaiter().GetResult();
                _token = result.Token;
                // Each login replaces the manager and adds every value from 1 to the device's
                // TagReadPointer. For example, a pointer of 3 adds 1, 2 and 3.
                _tagReadSequenceManager = new SequenceManager(1);
                for (var i = 1; i <= result.TagReadPointer.Value; i++)
                {
                    _tagReadSequenceManager.AddValue(i);
                }

                _deviceInfo = new DeviceInfoTsModel
                {
                    Name = result.Info.Name,
                    UniqueId = result.Info.UniqueId!.Value,
                    Type = result.Info.Type
                };
                TsFirmwareEvents.RaiseAuthorizeReceived(
                    new TsFirmwareEvents.AuthorizeReceivedArguments(_deviceInfo, _connectionId, _device));
            }
            catch (SwaggerException e)
            {
                Logger.Error(e);
                // Only SwaggerException is logged and rewrapped. Other failures reach the caller
                // unchanged.
                throw new Exception(e.Message, e);
            }
        }

        public RewindGetOutput GetRewindRequest(Guid continuationToken)
        {
            try
            {
                // Blocks until the device replies. Connected is set from the outcome before
                // returning or rethrowing.
                var result = _client.RewindGetAsync(_token!.Value, continuationToken).Result;
                Connected = true;
                return result;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                Connected = false;
                throw;
            }
        }
    }
}
