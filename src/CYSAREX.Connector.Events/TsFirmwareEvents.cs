/*
 * Carries results from a reader that uses the firmware client: tag reads with their sequence
 * manager, status, rewind outcome, sync completion and authorization, each keyed by the
 * DeviceEntity. It matches TsRexEvents apart from the extra sync event. Its payload types come
 * from the firmware client namespace, so a handler typed for one hub cannot subscribe to the
 * other.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsFirmwareClient.v1;
using CYSAREX.Utils.Sequencer;

namespace CYSAREX.Connector.Events {
	public static class TsFirmwareEvents {
		public class TagReadsReceivedArguments {

			/// <summary>
			/// The list reference is stored as given, not copied, so later changes made by the
			/// caller are seen by the handlers.
			/// </summary>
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
		/// Unlike the cloud version, a sync completion here names only the device, with no
		/// connection id.
		/// </summary>
		public class SyncCompleteReceivedArguments {
			public DeviceEntity Device { get; }

			public SyncCompleteReceivedArguments(DeviceEntity device) {
				Device = device;
			}
		}

		public class AuthorizeReceivedArguments {
			public Guid ConnectionId { get; }
			public DeviceEntity Device { get; }
			public DeviceInfoTsModel DeviceInfo { get; }

			/// <summary>
			/// The device info comes first, then the connection id, then the device.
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

		/// <summary>
		/// With no subscriber attached, the completion is dropped, since nothing here queues it for
		/// later handlers.
		/// </summary>
		public static event EventHandler<SyncCompleteReceivedArguments> OnSyncCompleteReceived;
		public static void RaiseSyncCompleteReceived(SyncCompleteReceivedArguments data) {
			OnSyncCompleteReceived?.Invoke(null, data);
		}

		public static event EventHandler<AuthorizeReceivedArguments> OnAuthorizeReceived;
		public static void RaiseAuthorizeReceived(AuthorizeReceivedArguments data) {
			OnAuthorizeReceived?.Invoke(null, data);
		}
	}
}
