// Stands in for Unity's UnityEngine.WWW: an HTTP GET started when it is made, done through
// HttpClient in the background; a coroutine that yields it waits until the reply is in.
// Only loopback addresses are reached; any other host is answered with an error.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		volatile bool m_Done;
		string m_Text = string.Empty;
		string m_Error;

		public WWW(string url)
		{
			HttpGet.Start(url, (text, error) => { m_Text = text; m_Error = error; m_Done = true; });
		}

		public override bool keepWaiting { get { return !m_Done; } }

		// The reply's body ("" until done).
		public string text { get { return m_Text; } }

		// null on success, else what went wrong (an HTTP status such as "404 Not Found").
		public string error { get { return m_Error; } }
	}

	// The GET behind WWW and UnityWebRequest: done(text, httpError or null, networkError or null).
	internal static class HttpGet
	{
		static readonly HttpClient client = new HttpClient();

		internal static void Start(string url, Action<string, string> done)
		{
			Start(url, (text, httpError, networkError) => done(text, networkError ?? httpError));
		}

		internal static void Start(string url, Action<string, string, string> done)
		{
			System.Threading.Interlocked.Increment(ref StubPlayer.pendingIO);
			Task.Run(async () =>
			{
				string text = string.Empty, httpError = null, networkError = null;
				try
				{
					Uri uri = new Uri(url);
					if (!uri.IsLoopback)
						throw new HttpRequestException("Cannot connect to destination host " + uri.Host + " (only loopback is reachable)");
					using (HttpResponseMessage response = await client.GetAsync(uri))
					{
						text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							httpError = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					networkError = e.Message;
				}
				done(text, httpError, networkError);
				System.Threading.Interlocked.Decrement(ref StubPlayer.pendingIO);
			});
		}
	}
}
