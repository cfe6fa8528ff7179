/*
 * Holds the remote session: races, enterprise, race code and name, and the connection id, plus two
 * nullable flags from which connection state is derived.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Models;

namespace CYSAREX.Connector.Providers.RemoteSession
{
    public class RemoteSessionEntity
    {
        public List<RaceInfo> Races { get; internal set; }
        public string Enterprise { get; internal set; }
        public string RemoteRaceCode { get; internal set; }
        public string RemoteRaceName { get; internal set; }
        public Guid RemoteConnectionId { get; internal set; }

        internal bool? TryDisconnect { get; set; }

        /// <summary>
        /// Null gives false, false gives true and true gives false, so the session counts as
        /// connected only once TryDisconnect is explicitly false.
        /// </summary>
        public bool IsRemoteConnected => (!TryDisconnect) ?? false;
        internal bool? RemoteUse { get; set; }

        /// <summary>
        /// The connection counts as lost when the session is connected but RemoteUse has never been
        /// set.
        /// </summary>
        public bool IsConnectionLost => IsRemoteConnected && !RemoteUse.HasValue;
    }
}
