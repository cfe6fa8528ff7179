/*
 * Relays results from the cloud connection to subscribers. A caller builds an arguments object,
 * set once in its constructor, and passes it to the matching Raise method. That method runs the
 * handlers synchronously and does nothing when none are attached. Most argument sets carry the
 * ConnectionId that produced them rather than only a device.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.TsCloudClient.v1;
using CYSAREX.Connector.Helpers.Sequence;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Events {
	public static class TsCloudEvents {
		/// <summary>
		/// Its TagReadItem comes from the cloud client namespace and is a different type from the
		/// one used by TsRexEvents and TsFirmwareEvents, despite the shared name.
		/// </summary>
		public class TagReadsReceivedArguments {

			public List<TagReadItem> Result { get; }
			public Guid ConnectionId { get; }

			public CachedSequenceManager SequenceManager { get; }
			
			/// <summary>
			/// The constructor takes the sequence manager before the connection id, which differs
			/// from the order of the properties.
			/// </summary>
			public TagReadsReceivedArguments(List<TagReadItem> result, CachedSequenceManager sequenceManager, Guid connectionId) {
				Result = result;
				SequenceManager = sequenceManager;
				ConnectionId = connectionId;
			}
		}

		public class StatusReceivedArguments {
			/// <summary>
			/// One event carries a list of statuses for the whole connection, not a single device's
			/// status.
			/// </summary>
			public List<DeviceStatusItem> Result { get; }
			public Guid ConnectionId { get; }

			public StatusReceivedArguments(List<DeviceStatusItem> result, Guid connectionId) {
				Result = result;
				ConnectionId = connectionId;
			}
		}

		public class RewindRequestCompleteReceivedArguments {
			public RewindOutput Result { get; }
			public Guid ConnectionId { get; }
			public DeviceEntity Device { get; }

			public RewindRequestCompleteReceivedArguments(RewindOutput result, DeviceEntity device, Guid connectionId) {
				Result = result;
				Device = device;
				ConnectionId = connectionId;
			}
		}
		/// <summary>
		/// Carries no result payload; the device and the connection identify which sync finished.
		/// </summary>
		public class SyncRequestCompleteReceivedArguments {
			public DeviceEntity Device { get; }
			public Guid ConnectionId { get; }

			public SyncRequestCompleteReceivedArguments (DeviceEntity device, Guid connectionId) {
				Device = device;
				ConnectionId = connectionId;
			}
		}

        /// <summary>
        /// Raised with a null sender and null arguments, so handlers must not read either.
        /// </summary>
        public static event EventHandler OnConnectionLost;
		public static void RaiseConnectionLost() {
			OnConnectionLost?.Invoke(null, null);
		}

		public static event EventHandler<TagReadsReceivedArguments> OnTagReadsReceived;
		public static void RaiseTagReadsReceived(TagReadsReceivedArguments data) {
			OnTagReadsReceived?.Invoke(null, data);
		}

		public static event EventHandler<StatusReceivedArguments> OnStatusReceived;
		public static void RaiseStatusReceived(StatusReceivedArguments data) {
			OnStatusReceived?.Invoke(null, data);
		}

		public static event EventHandler<RewindRequestCompleteReceivedArguments> OnRewindRequestCompleteReceived;
		public static void RaiseRewindRequestCompleteReceived(RewindRequestCompleteReceivedArguments data) {
			OnRewindRequestCompleteReceived?.Invoke(null, data);
		}

		public static event EventHandler<SyncRequestCompleteReceivedArguments> OnSyncRequestCompleteReceived;
		public static void RaiseSyncRequestCompleteReceived(SyncRequestCompleteReceivedArguments data) {
			OnSyncRequestCompleteReceived?.Invoke(null, data);
		}
	}
}
