using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: points the HTTPDNS stand-in at the tests' hosts file, plays Unity's calls,
/// and serves HTTP on 127.0.0.1:80, where a path under /moved/ answers 302 to the rest of it, a .png path
/// answers the image and any other path 404.
/// </summary>
static class TestHost {
	public static readonly byte[] image = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "2_3.png"));
	public static string lastHost;

	[ModuleInitializer]
	internal static void useTestHosts() {
		Environment.SetEnvironmentVariable("HTTPDNS_HOSTS", Path.Combine(AppContext.BaseDirectory, "hosts"));
	}

	static TestHost() {
		TcpListener listener = new TcpListener(IPAddress.Loopback, 80);
		listener.Start();
		new Thread(() => {
			while (true) {
				serve(listener.AcceptTcpClient());
			}
		}) { IsBackground = true }.Start();
	}

	public static void start() {
	}

	public static void startScene(DownloadListener listener) {
		typeof(DownloadListener).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(listener, null);
	}

	public static string logOf(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	static void serve(TcpClient client) {
		using (client) {
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream);
			string path = reader.ReadLine().Split(' ')[1];
			for (string line = reader.ReadLine(); line != ""; line = reader.ReadLine()) {
				if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) {
					lastHost = line.Substring(5).Trim();
				}
			}
			string status = path.StartsWith("/moved/") ? "302 Found\r\nLocation: " + path.Substring(6)
				: path.EndsWith(".png") ? "200 OK" : "404 Not Found";
			byte[] body = status == "200 OK" ? image : new byte[0];
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
