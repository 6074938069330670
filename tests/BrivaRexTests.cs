/*
 * Tests the BrivaRex plugin layer against the stub engine, one class per feature: native dialogs,
 * the parental gate, the rate-us dialog, the web view and the config and JSON helpers. Native
 * plugin calls are checked through EngineHost.nativeCalls, a list of method names with their
 * arguments. The native side's answers are simulated by invoking the AndroidJavaProxy found among
 * those arguments. Each test except the config one starts with Play.Start.
 */
using System;
using System.Linq;
using BrivaRex;
using BrivaRex.UI;
using BrivaRex.UI.Parentalgate;
using BrivaRex.UI.RateUs;
using BrivaRex.WebView;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NativeDialogTests
{
	/// <summary>
	/// Takes the latest recorded call to the named method and uses its last argument as the
	/// callback proxy, so a test can answer as the native side would.
	/// </summary>
	static AndroidJavaProxy LastCallback(string method)
	{
		var call = EngineHost.nativeCalls.Last(c => c.Key == method);
		return (AndroidJavaProxy)call.Value.Last();
	}

	[Fact]
	public void DialogsReachTheNativePluginAndItsButtonsReachTheHandler()
	{
		Play.Start();
		string tapped = null;
		PluginManager.Instance.ui.showDialog("Title", "Message", new[] { "Yes", "No" }, b => tapped = b);
		// The first argument of the native call joins title, message and button labels into one
		// array, in that order.
		Assert.Equal(new[] { "Title", "Message", "Yes", "No" }, (string[])EngineHost.nativeCalls.Last().Value[0]);
		// Reporting a tap on "No" through the proxy must reach the handler given to showDialog
		// with that label.
		LastCallback("showDialog").Invoke("onButtonTapped", new object[] { "No" });
		Assert.Equal("No", tapped);

		PluginManager.Instance.ui.showConsentDialog("https://terms", "https://privacy", b => tapped = b);
		// Only the first two arguments, the two URLs, are compared; the callback after them is
		// not.
		Assert.Equal(new object[] { "https://terms", "https://privacy" }, EngineHost.nativeCalls.Last().Value.Take(2));
		LastCallback("showConsentDialog").Invoke("onButtonTapped", new object[] { "Agree" });
		Assert.Equal("Agree", tapped);
		PluginManager.Instance.ui.showConsentUpdateDialog("https://terms", "updated");
		Assert.Equal("showConsentUpdateDialog", EngineHost.nativeCalls.Last().Key);
	}

	[Fact]
	public void NoButtonsOrAnEmptyUrlOnlyLogsAnError()
	{
		Play.Start();
		UIManager ui = PluginManager.Instance.ui;
		ui.showDialog("Title", "Message", new string[0]);
		ui.showConsentDialog("", "https://privacy");
		ui.showConsentDialog("https://terms", null);
		ui.showConsentUpdateDialog("", "updated");
		ui.showConsentUpdateDialog("https://terms", "");
		// No invalid call may reach the native layer, and each one must log exactly one error, so
		// the last five log lines match the five calls in order.
		Assert.Empty(EngineHost.nativeCalls);
		Assert.Equal(new[] { "Alert requires at least 1 button", "Consent alert requires a service url string!", "Consent alert requires a privacy url string!",
			"Consent alert requires a url string!", "Consent alert requires a status string!" }, EngineHost.log.Skip(EngineHost.log.Count - 5));
	}
}

public class ParentalGateTests
{
	/// <summary>
	/// Null until the gate's handler runs, then its pass or fail.
	/// </summary>
	bool? result;

	void Open(int a, int b)
	{
		result = null;
		PluginManager.Instance.ui.showParentalDialog(a, b, pass => result = pass);
		EngineHost.Step();
	}

	[Fact]
	public void TheRightProductPassesASecondAfterTheLastDigit()
	{
		Play.Start();
		Open(3, 4);
		Assert.Equal("3 x 4", Play.Find("Question").GetComponent<Text>().text);
		Program.Click("1");
		Program.Click("2");
		Assert.Equal("12", Play.Find("Answer").GetComponent<Text>().text);
		// The result comes about a second after the last digit: at 0.9 s nothing is reported, and
		// by 1.1 s the handler has true and the gate clone is gone.
		EngineHost.Run(0.9f);
		Assert.Null(result);
		EngineHost.Run(0.2f);
		Assert.True(result);
		Assert.Null(Play.Find("ParentalGate(Clone)"));
	}

	[Fact]
	public void AWrongAnswerFailsAndExitReportsFalse()
	{
		Play.Start();
		Open(2, 5);
		Program.Click("1");
		Program.Click("1");
		// "11" is wrong for 2 x 5 = 10, so after the same delay the handler gets false.
		EngineHost.Run(1.1f);
		Assert.False(result);
		Assert.Null(Play.Find("ParentalGate(Clone)"));

		Open(2, 5);
		// Exit reports false at once, with no frames stepped.
		Program.Click("Exit");
		Assert.False(result);
		Assert.Null(Play.Find("ParentalGate(Clone)"));
	}
}

