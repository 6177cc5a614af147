// Stand-in for Unity's UnityEngine.Networking: SendWebRequest fetches http://, https:// and file:// URLs
// for real, with .NET's own client, before it returns.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking {
	public class UnityWebRequest : IDisposable {
		private readonly string url;
		public readonly DownloadHandler downloadHandler;
		public bool isNetworkError;
		public bool isHttpError;
		public string error;

		internal UnityWebRequest(string url, DownloadHandler downloadHandler) {
			this.url = url;
			this.downloadHandler = downloadHandler;
		}

		/// <summary>
		/// Unity's SendWebRequest starts the transfer and returns an asynchronous operation that
		/// finishes later, but this stub completes the whole request before it returns and hands
		/// back the request itself.
		/// </summary>
		public UnityWebRequest SendWebRequest() {
			try {
				Uri uri = new Uri(url);
				if (uri.IsFile) {
					downloadHandler.data = File.ReadAllBytes(uri.LocalPath);
					return this;
				}
				using (HttpClient client = new HttpClient())
				using (HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult()) {
					downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					isHttpError = (int)response.StatusCode >= 400;
					if (isHttpError) {
						error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				isNetworkError = true;
				error = e.Message;
			}
			return this;
		}

		public void Dispose() {
		}
	}

	public class DownloadHandler {
		internal byte[] data = new byte[0];

		public string text {
			get { return Encoding.UTF8.GetString(data); }
		}
	}

	public class DownloadHandlerTexture : DownloadHandler {
		public Texture2D texture {
			get { return new Texture2D(data); }
		}

		public static Texture2D GetContent(UnityWebRequest www) {
			return ((DownloadHandlerTexture)www.downloadHandler).texture;
		}
	}

	public class UnityWebRequestTexture {
		public static UnityWebRequest GetTexture(string uri) {
			return new UnityWebRequest(uri, new DownloadHandlerTexture());
		}
	}
}
