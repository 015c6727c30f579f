// Stands in for Unity's UnityEngine.Networking.UnityWebRequest (the 2017-era Get/Send/isError
// shape), its DownloadHandler, and the AsyncOperation that Send() returns for a coroutine to yield.
// Real HTTP through HttpClient; only loopback addresses are reached.
namespace UnityEngine
{
	public class AsyncOperation : CustomYieldInstruction
	{
		internal volatile bool done;

		public override bool keepWaiting { get { return !done; } }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal string m_Text = string.Empty;

		public string text { get { return m_Text; } }
	}

	public class UnityWebRequest
	{
		readonly string m_Url;

		UnityWebRequest(string url) { m_Url = url; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

		public DownloadHandler downloadHandler { get; } = new DownloadHandler();

		// True when no reply came (a system error); an HTTP error status still has isError false.
		public bool isError { get; private set; }

		public string error { get; private set; }

		public AsyncOperation Send()
		{
			AsyncOperation op = new AsyncOperation();
			HttpGet.Start(m_Url, (text, httpError, networkError) =>
			{
				downloadHandler.m_Text = text;
				error = networkError ?? httpError;
				isError = networkError != null;
				op.done = true;
			});
			return op;
		}
	}
}