public class RateUsDialogTests
{
	[Fact]
	public void LaterAndRateNowReportToTheHandlerAndClose()
	{
		Play.Start();
		bool? rated = null;
		var dialog = new GameObject("RateUs");
		new GameObject("Ok").AddComponent<Text>().transform.SetParent(dialog.transform);
		new GameObject("Later").AddComponent<Text>().transform.SetParent(dialog.transform);
		RateUsDialog rate = dialog.AddComponent<RateUsDialog>();
		rate.rateUsDialog = dialog.transform;
		rate.handler = r => rated = r;
		// The two texts are filled in child order, so "Sure" lands on Ok and "Not now" on Later.
		rate.SetButtonText("Sure", "Not now");
		Assert.Equal(new[] { "Sure", "Not now" }, dialog.GetComponentsInChildren<Text>().Select(t => t.text));
		EngineHost.Run(1);
		Assert.Equal(1, dialog.transform.localScale.x);
		rate.RateNow();
		// The handler result and the destroyed dialog are only checked after one frame step; a
		// destroyed object then tests false.
		EngineHost.Step();
		Assert.True(rated);
		Assert.False(dialog);

		// This dialog has no text children, and Later must still report false and close it.
		dialog = new GameObject("RateUs");
		rate = dialog.AddComponent<RateUsDialog>();
		rate.rateUsDialog = dialog.transform;
		rate.handler = r => rated = r;
		rate.Later();
		EngineHost.Step();
		Assert.False(rated);
		Assert.False(dialog);
	}
}

public class WebViewTests
{
	[Fact]
	public void WebViewCallsReachTheNativePluginAndItsCallbacksAnswer()
	{
		Play.Start();
		var web = new WebViewManager();
		string heard = null;
		web.loadWebView("https://page", url => url + "?from=app", url => heard = url);
		var load = EngineHost.nativeCalls.Last();
		Assert.Equal("loadWebView", load.Key);
		Assert.Equal(new object[] { "https://page", 0 }, load.Value.Take(2));
		Assert.Equal("https://next?from=app", ((AndroidJavaProxy)load.Value[2]).Invoke("redirectURL", new object[] { "https://next" }));
		Assert.Equal("https://next", heard);
		web.displayWebView();
		web.closeWebView();
		// Skip(1) drops the loadWebView call, so display and close must follow it in this order,
		// with nothing else.
		Assert.Equal(new[] { "displayWebView", "closeWebView" }, EngineHost.nativeCalls.Skip(1).Select(c => c.Key));

		int closed = 0;
		new AndroidWV().closeWebView(r => closed = r);
		((AndroidJavaProxy)EngineHost.nativeCalls.Last().Value[0]).Invoke("closeBrowserView", new object[] { 7 });
		// The number passed to closeBrowserView, 7, must reach the handler unchanged.
		Assert.Equal(7, closed);
	}

	[Fact]
	public void ThePanelsCloseButtonHidesItOnTheNextFrameAndRaisesClosed()
	{
		Play.Start();
		WebViewUI ui = Play.Find("Canvas").AddComponent<WebViewUI>();
		bool closed = false;
		ui.webViewClosed += status => closed = status;
		ui.OpenWebView();
		Assert.True(ui.webPanel.activeSelf);
		Assert.Equal("Canvas", ui.webPanel.transform.parent.name);
		Program.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
		// Clicking close leaves the panel shown in the same frame; it is hidden only after the
		// next step, when webViewClosed has fired with true.
		Assert.True(ui.webPanel.activeSelf);
		EngineHost.Step();
		Assert.False(ui.webPanel.activeSelf);
		Assert.True(closed);
	}
}

public class ConfigTests
{
	[Fact]
	public void IapConfigReturnsItsJsonAndJsonParseReadsJson()
	{
		// The config is compared as exact text, with empty item maps on both platforms.
		Assert.Equal("{\"android\":{\"iap\":{\"key\":\"YOUR_GOOGLE_PLAY_LICENSE_KEY\",\"items\":{}}},\"ios\":{\"iap\":{\"items\":{}}}}", BrivaRexConfig.IAPConfig());
		JSONNode node = JSON.Parse(" {\"a\": [1, -2.5e3, \"x\\\"y\", true, false, null], \"b\": {\"c\": \"\\u00e9\"}} ");
		Assert.Equal("{\"a\":[1,-2.5e3,\"x\\\"y\",true,false,null],\"b\":{\"c\":\"\u00e9\"}}", node.ToString());
		Assert.Equal("\u00e9", node["b"]["c"].Value);
		// A missing colon between key and value makes Parse throw FormatException.
		Assert.Throws<FormatException>(() => JSON.Parse("{\"a\" 1}"));
	}
}
