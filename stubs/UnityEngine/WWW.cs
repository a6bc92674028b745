// Stand-in for Unity's WWW (not Unity's code): a real HTTP GET through HttpClient, so the standard http_proxy
// setting applies. A coroutine that yields it goes on once it is done.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task request;

		public WWW(string url)
		{
			request = Get(url);
		}

		public bool isDone { get { return request.IsCompleted; } }

		/// <summary>Null on success, else the failure (a status that is not 2xx too).</summary>
		public string error { get; private set; }
		public string text { get; private set; } = string.Empty;

		async Task Get(string url)
		{
			try {
				using (var client = new HttpClient()) {
					HttpResponseMessage response = await client.GetAsync(url);
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) {
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
