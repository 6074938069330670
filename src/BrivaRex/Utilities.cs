using UnityEngine;
using System.Collections;
using System.IO;
using System;

namespace BrivaRex
{
	public static class Utilities
	{
		public static Coroutine StartCoroutine( IEnumerator coroutine )
		{
			return PluginManager.Instance.StartCoroutine( coroutine );
		}

		/**
		  * 1) Attempts to read file from local storage and if file exists return them
		 *  2) If files doesn't exist or fail to load, loads file from server
		 *  3) Save a local copy content after successful download from server.
		 *  4) If server is also unreachable, load from app bundle. This case normally should not arrive
		 *  If none of the files load, invokes the action with null
		 * */
		public static Coroutine GetDataFromCacheOrInternetOrAssets( string server, string path, Action<WWW> action )
		{
			return StartCoroutine( GetDataFromCacheOrInternetOrAssetsCoroutine( server, path, action ) );
		}

		/// <summary>
		/// Tries the persistent cache, then the server (only when the device reports network
		/// reachability), then streaming assets, stopping at the first load without error. The
		/// action runs exactly once, with null only when all three fail.
		/// </summary>
		private static IEnumerator GetDataFromCacheOrInternetOrAssetsCoroutine( string server, string path, Action<WWW> action )
		{
			//-----------Loading file from file cache-------------
			string filePath = Path.Combine( Application.persistentDataPath, path );
			WWW loader = new WWW( "file:///" + filePath );

			PluginManager.Log( "Downloading from " + loader.url );
			yield return loader;

			if ( loader.error != null )
			{
				//File failed to load/File Not found
				PluginManager.Log( loader.error );
			}
			else
			{
				// A cache hit never refreshes from the server, so a stale cached file stays until
				// it is deleted.
				action.Invoke( loader );
				yield break;
			}

			//-----------Loading file from internet------------
			PluginManager.Log( "File not found at " + filePath );

			// NotReachable skips the server step and goes straight to the bundled copy.
			if ( Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork )
			{
				filePath = server + '/' + path;
				loader = new WWW( filePath );
                
				PluginManager.Log( "Downloading from " + loader.url );
				yield return loader;
                

				if ( loader.error != null )
				{
					//File failed to load/File Not found
					PluginManager.Log( loader.error );
				}
				else
				{
					// Written under the same relative path the cache step reads, so the next call
					// is served locally. The write happens before the action runs, so an exception
					// here means the action is never called.
					SaveDataInPersistantStorage( path, loader.bytes );
					action.Invoke( loader );
					yield break;
				}
			}

			//-----------Loading file from bundle folder...usually should not happen
			filePath = Path.Combine( Application.streamingAssetsPath, path );
			// The same relative path is used under streaming assets, so a bundled file must mirror
			// the server layout.
			loader = new WWW( "file:///" + filePath );

			PluginManager.Log( "Downloading from " + loader.url );
			yield return loader;

			if ( loader.error != null )
			{
				//File failed to load/File Not found
				PluginManager.Log( loader.error );
			}
			else
			{
				action.Invoke( loader );
				yield break;
			}

			//------ If we reached till here the file couldn't be found at any destination
			action.Invoke( null );
		}


		/// <summary>
		/// Invokes the action even when the request failed, so callers must check the error
		/// themselves.
		/// </summary>
		public static IEnumerator GET( string url, Action<WWW> action )
		{
			WWW loader = new WWW( url );

			PluginManager.Log( "Sending GET request to " + url );
			yield return loader;
			action.Invoke( loader );
		}

		public static void SendGetRequest( string url, Action<WWW> action )
		{
			PluginManager.Instance.StartCoroutine( GET( url, action ) );
		}

		public static void SaveDataInPersistantStorage( string pathInStorage, byte[] data )
		{
			// The subfolders in the path must already exist, because WriteAllBytes does not create
			// directories.
			File.WriteAllBytes( Application.persistentDataPath + '/' + pathInStorage, data );
			PluginManager.Log( "Saved " + pathInStorage );
		}

		public static void SaveTextInPersistantStorage( string pathInStorage, string content )
		{
			File.WriteAllText( Application.persistentDataPath + '/' + pathInStorage, content );
			PluginManager.Log( "Saved " + pathInStorage );
		}

		public static void CheckInternetConnection( Action<bool> action )
		{
			StartCoroutine( checkInternetConnection( action ) );
		}

		/// <summary>
		/// Reports true as soon as any of the three hosts answers without error, and false only
		/// after all three fail in turn.
		/// </summary>
		private static IEnumerator checkInternetConnection( Action<bool> action )
		{
			WWW www = new WWW( "http://google.com" );
			yield return www;
			if ( www.error != null )
			{
				www = new WWW( "http://www.bing.com/" );
				yield return www;
				if ( www.error != null )
				{
					www = new WWW( "http://www.baidu.com/" );
					yield return www;
					if ( www.error != null )
					{
						action( false );
						yield break;
					}
				}
			}
			action( true );
		}
	}
}
