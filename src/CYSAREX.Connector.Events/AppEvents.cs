/*
 * Static events carry app-wide quit, prepare and display signals. Each Raise call runs the
 * handlers synchronously with a null sender and does nothing when none are subscribed.
 */
using System;

namespace CYSAREX.Connector.Events {
	public static class AppEvents {
		public static event EventHandler OnQuitRequest;
		public static void RaiseQuitRequest() {
			OnQuitRequest?.Invoke(null, null);
		}

		public static event EventHandler OnQuitConfirm;
		public static void RaiseQuitConfirm() {
			OnQuitConfirm?.Invoke(null, null);
		}

		public static event EventHandler OnPrepareConfirm;
		public static void RaisePrepareConfirm() {
			OnPrepareConfirm?.Invoke(null, null);
		}

		public static event EventHandler<string> OnDisplayUpdate;
		public static void RaiseDisplayUpdate(string jsCommand) {
			// Wraps the text in a script: a result that is a string is JSON-parsed once more, and
			// App.Display.Update runs only if the page defines App.Display.
			OnDisplayUpdate?.Invoke(null, "var temp = " + jsCommand + ";if (typeof temp === 'string') temp = JSON.parse(temp);" +
										"if (window.App !== undefined  && window.App.Display !== undefined) App.Display.Update(temp);");
		}

	}
}
