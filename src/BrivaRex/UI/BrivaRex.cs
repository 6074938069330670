/*
 * Sends dialog requests to a native Android plugin object, passing either a packed string array or
 * two strings together with a callback proxy. DialogCallback subclasses AndroidJavaProxy for the
 * named Java callback interface. When the Java side calls onButtonTapped, it logs the tapped
 * button and passes it to the optional C# handler. A null handler is allowed, and then taps are
 * only logged.
 */
using BrivaRex.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace BrivaRex.UI {

	public class AndroidUI {
		
		public AndroidUI() {
		}

		public void showDialog(string[] strings, System.Action<string> handler = null) {
			// The first argument must match the Java method name exactly, and each call builds a
			// fresh callback proxy that wraps its own handler.
			NativePluginManager.PluginInstance.Call("showDialog", strings, new DialogCallback(handler));
		}

		public void showParentalDialog(string[] strings, System.Action<string> handler = null) {
			NativePluginManager.PluginInstance.Call("showParentalDialog", strings, new DialogCallback(handler));
		}

		public void showConsentDialog(string serviceUrl, string privacyUrl, System.Action<string> handler = null) {
			NativePluginManager.PluginInstance.Call("showConsentDialog", serviceUrl, privacyUrl, new DialogCallback(handler));
		}

		public void showConsentUpdateDialog(string url, string status, System.Action<string> handler = null) {
			NativePluginManager.PluginInstance.Call("showConsentUpdateDialog", url, status, new DialogCallback(handler));
		}
	}


	class DialogCallback : AndroidJavaProxy {

		System.Action<string> alertHandler;
		public DialogCallback(System.Action<string> alertHandlerIn) : base("com.zendaro.unity.AlertViewCallback") {
			alertHandler = alertHandlerIn;
		}
	
		public void onButtonTapped(string btn) {
			Debug.Log("Button tapped: " + btn);
			if(alertHandler != null) {
				alertHandler(btn);
			}
		}	
	}

}
