// Stand-in for the Unity engine's WWW and WWWForm, doing real HTTP. The request is made when the WWW is created and
// finishes before the next frame, so a coroutine that yields it resumes at the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add(Tuple.Create(fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			var multipart = new MultipartFormDataContent();
			foreach (var f in fields) multipart.Add(new StringContent(f.Value), f.Key);
			foreach (var f in files)
			{
				var part = new ByteArrayContent(f.Item2);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4);
				multipart.Add(part, f.Item1, f.Item3);
			}
			return multipart;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// This ignores the downloaded bytes and gives a blank 1x1 texture, where Unity decodes the
		/// image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) request.Content = form.Content();
				using (var response = client.Send(request))
				{
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is HttpRequestException || e is TaskCanceledException ? e.Message : e.GetType().Name + ": " + e.Message;
				bytes = new byte[0];
			}
			isDone = true;
		}

		/// <summary>
		/// This is empty here, where Unity loads the downloaded image into tex.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
		public void Dispose() { }
	}
}
