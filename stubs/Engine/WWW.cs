// Stand-in for Unity 4's WWW and WWWForm: real HTTP through HttpClient (done before the constructor
// returns, so a run is repeatable), and file:// / jar:file:// reads of Assets/StreamingAssets/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		/// <summary>postData null: GET with the headers; else POST of postData.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://")) Request(postData, headers ?? new Dictionary<string, string>());
				else ReadFile();
			}
			catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is System.Threading.Tasks.TaskCanceledException)
			{
				error = ex.Message;
				text = "";
			}
		}

		void Request(byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", headers.TryGetValue("Content-Type", out string type) ? type : "application/x-www-form-urlencoded");
			}
			foreach (KeyValuePair<string, string> h in headers)
				if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			using (HttpResponseMessage response = client.Send(request))
			{
				string status = (int)response.StatusCode + " " + response.ReasonPhrase;
				responseHeaders["STATUS"] = "HTTP/1.1 " + status;
				foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				string body = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8).ReadToEnd();
				if (response.IsSuccessStatusCode) text = body;
				else { text = ""; error = status; }
			}
		}

		void ReadFile()
		{
			string path = url.StartsWith("jar:file://") ? Path.Combine(Application.dataPath, "StreamingAssets", url.Substring(url.IndexOf("!/assets/") + 9))
				: url.StartsWith("file://") ? url.Substring(7) : url;
			text = File.ReadAllText(path);
		}

		public string url { get; private set; }

		public bool isDone { get { return true; } }

		public string text { get; private set; }

		public string error { get; private set; }

		public Dictionary<string, string> responseHeaders { get; private set; }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

		/// <summary>
		/// Does nothing here, whereas Unity's Dispose aborts the request and frees its resources.
		/// </summary>
		public void Dispose() { }
	}
}
