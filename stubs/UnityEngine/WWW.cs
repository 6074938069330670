// Stand-in for the Unity engine (not the engine itself): WWW, a real request. A file URL reads
// the file; http and https go through HttpClient (through EngineHost.proxy when it is set).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task task;

		public string url { get; private set; }
		/// <summary>Null on success, the reason otherwise.</summary>
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url)
		{
			this.url = url;
			task = url.StartsWith("file://") ? Task.Run(() => ReadFile(url.Substring("file://".Length))) : Task.Run(Download);
		}

		void ReadFile(string path)
		{
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; }
		}

		async Task Download()
		{
			var handler = new HttpClientHandler();
			if (EngineHost.proxy != null) handler.Proxy = new WebProxy(EngineHost.proxy);
			else handler.UseProxy = false;
			try
			{
				using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					bytes = await response.Content.ReadAsByteArrayAsync();
					if ((int)response.StatusCode >= 400) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; }
		}
	}
}
