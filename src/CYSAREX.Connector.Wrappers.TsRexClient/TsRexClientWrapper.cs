/*
 * Connects to a timing reader's web service, logs in, then polls its status and tag reads, and
 * delivers every result as a TsRexEvents event rather than a return value. The constructor starts
 * a one-second loop that calls Authorize until a token is held. Authorize stores the token,
 * rebuilds the sequence manager and raises the authorize event with whatever SetDevice and
 * SetConnectionId supplied by then, so values set later are missing from that event. Start then
 * runs a 600 ms loop that fetches status and the next batch of tag reads using the shared token
 * and sequence manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsRexClient.v1;
using CYSAREX.Logger.Core.Log4netWrapper;
using CYSAREX.Utils.Sequencer;

// ReSharper disable once CheckNamespace
namespace CYSAREX.Connector.Wrappers.TsRexClient
{
    /// <summary>
    /// TsRexCaller Wrapper
    /// </summary>
    public class TsRexClientWrapper : BaseClientWrapper, ITsRexClientWrapper
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(ITsRexClientWrapper));

        private readonly v1Client _client;
        private DeviceInfoTsModel _deviceInfo;
        private SequenceManager _tagReadSequenceManager;
        private DeviceEntity _device;
        private Guid _connectionId;
        private bool _running;

        /// <summary>
        /// Guid.Empty means not logged in for IsAuthenticated, and ClearAuthFunc resets the token
        /// to it.
        /// </summary>
        private Guid? _token = Guid.Empty;
        /// <summary>
        /// Holds the polling subscription created by Start so that Dispose can stop it.
        /// </summary>
        private IDisposable _taskDisposable;
        /// <summary>
        /// Holds the login loop created by the constructor so that Dispose can stop it before a
        /// token is held.
        /// </summary>
        private IDisposable _loginDisposable;

        /// <summary>
        /// TsRexClientWrapper Constructor
        /// </summary>
        /// <param name="host">host of TSRex</param>
        public TsRexClientWrapper(string host)
        {
            ConnectionStartUtcTime = DateTime.UtcNow;

            AuthorizeFunc = Authorize;
            IsAuthenticatedFunc = () => IsAuthenticated;
            ClearAuthFunc = () => _token = Guid.Empty;

            _client = new CYSAREX.Connector.TsRexClient.v1.v1Client(@"http://" + host + ":81");

            // The lambda disposes its own subscription, which stops the retries once a token is
            // held; the null check covers a tick arriving before the assignment. A failed login is
            // logged and tried again on the next tick.
            _loginDisposable = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe((l) => { try { Authorize(); } catch (Exception e) { Logger.Error(e); } if (IsAuthenticated) { _loginDisposable?.Dispose(); } });
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _loginDisposable?.Dispose();
            _taskDisposable?.Dispose();
        }

        /// <inheritdoc />
        public DateTime ConnectionStartUtcTime { get; }

        /// <summary>
        /// Agent host
        /// </summary>
        public string Host => _client.BaseUrl;

        /// <inheritdoc />
        public bool IsConnected => Connected;

        /// <summary>
        /// 認証状態
        /// </summary>
        public bool IsAuthenticated => _token != Guid.Empty;

        /// <inheritdoc />
        public ClientHandlerType ClientType => ClientHandlerType.TsRex;

        /// <inheritdoc />
        public void SetDevice(DeviceEntity device)
        {
            _device = device;
        }

        /// <inheritdoc />
        public void SetConnectionId(Guid connectionId)
        {
            _connectionId = connectionId;
        }

        /// <inheritdoc />
        public void Start()
        {
            _taskDisposable = Observable.Interval(TimeSpan.FromMilliseconds(600))
                .Subscribe((l) =>
                {
                    // A tick that arrives while the previous one is still running is skipped; the
                    // finally block clears the flag, so one failed tick does not stop polling.
                    if (_running)
                    {
                        return;
                    }
                    _running = true;

                    try
                    {
                        GetStatus();

                        // Until Authorize has run there is no sequence manager, so only status is
                        // fetched.
                        if (_tagReadSequenceManager == null)
                        {
                            return;
                        }

                        // The first pending clear decides the range; with none, reading continues
                        // from GetTotalRank in batches of 1000, so a total rank of 250 gives skip
                        // 250 and take 1000.
                        SequenceClear clear = _tagReadSequenceManager.GetSequenceClears().FirstOrDefault();

                        long skip = clear?.Skip ?? _tagReadSequenceManager.GetTotalRank();
                        long take = clear?.Take ?? 1000;

                        GetTagreads((int) skip, (int) take);
                    }
                    catch(Exception e)
                    {
                        Logger.Error(e);
                    }
                    finally
                    {
                        _running = false;
                    }
                });
        }

        /// <summary>
        /// Get Tag Reads.
        /// </summary>
        public void GetTagreads(int skip, int take)
        {
            // take is capped at 1000, so a request for 5000 fetches 1000; a null result becomes an
            // empty list, so the event always carries a list.
            Caller(() => _client.TagreadAsync(_token, skip, Math.Min(take, 1000)), (Exception exception) =>
            {
                Logger.Error(exception);
            },
            (result) =>
            {
                List<TagReadItem> data = result != null ? result.ToList() : new List<TagReadItem>();
                TsRexEvents.RaiseTagReadsReceived(new TsRexEvents.TagReadsReceivedArguments(data,  _tagReadSequenceManager, _device));
            });
        }

        /// <summary>
        /// Get Status.
        /// </summary>
        public void GetStatus()
        {
            Caller(() => _client.StatusAsync(_token), (Exception exception) =>
            {
                Logger.Error(exception);
            },
            (result) =>
            {
                TsRexEvents.RaiseStatusReceived(new TsRexEvents.StatusReceivedArguments(result, _device));
            });
        }

        /// <summary>
        /// Send Rewind Request.
        /// </summary>
        public void DoRewindRequest(DateTime? from, DateTime? to)
        {
            // null from or to values are sent to the reader unchanged.
            Caller(() => _client.RewindAsync(_token, new RewindPostEntry
            {
                From = from,
                To = to
            }), (Exception exception) =>
            {
                Logger.Error(exception);
            },
            (result) =>
            {
                TsRexEvents.RaiseRewindRequestCompleteReceived(new TsRexEvents.RewindRequestCompleteReceivedArguments(result, _device));
            });
        }


        /// <summary>
        /// Device接続
        /// </summary>
        private void Authorize()
        {
            try
            {
                TsConnectorAccessOutput result = _client.TsconnectoraccessAsync(System.Environment.MachineName + @"\" + Environment.UserName, TsConnectorParameters.Version).GetAwaiter().GetResult();

                _token = result.Token;

                // Each login replaces the manager and seeds it with ids 1 to TagReadPointer, so a
                // pointer of 3 adds 1, 2 and 3, and a pointer of 0 adds nothing.
                _tagReadSequenceManager = new SequenceManager(1);
                for (int id = 1; id <= result.TagReadPointer; id++)
                {
                    _tagReadSequenceManager.AddValue(id);
                }
                _deviceInfo = new DeviceInfoTsModel
                {
                    Name = result.Info.Name,
                    UniqueId = (Guid) result.Info.UniqueId,
                    Type = (DeviceType) result.Info.Type,
                };

                TsRexEvents.RaiseAuthorizeReceived(new TsRexEvents.AuthorizeReceivedArguments(_deviceInfo, _connectionId, _device));
            }
            catch(SwaggerException e)
            {
                Logger.Error(e);
                // Rethrows as a plain Exception with the original as its inner exception.
                throw new Exception(e.Message, e);
            }
        }

        /// <inheritdoc />
        public RewindGetOutput GetRewindRequest(Guid continuationToken)
        {
            try
            {
                RewindGetOutput result = _client.Rewind2Async(_token.Value, continuationToken).Result;
                // Connected is set true after a successful fetch and false on failure, and the
                // exception is then rethrown to the caller.
                Connected = true;

                return result;
            }
            catch(Exception e)
            {
                Logger.Error(e);
                Connected = false;

                throw;
            }
        }
    }
}
