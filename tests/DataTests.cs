/*
 * Tests the cache, then server, then bundle lookup in
 * Utilities.GetDataFromCacheOrInternetOrAssets, plus the GET, connection-check and storage
 * helpers. Each test starts a fresh world with Play.Start and sends HTTP through a LocalServer
 * proxy. The callbacks arrive asynchronously, so the tests step the engine frame by frame until
 * they fire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using BrivaRex;
using UnityEngine;
using Xunit;

public class DataTests
{
	const string Server = BrivaRexConfig.SERVER_URL;

	static KeyValuePair<int, string> Reply(int status, string body) { return new KeyValuePair<int, string>(status, body); }

	/// <summary>Runs frames until the data comes back.</summary>
	static string Fetch(string path)
	{
		bool done = false;
		// Starts as a non-null value so that a fetch whose callback never fires returns "none",
		// which differs from the null that a failed lookup reports.
		string text = "none";
		Utilities.GetDataFromCacheOrInternetOrAssets(Server, path, www => { done = true; text = www == null ? null : Encoding.UTF8.GetString(www.bytes); });
		// The wait is capped at 1000 frames with a 2 ms sleep each, which gives the proxy's
		// background thread time to answer.
		for (int i = 0; i < 1000 && !done; i++)
		{
			EngineHost.Step();
			Thread.Sleep(2);
		}
		return text;
	}

	[Fact]
	public void DataComesFromTheCacheThenTheServerThenTheBundleElseNull()
	{
		Play.Start();
		// An empty temporary bundle folder means only files the test writes into it can be found
		// there.
		EngineHost.streamingAssetsPath = Directory.CreateTempSubdirectory("bundle").FullName;
		using (var server = new LocalServer(url => url.EndsWith("/thumbs.xml") ? Reply(200, "from server") : Reply(404, "")))
		{
			Assert.Equal("from server", Fetch("thumbs.xml"));
			Assert.Equal(new[] { Server + "/thumbs.xml" }, server.requests);
			Assert.Equal("from server", File.ReadAllText(Path.Combine(Application.persistentDataPath, "thumbs.xml")));
			// The first fetch wrote the file to persistentDataPath, so this fetch is served from
			// that cache and the request count stays at one.
			Assert.Equal("from server", Fetch("thumbs.xml"));
			Assert.Single(server.requests);

			File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "version.txt"), "from bundle");
			Assert.Equal("from bundle", Fetch("version.txt"));
			Assert.Null(Fetch("missing.txt"));
			// version.txt and missing.txt each reached the server (404) before falling back, which
			// makes three requests: 1 + 1 + 1.
			Assert.Equal(3, server.requests.Count);

			// With no reachability the server is skipped entirely, so the count stays at 3 and a
			// file found nowhere gives null.
			EngineHost.internetReachability = NetworkReachability.NotReachable;
			Assert.Null(Fetch("other.txt"));
			Assert.Equal(3, server.requests.Count);
		}
	}

	[Fact]
	public void GetRequestsStorageAndTheConnectionCheck()
	{
		Play.Start();
		using (var server = new LocalServer(url => url.Contains("bing") ? Reply(200, "ok") : Reply(500, "")))
		{
			WWW answer = null;
			bool? online = null;
			Utilities.SendGetRequest(Server + "/ping", www => answer = www);
			Utilities.CheckInternetConnection(up => online = up);
			for (int i = 0; i < 1000 && (answer == null || online == null); i++)
			{
				EngineHost.Step();
				Thread.Sleep(2);
			}
			// Only URLs containing the test's substring get 200, so the ping gets 500 and its WWW
			// error text begins with that status.
			Assert.StartsWith("500", answer.error);
			Assert.True(online);
		}
		Utilities.SaveTextInPersistantStorage("note.txt", "saved");
		Assert.Equal("saved", File.ReadAllText(Path.Combine(Application.persistentDataPath, "note.txt")));
	}
}
