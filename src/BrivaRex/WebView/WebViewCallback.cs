/*
 * Receives calls from Java through AndroidJavaProxy, matched by method name. Each instance holds
 * either a close handler or a URL handler, depending on the constructor used, plus a redirect
 * function.
 */
using UnityEngine;
using System;

namespace BrivaRex.WebView
{
	public class WebViewCallback : AndroidJavaProxy
	{
		private Action<int> closeBrowserHandler;
		private Action<string> urlHandler;
		public Func<string, string> redirect;

		public WebViewCallback( Action<int> closeBrowserHandlerIn ) : base( "com.zendaro.unity.WebViewCallback" )
		{			
			closeBrowserHandler = closeBrowserHandlerIn;
		}

		public WebViewCallback( Action<string> urlHandlerIn ) : base( "com.zendaro.unity.WebViewCallback" )
		{
			urlHandler = urlHandlerIn;
		}
			
		public void closeBrowserView( int result )
		{
			if ( closeBrowserHandler != null )
			{
				closeBrowserHandler( result );
			}
		}

		/// <summary>
		/// Logs the URL, notifies urlHandler if one is set, then returns redirect's result for the
		/// URL to the Java caller.
		/// </summary>
		public string redirectURL( string url )
		{			
			Debug.Log( "Redirecting to " + url );
			if ( urlHandler != null )
			{
				urlHandler( url );
			}
			return redirect( url );
		}
	}
}
