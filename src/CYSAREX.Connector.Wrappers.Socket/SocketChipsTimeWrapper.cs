/*
 * Runs a TCP server that pushes queued chip reads to every connected client. Open checks the
 * configured port with TestPort, binds on all addresses, starts an accept loop that AcceptCallback
 * keeps re-arming, and marks the socket export as active in the user session; Close undoes all of
 * this. InsertChipTime feeds reads into the base queue, and Export drains it, sending each batch
 * as one JSON array to all clients. The client list is shared by the accept loop, Export and
 * Close.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using CYSAREX.Connector.Providers.Managers.SocketConfiguration;
using CYSAREX.Connector.Providers.Managers.UserSession;
using CYSAREX.Connector.Providers.SocketConfiguration;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Wrappers.Socket
{
    public class SocketChipsTimeWrapper : BaseExporterWrapper<SocketChipsTimeWrapper>, ISocketChipsTimeWrapper
    {
        private System.Net.Sockets.Socket _socketListener;
        /// <summary>
        /// Open creates this list anew, AcceptCallback adds to it, Export reads it and drops the
        /// clients it closed, and Close empties it, so Close and Export expect Open to have run
        /// first. Each of them holds the list while it uses it.
        /// </summary>
        private List<System.Net.Sockets.Socket> _clientList;

        public SocketChipsTimeWrapper() : base(300, 750)
        {
        }

        public void TestPort()
        {
            var sockConfig = SocketConfigurationManagerFactory
                .GetManager()
                .GetConfiguration();
            // This is true only when no active TCP listener on the machine uses the configured
            // port, so the throw below fires when the port is taken.
            var isPortFree = IPGlobalProperties.GetIPGlobalProperties()
                .GetActiveTcpListeners().All(endpoint => endpoint.Port != sockConfig.SocketPort);

            if (!isPortFree)
            {
                throw new Exception(MultilangHelper.GetValue("tsconnector.error.puertoocupado"));
            }
        }

        public void Open()
        {
            var sockConfig = SocketConfigurationManagerFactory
                .GetManager()
                .GetConfiguration();

            Logger.Debug("Open.");
            Logger.DebugFormat("\t Port -> {0}", sockConfig.SocketPort);

            //comprobar que el puerto seleccionado esta libre.
            TestPort();

            this._clientList = new List<System.Net.Sockets.Socket>();

            IPEndPoint endpoint = new IPEndPoint(IPAddress.Any, sockConfig.SocketPort);

            _socketListener = new System.Net.Sockets.Socket(endpoint.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            _socketListener.Bind(endpoint);
            // Up to 10 connections may wait here before they are accepted.
            _socketListener.Listen(10);

            // This starts the accept loop, and the listener is passed as the async state so
            // AcceptCallback can finish the accept.
            _socketListener.BeginAccept(AcceptCallback, _socketListener);
            // The session is marked active only after bind and listen succeed, so a busy port
            // leaves it unchanged.
            UserSessionManagerFactory.GetManager().UpdateSocketSessionUserInfo(
                true,
                sockConfig.SocketPort.ToString()
            );
        }

        public void Close()
        {
            Logger.Debug("Close.");

            UserSessionManagerFactory.GetManager().UpdateSocketSessionUserInfo(
                false, String.Empty
            );

            // Each client is disconnected without allowing socket reuse and closed, then the
            // listener is closed, which makes the pending accept fail with ObjectDisposedException.
            lock (_clientList)
            {
                _clientList.ForEach(x =>
                {
                    x.Disconnect(false);
                    x.Close();
                });

                this._clientList.Clear();
            }
            this._socketListener.Close();
        }

        public void InsertChipTime(List<TagReadToExportQueueItemEntity> data)
        {
            // The reads go to the base queue together with the session's socket-use flag and the
            // configured SocketFilterTypeTwo setting.
            base.UpdateQueue(
                data,
                SessionUserInfo.SocketUse,
                SocketConfigurationManagerFactory
                    .GetManager()
                    .GetConfiguration()
                    .SocketFilterTypeTwo);
        }

        public void Export()
        {
            // The payload is built inside the callback given to the base exporter, along with the
            // session's socket-use flag.
            base.ExportQueue(data =>
            {
                // When no client is connected, nothing is serialized or sent.
                if (_clientList.Count == 0)
                {
                    return;
                }

                var json = string.Empty;

                if (!SocketConfigurationManagerFactory
                    .GetManager()
                    .GetConfiguration()
                    .SocketExportAlphanumericChips)
                {
                    // Numeric mode keeps only chips that parse as a long, so "00123" goes out as
                    // 123 while "A12" is dropped. The format writes seven fractional digits and a
                    // literal Z, and a carriage return ends each message.
                    json = JsonConvert.SerializeObject(data
                        .Where(i => long.TryParse(i.TagRead.Chip, out _))
                        .Select(item => new SocketLecturaItem
                        {
                            Chip = Int64.Parse(item.TagRead.Chip),
                            Moment = item.TagRead.Moment,
                            TimingPoint = item.TagRead.TimingPoint,
                            Type = item.TagRead.ReadType,
                            Antenna = item.TagRead.Antena,
                            Source = item.DeviceInfo.Name,
                        }), new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffffffZ" }) + "\r";
                }
                else
                {
                    json = JsonConvert.SerializeObject(data
                        .Select(item => new SocketLecturaAlphaChipItem
                        {
                            Chip = item.TagRead.Chip,
                            Moment = item.TagRead.Moment,
                            TimingPoint = item.TagRead.TimingPoint,
                            Type = item.TagRead.ReadType,
                            Antenna = item.TagRead.Antena,
                            Source = item.DeviceInfo.Name,
                        }), new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffffffZ" }) + "\r";
                }

                // ASCII encoding turns any non-ASCII character, for example in a source name, into
                // '?'.
                var buffer = new ASCIIEncoding().GetBytes(json);

                // The list is held while the batch goes out, so a client accepted meanwhile waits
                // for the next batch instead of changing the list under the loop.
                lock (_clientList)
                {
                    _clientList.ForEach(x =>
                    {
                        try
                        {
                            // A client that is no longer connected is skipped.
                            if (!x.Connected) { return; }

                            x.Send(buffer);
                        }
                        catch (Exception)
                        {
                            // A failed send disconnects and closes only that client, and the others
                            // still receive the batch.
                            x.Disconnect(false);
                            x.Close();
                        }
                    });
                    // Clients closed after a failed send leave the list.
                    _clientList.RemoveAll(x => !x.Connected);
                }
            }, SessionUserInfo.SocketUse);
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            try
            {
                System.Net.Sockets.Socket listener = (System.Net.Sockets.Socket)ar.AsyncState;
                // EndAccept returns the new client socket, and the ObjectDisposedException it
                // raises on a closed listener is ignored below.
                var client = listener.EndAccept(ar); //Si no se produce una excepcion -> conexion correcta.

                lock (_clientList)
                {
                    _clientList.Add(client);
                }
            }
            catch (ObjectDisposedException){ }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
            }
            finally
            {
                try
                {
                    // Re-arming in finally keeps accepting after both successes and errors, and
                    // once the listener is disposed this call throws and the loop ends.
                    _socketListener.BeginAccept(AcceptCallback, _socketListener);
                }
                catch(ObjectDisposedException){ }
            }
        }
    }
}
