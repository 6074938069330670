/*
 * Answers HTTP requests one at a time on a background thread, on a loopback port the OS picks
 * (port 0). Each URL is recorded in requests before answer chooses the reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// An HTTP proxy on 127.0.0.1 for the tests: EngineHost.proxy points every request here, and
/// answer gives the status and body for each URL asked for.
/// </summary>
sealed class LocalServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	public readonly List<string> requests = new List<string>();

	public LocalServer(Func<string, KeyValuePair<int, string>> answer)
	{
		listener.Start();
		EngineHost.proxy = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(() =>
		{
			try
			{
				while (true)
					using (TcpClient client = listener.AcceptTcpClient())
					using (NetworkStream stream = client.GetStream())
					{
						var reader = new StreamReader(stream);
						// Through a proxy the request line carries the absolute URL, which the
						// tests compare against.
						string url = reader.ReadLine().Split(' ')[1];
						// Skips headers up to the blank line; request bodies are not read.
						while (reader.ReadLine() != "") { }
						lock (requests) requests.Add(url);
						var reply = answer(url);
						byte[] body = Encoding.UTF8.GetBytes(reply.Value);
						// Content-Length with Connection: close lets the client finish reading
						// once the using blocks close the socket.
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + reply.Key + " X\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
						stream.Write(head, 0, head.Length);
						stream.Write(body, 0, body.Length);
					}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	/// <summary>
	/// Stopping the listener makes AcceptTcpClient throw, and the catch ends the thread.
	/// </summary>
	public void Dispose() { listener.Stop(); }
}
