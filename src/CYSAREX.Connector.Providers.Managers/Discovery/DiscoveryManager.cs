/*
 * Records the addresses at which devices announce themselves and tests whether each one can be
 * reached. Each announced address becomes one entry holding its device id, its names and its last
 * check time. Reads group these entries per device and keep only the reachable addresses, and
 * CheckExpires removes entries not refreshed recently. Reachability comes first from a matching
 * local connection, then from a 30-second cache, and only then from a single ping.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Discovery;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.DiscoveryEngine;

namespace CYSAREX.Connector.Providers.Managers.Discovery
{
    public class DiscoveryManager : IDiscoveryManager
    {
        /// <summary>
        /// Maps an address to its last ping result and that result's expiry time in UTC. The map is
        /// static, so all instances share it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Tuple<bool, DateTime>> Validations = new ConcurrentDictionary<string, Tuple<bool, DateTime>>();
        /// <summary>
        /// Guards every read and change of Values made by this instance.
        /// </summary>
        private object ThisLock { get; }

        private static List<DiscoveryEntity> Values { get => MemoryProvider<List<DiscoveryEntity>>.GetValue(); set => MemoryProvider<List<DiscoveryEntity>>.SetValue(value); }

        public DiscoveryManager()
        {
            ThisLock = new object();
        }

        #region Interface Methods
        public void Add(DiscoveryInfo discoveryInfo)
        {
            // Guid.Parse throws on a TsUniqueId that is not a Guid, before any address is stored.
            var id = Guid.Parse(discoveryInfo.TsUniqueId);
            discoveryInfo.AddressList.ForEach(x =>
            {
                // Validation runs outside the lock because it may ping for up to 250 ms per
                // address.
                var valid = ValidateAddress(x);
                lock (ThisLock)
                {
                    // Replaces any entry with the same device id and address, so a repeat
                    // announcement refreshes LastCheck and Valid instead of adding a duplicate.
                    Values.RemoveAll(y => y.TsId == id && y.IpAddress == x);
                    Values.Add(new DiscoveryEntity
                    {
                        TsId = id,
                        TimingPointName = discoveryInfo.TimingPoint,
                        TsName = discoveryInfo.TsName,
                        TsType = (Models.DeviceInfoTsModel.DeviceType)discoveryInfo.Type,
                        IpAddress = x,
                        LastCheck = DateTime.UtcNow,
                        Valid = valid
                    });
                }
            });
        }

        public List<DiscoveryInfo> GetDiscoveries()
        {
            List<IGrouping<Guid, DiscoveryEntity>> list;

            lock (ThisLock)
            {
                // Sorting before grouping makes each group's order follow the TsName of its first
                // entry and keeps the addresses ascending. ToList takes the snapshot while the
                // lock is held.
                list = Values.OrderBy(x => x.TsName).ThenBy(x => x.IpAddress).GroupBy(x => x.TsId).ToList();
            }

            var result = new List<DiscoveryInfo>();
            list.ForEach(x =>
            {
                var di = new DiscoveryInfo
                {
                    TsUniqueId = x.Key.ToString(),
                };
                // Only valid entries count. When several are valid, the timing point, name and
                // type of the last one win, and a device with none is left out.
                x.Where(y => y.Valid).ToList().ForEach(y =>
                {
                    di.TimingPoint = y.TimingPointName;
                    di.TsName = y.TsName;
                    di.Type = (BaseModel.DeviceInfoTsModel.DeviceType)y.TsType;
                    di.AddressList.Add(y.IpAddress);
                });
                if (di.AddressList.Any())
                {
                    result.Add(di);
                }
            });

            return result;
        }

        public void CheckExpires(int millisecondsOffset)
        {
            // For example, an offset of 5000 removes entries whose LastCheck is more than five
            // seconds old.
            var limitDateTime = DateTime.UtcNow.AddMilliseconds(-1 * millisecondsOffset);
            lock (ThisLock)
            {
                Values.RemoveAll(x => x.LastCheck < limitDateTime);
            }
        }
        #endregion

        #region Private Methods
        private static bool ValidateAddress(string address)
        {
            var localConnections = ConnectionManagerFactory.GetManager().GetConnectionsByFilter(x => x.IsLocal && x.Host == address).ToList();
            if (localConnections.Any())
            {
                return localConnections.First().Handler.IsConnected;
            }

            if (Validations.ContainsKey(address))
            {
                Validations.TryGetValue(address, out var validation);

                // A cached result is reused until its 30-second expiry passes.
                if (validation.Item2 > DateTime.UtcNow)
                {
                    return validation.Item1;
                }
            }

            var result = false;

            try
            {
                var ip = IPAddress.Parse(address);
                // Loopback addresses are reported unreachable without a ping. Other addresses get
                // a 250 ms ping of 32 zero bytes with a TTL of 1 and don't-fragment set, so only
                // hosts reachable without passing a router answer. A parse failure lands in the
                // catch block as false.
                using (var ping = new Ping())
                {
                    result = IPAddress.IsLoopback(ip) ? false : ping.Send(ip, 250, new byte[32], new PingOptions(1, true))?.Status == IPStatus.Success;
                    return result;
                }
            }
            catch (Exception)
            {
                result = false;
                return result;
            }
            finally
            {
                // Runs after either return, so both successes and failures, including the loopback
                // false, are cached for 30 seconds.
                var tuple = new Tuple<bool, DateTime>(result, DateTime.UtcNow.AddSeconds(30));
                Validations.AddOrUpdate(address, s => tuple, (s, t) => tuple);
            }
        }
        #endregion


    }
}
