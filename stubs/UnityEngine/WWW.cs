// Stand-in for the Unity engine: WWW (a GET or POST over real HTTP, started at once; the first look at it
// waits for its answer, since the host runs game time faster than the network's) and WWWForm (fields sent
// as a url-encoded form).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(20) };

		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			m_Task = Start(url, null, null);
		}

		public WWW(string url, WWWForm form)
		{
			m_Task = Start(url, new FormUrlEncodedContent(form.m_Fields), null);
		}

		// A POST of the bytes with these request headers (Content-Length is worked out from the bytes).
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			ByteArrayContent content = new ByteArrayContent(postData);
			m_Task = Start(url, content, headers);
		}

		Task Start(string url, HttpContent content, Hashtable headers)
		{
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
				return Task.CompletedTask;
			}
			request.Content = content;
			if (headers != null)
			{
				foreach (DictionaryEntry h in headers)
				{
					string key = h.Key.ToString();
					if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						content.Headers.TryAddWithoutValidation(key, h.Value.ToString());
					else if (!key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
						request.Headers.TryAddWithoutValidation(key, h.Value.ToString());
				}
			}
			return Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is TaskCanceledException ? "Request timed out" : e.Message;
			}
		}

		public bool isDone
		{
			get
			{
				WaitUntilDone();
				return true;
			}
		}

		// null after a success.
		public string error { get { return isDone ? m_Error : null; } }

		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }

		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : ""; } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		internal void WaitUntilDone()
		{
			try
			{
				m_Task.Wait();
			}
			catch (AggregateException)
			{
			}
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}
}
