/*
 * Plays the image-download scripts against the loopback server of TestHost, with img.test
 * preloaded into HTTPDNS, and checks the saved file, the image on the RawImage and what is logged
 * on failure.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using Ixvonex.pdns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests {
	private static readonly string dir = Path.Combine(Application.persistentDataPath, "resources");

	public SceneTests() {
		// This empty call makes sure TestHost's static constructor has started the server on port
		// 80 before any request is sent.
		TestHost.start();
		ValbelixHelper.setPreloadDomains(new List<string> { "img.test" });
	}

	/// <summary>
	/// Deleting a leftover file makes the assertion read only what this run wrote.
	/// </summary>
	private static string freshFile(string name) {
		string file = Path.Combine(dir, name);
		if (File.Exists(file)) {
			File.Delete(file);
		}
		return file;
	}

	private static byte[] imageOf(RawImage rawImage) {
		return ((Texture2D)rawImage.texture).EncodeToPNG();
	}

	[Fact]
	public void downloadThroughHttpdnsSavesTheImageAndSetsIt() {
		string file = freshFile("saved.png");
		RawImage rawImage = new GameObject("RawImage").AddComponent<RawImage>();
		new DownloadWithHttpWebRequest(rawImage).downloadImage("http://img.test/saved.png", rawImage);

		// The Host header still names img.test, while the connection reached the loopback server.
		Assert.Equal("img.test", TestHost.lastHost);
		Assert.Equal(TestHost.image, File.ReadAllBytes(file));
		Assert.Equal(TestHost.image, imageOf(rawImage));
	}

	[Fact]
	public void redirectToAPathIsFollowed() {
		string file = freshFile("redirected.png");
		// A request for /moved/redirected.png gets a 302 with Location /redirected.png, which ends
		// in .png and so answers the image.
		MyDownloadJob.downloadImage(dir, file, "http://img.test/moved/redirected.png");
		Assert.Equal(TestHost.image, File.ReadAllBytes(file));
	}

	[Fact]
	public void errorStatusIsThrown() {
		WebException error = Assert.Throws<WebException>(() => MyDownloadJob.downloadImage(dir, freshFile("missing"), "http://img.test/missing"));
		Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
	}

	[Fact]
	public void downloadWithoutRawImageComponentOnlyLogs() {
		GameObject target = new GameObject("RawImage");
		DownloadListener listener = new GameObject("DownloadListener").AddComponent<DownloadListener>();
		// The target object has no RawImage component, and the test expects the listener to log
		// that and add none.
		Assert.Contains("can not find rawimage", TestHost.logOf(listener.download));
		Assert.Null(target.GetComponent<RawImage>());
	}

	[Fact]
	public void unityWebRequestSetsTheImageAndLogsAnHttpError() {
		RawImage rawImage = new GameObject("RawImage").AddComponent<RawImage>();
		DownloadImageWithUnityWebRequest loader = new DownloadImageWithUnityWebRequest(rawImage);

		// The 404 from the server becomes the error text, and the texture stays unset.
		Assert.Contains("404", TestHost.logOf(() => loader.downloadImage("http://127.0.0.1/missing", rawImage)));
		Assert.Null(rawImage.texture);
		loader.downloadImage("http://127.0.0.1/direct.png", rawImage);
		Assert.Equal(TestHost.image, imageOf(rawImage));
	}

	[Fact]
	public void localAssetShowsTheBundledTexture() {
		RawImage rawImage = new GameObject("RawImage").AddComponent<RawImage>();
		new LocalAsset().downloadImage("ignored", rawImage);
		Assert.Equal(TestHost.image, imageOf(rawImage));
	}
}
