// Stand-in for the Unity engine: WWW and UnityEngine.Networking.UnityWebRequest, really sending their HTTP requests on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	static class Http
	{
		internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
	}

	public class WWW : CustomYieldInstruction
	{
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		AssetBundle m_bundle;
		string m_cacheFile;

		public WWW(string url) : this(url, null) { }
		// a POST of postData with the headers
		public WWW(string url, byte[] postData, System.Collections.Generic.Dictionary<string, string> headers)
		{
			Start(() =>
			{
				var req = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData ?? new byte[0]) };
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				return req;
			});
		}

		WWW(string url, string cacheFile)
		{
			m_cacheFile = cacheFile;
			if (cacheFile != null && File.Exists(cacheFile)) { m_bytes = File.ReadAllBytes(cacheFile); m_done = true; return; }
			Start(() => new HttpRequestMessage(HttpMethod.Get, url));
		}

		void Start(Func<HttpRequestMessage> request)
		{
			lock (EngineLoop.s_pending) EngineLoop.s_pending.Add(() => m_done);
			Task.Run(async () =>
			{
				try
				{
					using (var resp = await Http.Client.SendAsync(request()))
					{
						m_bytes = await resp.Content.ReadAsByteArrayAsync();
						if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						else if (m_cacheFile != null)
						{
							Directory.CreateDirectory(Path.GetDirectoryName(m_cacheFile));
							File.WriteAllBytes(m_cacheFile, m_bytes);
						}
					}
				}
				catch (Exception e) { m_error = e.Message; }
				m_done = true;
			});
		}

		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress is only 0 or 1 in this stub, unlike Unity's WWW, which reports the fraction
		/// downloaded so far.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public override bool keepWaiting { get { return !m_done; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? System.Text.Encoding.UTF8.GetString(m_bytes) : ""; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_done || m_error != null) return null;
				return m_bundle ?? (m_bundle = AssetBundle.FromBytes(m_bytes));
			}
		}

		// the bundle from the cache file of (url, version) when there is one, else downloaded and kept there
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, Assets.CacheFile(url, version)); }

		public static string EscapeURL(string s) { return EscapeURL(s, System.Text.Encoding.UTF8); }
		public static string EscapeURL(string s, System.Text.Encoding e)
		{
			if (s == null) return null;
			var sb = new System.Text.StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(((int)b).ToString("x2"));
			}
			return sb.ToString();
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }
		protected virtual void ReceiveContentLength(int contentLength) { }
		protected virtual void CompleteContent() { }
		protected virtual float GetProgress() { return 0f; }
		/// <summary>
		/// Dispose does nothing in this stub, while Unity's frees the handler's native resources.
		/// </summary>
		public void Dispose() { }

		internal bool Receive(byte[] data, int length) { return ReceiveData(data, length); }
		internal void ContentLength(int length) { ReceiveContentLength(length); }
		internal void Complete() { CompleteContent(); }
	}

	public class DownloadHandlerScript : DownloadHandler
	{
		internal readonly byte[] m_buffer;
		public DownloadHandlerScript(byte[] preallocatedBuffer) { m_buffer = preallocatedBuffer; }
	}

	public class UnityWebRequest
	{
		volatile bool m_done;
		HttpResponseMessage m_response;
		string m_error;

		public UnityWebRequest(string url) { this.url = url; }

		public string url { get; set; }
		public string method { get; set; } = "GET";
		public DownloadHandler downloadHandler { get; set; }
		public bool isError { get { return m_done && m_error != null; } }
		public long responseCode { get { return m_response == null ? 0 : (long)m_response.StatusCode; } }

		public AsyncOperation Send()
		{
			lock (EngineLoop.s_pending) EngineLoop.s_pending.Add(() => m_done);
			Task.Run(Fetch);
			return new AsyncOperation { m_isDone = () => m_done };
		}

		async Task Fetch()
		{
			try
			{
				var req = new HttpRequestMessage(new HttpMethod(method), url);
				m_response = await Http.Client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead);
				if (downloadHandler != null)
				{
					var len = m_response.Content.Headers.ContentLength;
					if (len.HasValue) downloadHandler.ContentLength((int)len.Value);
					var buf = (downloadHandler as DownloadHandlerScript)?.m_buffer;
					if (buf == null || buf.Length == 0) buf = new byte[0x4000];
					using (var s = await m_response.Content.ReadAsStreamAsync())
					{
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
							if (!downloadHandler.Receive(buf, n)) break;
					}
					downloadHandler.Complete();
				}
			}
			catch (Exception e) { m_error = e.Message; }
			m_done = true;
		}

		public string GetResponseHeader(string name)
		{
			if (m_response == null) return null;
			System.Collections.Generic.IEnumerable<string> v;
			if (m_response.Headers.TryGetValues(name, out v) || m_response.Content.Headers.TryGetValues(name, out v)) return string.Join(",", v);
			return null;
		}
	}
}
