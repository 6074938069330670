/*
 * Lazily loads a Java plugin class and its singleton instance through Unity's Android bridge, and
 * caches both in static fields for every later call.
 */
using UnityEngine;

namespace BrivaRex.WebView
{
	public class NativePluginManager
	{
		public const string packageName = "com.zendaro.unity";
		public const string pluginName = "com.zendaro.unity.BrivaRex";

		private static AndroidJavaClass _pluginClass;
		private static AndroidJavaObject _pluginInstance;

		public NativePluginManager()
		{
		}

		public static AndroidJavaClass PluginClass
		{
			get
			{
				// The first access also copies UnityPlayer's currentActivity into the Java class's
				// static mainActivity. PluginInstance reaches getInstance only through this
				// property, so that copy happens before getInstance runs.
				if ( _pluginClass == null )
				{
					_pluginClass = new AndroidJavaClass( pluginName );
					AndroidJavaClass unityActivity = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );	
					AndroidJavaObject mainActivity = unityActivity.GetStatic<AndroidJavaObject>( "currentActivity" );	
					_pluginClass.SetStatic( "mainActivity", mainActivity );
				}
				return _pluginClass;
			}
		}

		public static AndroidJavaObject PluginInstance
		{
			get
			{
				if ( _pluginInstance == null )
				{					
					_pluginInstance = PluginClass.CallStatic<AndroidJavaObject>( "getInstance" );
				}
				return _pluginInstance;
			}
		}
	}
}
