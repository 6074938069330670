/*
 * Lazily looks up the Android plugin class and its singleton instance, then caches both in static
 * fields so the JNI lookups happen only once per run.
 */
using UnityEngine;

namespace BrivaRex.UI {

	public class NativePluginManager {
		public const string packageName = "com.zendaro.unity";
		public const string pluginName = packageName + ".BrivaRex";

		private static AndroidJavaClass _pluginClass;
		private static AndroidJavaObject _pluginInstance;
	
		
		public static AndroidJavaClass PluginClass {
			get {
				if (_pluginClass == null) {
					_pluginClass = new AndroidJavaClass(pluginName);
					var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
					// The current Unity activity is stored in the plugin's static field here.
					// PluginInstance reaches the plugin through PluginClass, so this field is set
					// before getInstance runs.
					_pluginClass.SetStatic("mainActivity", activity);
				}
				return _pluginClass;
			}
		}
		
		public static AndroidJavaObject PluginInstance {
			get {
				if (_pluginInstance == null) {
					_pluginInstance = PluginClass.CallStatic<AndroidJavaObject>("getInstance");
				}
				return _pluginInstance;
			}
		}
	}



}
