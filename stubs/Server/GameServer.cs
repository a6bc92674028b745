// Stand-in for the publisher's server (not its code), kept in memory: an HttpListener on a port (8642 unless
// given) that takes any host, so the game keeps its own URLs and reaches it through http_proxy.
// dataTransfer_add stores name and date_text under a new code; dataTransfer_get gives them back for a known code
// (404 for an unknown one); the notice address answers that there is no notice (an empty body).
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class GameServer
{
	static readonly ConcurrentDictionary<string, string[]> saves = new ConcurrentDictionary<string, string[]>();

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
		Start(port);
		Console.WriteLine("Server stand-in on port " + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(int port)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://+:" + port + "/");
		listener.Start();
		new Thread(() => {
			try {
				while (true) {
					Answer(listener.GetContext());
				}
			} catch (Exception) when (!listener.IsListening) {
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext context)
	{
		var query = context.Request.QueryString;
		string body = string.Empty;
		switch (context.Request.Url.AbsolutePath) {
		case "/dataTransfer_add":
			string code;
			do {
				code = Random.Shared.Next(10000000, 100000000).ToString();
			} while (!saves.TryAdd(code, new[] { query["name"], query["date_text"] }));
			body = JsonSerializer.Serialize(new {
				title = "Data saved",
				text = "Your code: " + code + "\nEnter it on your new phone to restore your data.",
				code,
			});
			break;
		case "/dataTransfer_get":
			if (saves.TryGetValue(query["code"] ?? string.Empty, out string[] save)) {
				body = JsonSerializer.Serialize(new { name = save[0], date_text = save[1] });
			} else {
				context.Response.StatusCode = 404;
			}
			break;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}
}
