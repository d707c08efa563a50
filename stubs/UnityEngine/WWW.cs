// Unity engine stand-in: web requests over .NET's HTTP client, each answered before the next frame (within the client's
// timeout), so a run does not depend on the machine's speed; HostMap sends a named host to this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		// The stand-in's setting: a host name the game names, and the "address:port" on this machine that answers for it.
		public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();

		private static readonly List<WWW> pending = new List<WWW>();

		private readonly Task task;
		private bool answered;
		private byte[] responseBytes = new byte[0];
		private string errorText;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Map(url));
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> header in headers)
				{
					if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
					{
						request.Content.Headers.Remove(header.Key);
						request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
			}
			this.task = this.Send(request);
			pending.Add(this);
		}

		// The player loop's part before each frame: the requests sent so far have their answers.
		internal static void AnswerPending()
		{
			foreach (WWW www in pending)
			{
				www.task.Wait();
				www.answered = true;
			}
			pending.Clear();
		}

		private static string Map(string url)
		{
			UriBuilder uri = new UriBuilder(url);
			string local;
			if (HostMap.TryGetValue(uri.Host, out local))
			{
				string[] parts = local.Split(':');
				uri.Scheme = "http";
				uri.Host = parts[0];
				uri.Port = parts.Length > 1 ? int.Parse(parts[1]) : 80;
			}
			return uri.Uri.ToString();
		}

		private async Task Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				this.responseBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
				{
					this.errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				this.errorText = e.Message;
			}
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return this.answered; }
		}

		public string error
		{
			get { return this.isDone ? this.errorText : null; }
		}

		public byte[] bytes
		{
			get { return this.isDone ? this.responseBytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(this.bytes); }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(this.bytes);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			texture.LoadImage(this.bytes);
		}

		public void Dispose()
		{
		}
	}
}
