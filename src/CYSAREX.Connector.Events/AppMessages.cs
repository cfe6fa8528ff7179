/*
 * Defines the kinds of message sent to the embedded page and the envelope that carries one, with
 * an optional payload and device.
 */
using System;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Events {
	/// <summary>
	/// Values are set explicitly and grouped by tens, so adding or reordering members leaves
	/// existing numbers unchanged.
	/// </summary>
	public enum DisplayMessageType {
		//session
		OnSessionUserInfoMessage = 01,

		//training
		OnTimingPointMessage = 11,

		//exercise
		OnPointsMessage = 21,
		OnSyncCompleteReceivedMessage = 22,

		//app
		OnUpdateAvailableMessage = 31,
		OnUpdateProgressChangeMessage = 32,
		OnUpdateCompleteMessage = 33,

		//connection
		OnConnectedRemote = 51,
		OnDisconnectedRemote = 52,
		OnLostConnectionRemote = 53,
		OnDiscoveries = 61,

		//training
		OnBanned = 71,
		OnWaves = 76,
		OnChipBatteries = 78,

		OnQuitRequest = 81,

		OnConnectedCopernico = 91,
		OnDisconnectedCopernico = 92,
		OnLostConnectionCopernico = 93
	}

	public class DisplayMessage {
		public DisplayMessageType ContentType { get; set; }
		public object Content { get; set; }
		public DeviceEntity Device { get; set; }
		public Guid MessageId { get; set; }

		/// <summary>
		/// Every new message gets its own MessageId, so two messages with the same content are
		/// still distinct.
		/// </summary>
		public DisplayMessage() {
			MessageId = Guid.NewGuid();
		}
	}
}
