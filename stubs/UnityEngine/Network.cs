// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request through HttpClient, which
// honours HTTP_PROXY. The request runs in the background; a coroutine that yields it waits until done.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = "application/octet-stream") {
			var part = new ByteArrayContent(contents);
			part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
			content.Add(part, fieldName, fileName);
		}
	}

	public class WWW {
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> request;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) {
			this.url = url;
			request = Fetch(form == null ? client.GetAsync(url) : client.PostAsync(url, form.content));
		}

		static async Task<byte[]> Fetch(Task<HttpResponseMessage> send) {
			HttpResponseMessage response = await send;
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsByteArrayAsync();
		}

		public string url { get; private set; }
		public bool isDone => request.IsCompleted;
		public string error => request.IsFaulted ? request.Exception.InnerException.Message : null;
		public byte[] bytes => request.IsCompletedSuccessfully ? request.Result : new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
	}
}
