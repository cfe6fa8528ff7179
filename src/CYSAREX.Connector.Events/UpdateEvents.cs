/*
 * Turns update lifecycle steps into display messages. Each method builds a DisplayMessage,
 * serializes it with JsonHelper, and hands the text to AppEvents.RaiseDisplayUpdate, leaving
 * Device null.
 */
using CYSAREX.Connector.Helpers.Json;

namespace CYSAREX.Connector.Events {
	public static class UpdateEvents {
		public static void RaiseDisplayUpdateForUpdateComplete() {
			AppEvents.RaiseDisplayUpdate(JsonHelper.ToJson(new DisplayMessage {
				ContentType = DisplayMessageType.OnUpdateCompleteMessage
			}));
		}

		/// <summary>
		/// No range is checked, so any int, negative values included, is sent as Content unchanged.
		/// </summary>
		public static void RaiseDisplayUpdateForUpdateProgress(int progress) {
			AppEvents.RaiseDisplayUpdate(JsonHelper.ToJson(new DisplayMessage {
				ContentType = DisplayMessageType.OnUpdateProgressChangeMessage,
				Content = progress
			}));
		}

		public static void RaiseDisplayUpdateForUpdateAvailable() {
			AppEvents.RaiseDisplayUpdate(JsonHelper.ToJson(new DisplayMessage {
				ContentType = DisplayMessageType.OnUpdateAvailableMessage
			}));
		}
	}
}
