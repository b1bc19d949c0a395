// Stand-in for the Unity engine's WWW and WWWForm, which can't be had here: real HTTP through
// .NET's HttpClient, whose default proxy setting (http_proxy) is honoured.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>A GET, or a POST of a form's fields; a coroutine that yields it waits for the answer.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task task;
		string answer = "";
		string failure;

		public WWW(string url) { task = Fetch(() => client.GetAsync(url)); }
		public WWW(string url, WWWForm form) { task = Fetch(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields))); }

		async Task Fetch(Func<Task<HttpResponseMessage>> send)
		{
			try
			{
				HttpResponseMessage response = await send();
				answer = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { failure = e.Message; }
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return isDone ? answer : ""; } }
		public string error { get { return isDone ? failure : null; } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
