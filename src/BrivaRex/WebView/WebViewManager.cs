/*
 * Wraps a single AndroidWV instance and exposes close, load and display calls.
 */
using UnityEngine;
using System;

namespace BrivaRex.WebView
{
	public class WebViewManager
	{
		AndroidWV webView = new AndroidWV();

		public delegate void WebViewClosed( bool status );

		public event WebViewClosed webViewClosed;

		public void closeWebView()
		{
			webView.closeWebView();
		}

		public void loadWebView( string webURL, Func<string, string> redir, Action<string> handler = null )
		{
			// Always passes 0 as the pixel shift.
			webView.loadWebView( webURL, 0, redir, handler );
		}

		public void displayWebView()
		{
			webView.displayWebView();
		}
	}

}
