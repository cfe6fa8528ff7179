/*
 * Mirrors the cloud events for a locally reached reader. Each argument set is keyed by the
 * DeviceEntity instead of a connection id, and status arrives as one StatusOutput per device.
 * Handlers run on the caller's thread in subscription order, so a handler that throws stops the
 * later ones, and the exception reaches the raiser.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsRexClient.v1;
using CYSAREX.Utils.Sequencer;

namespace CYSAREX.Connector.Events {
	public static class TsRexEvents {
		/// <summary>
		/// Nested in TsRexEvents, so it is a separate type from the equally named classes in
		/// TsCloudEvents and TsFirmwareEvents; subscribers must attach to the event of the matching
		/// hub.
		/// </summary>
		public class TagReadsReceivedArguments {

			public List<TagReadItem> Result { get; }
			public SequenceManager SequenceManager { get; }
			public DeviceEntity Device { get; }

			public TagReadsReceivedArguments(List<TagReadItem> result, SequenceManager sequenceManager, DeviceEntity device) {
				Result = result;
				SequenceManager = sequenceManager;
				Device = device;
			}
		}

		public class StatusReceivedArguments {
			public StatusOutput Result { get; }
			public DeviceEntity Device { get; }

			public StatusReceivedArguments(StatusOutput result, DeviceEntity device) {
				Result = result;
				Device = device;
			}
		}

		public class RewindRequestCompleteReceivedArguments {
			public RewindPostOutput Result { get; }
			public DeviceEntity Device { get; }

			public RewindRequestCompleteReceivedArguments(RewindPostOutput result, DeviceEntity device) {
				Result = result;
				Device = device;
			}
		}

		/// <summary>
		/// Only these arguments carry both a connection id and a device, alongside the
		/// DeviceInfoTsModel.
		/// </summary>
		public class AuthorizeReceivedArguments {
			public Guid ConnectionId { get; }
			public DeviceEntity Device { get; }
			public DeviceInfoTsModel DeviceInfo { get; }

			/// <summary>
			/// The device info comes first, then the connection id, then the device, so the
			/// argument order does not follow the property order.
			/// </summary>
			public AuthorizeReceivedArguments(DeviceInfoTsModel deviceInfo, Guid connectionId, DeviceEntity device) {
				ConnectionId = connectionId;
				Device = device;
				DeviceInfo = deviceInfo;
			}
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

		public static event EventHandler<AuthorizeReceivedArguments> OnAuthorizeReceived;
		public static void RaiseAuthorizeReceived(AuthorizeReceivedArguments data) {
			OnAuthorizeReceived?.Invoke(null, data);
		}
	}
}
