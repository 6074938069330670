/*
 * Forwards web view requests by method name to the Java plugin instance. It wraps the C# handlers
 * in WebViewCallback proxies so the Java side can call back with redirects or close results.
 */
using UnityEngine;
using System;

namespace BrivaRex.WebView
{
	public class AndroidWV
	{
		public AndroidWV()
		{
		}

		public void openWebView( string webURL, int pixelScale, Func<string, string> redir, Action<string> handler = null )
		{
			// The string handler goes through the constructor; redir is set afterwards on the
			// public field.
			WebViewCallback cb = new WebViewCallback( handler );
			cb.redirect = redir;
			NativePluginManager.PluginInstance.Call( "showBrowserView", webURL, pixelScale, cb );
		}

		public void closeWebView( Action<int> closeBrowserHandler = null )
		{
			NativePluginManager.PluginInstance.Call( "closeBrowserView", new WebViewCallback( closeBrowserHandler ) );
		}

		/// <summary>
		/// A call with no arguments binds to this overload rather than the optional-parameter one,
		/// so it invokes closeWebView, not closeBrowserView.
		/// </summary>
		public void closeWebView()
		{
			NativePluginManager.PluginInstance.Call( "closeWebView" );
		}

		public void loadWebView( string url, int pixelShift, Func<string, string> redir, Action<string> handler )
		{
			WebViewCallback cb = new WebViewCallback( handler );
			cb.redirect = redir;
			NativePluginManager.PluginInstance.Call( "loadWebView", url, pixelShift, cb );
		}

		public void displayWebView()
		{
			NativePluginManager.PluginInstance.Call( "displayWebView" );
		}
	}
}
