/*
 * Checks the HTTPDNS helpers over the stubs: scene start leaves the account, settings and
 * preloaded hosts behind, a cache lookup answers empty until its host is cached, IPv6 stays hidden
 * until enabled, the Android by-host calls answer at once, and the iOS helper answers from its own
 * cache. Tests run one at a time, so state left by one test can reach the next.
 */
using System.Collections.Generic;
using System.Text.Json;
using Ixvonex.pdns;
using Ixvonex.pdns.Android;
using Ixvonex.pdns.IOS;
using UnityEngine;
using Xunit;

public class PluginTests {
	[Fact]
	public void sceneStartConfiguresAndPreloads() {
		TestHost.startScene(new GameObject("DownloadListener").AddComponent<DownloadListener>());

		JsonElement report = JsonDocument.Parse(ValbelixHelper.getRequestReportInfo()).RootElement;
		Assert.Equal("YOUR_ACCOUNT_ID", report.GetProperty("accountId").GetString());
		Assert.Equal("https", report.GetProperty("settings").GetProperty("schemaType").GetString());
		// Only a host preloaded by Start can answer on its first cache lookup; an uncached host
		// answers empty, as the next test shows.
		Assert.Equal(new List<string> { "127.0.0.1" }, ValbelixHelper.getIpsByCacheWithDomain("img.alicdn.com", true));
	}

	[Fact]
	public void uncachedHostAnswersFromTheNextCall() {
		Assert.Empty(ValbelixHelper.getIpsByCacheWithDomain("uncached.test", true));
		Assert.Equal(new List<string> { "127.0.0.1" }, ValbelixHelper.getIpsByCacheWithDomain("uncached.test", true));
	}

	[Fact]
	public void ipv6OnlyWhenEnabled() {
		ValbelixHelper.setPreloadDomains(new List<string> { "img.test" });
		// The host is cached, yet this is empty because IPv6 is off, so the combined lookup below
		// also gives only the IPv4 address.
		Assert.Empty(ValbelixHelper.getIpv6ByCacheWithDomain("img.test", false));
		Assert.Equal(new List<string> { "127.0.0.1" }, ValbelixHelper.getIpsByCacheWithDomain("img.test", false));
		ValbelixHelper.setIpv6Enable(true);
		try {
			Assert.Equal(new List<string> { "::1" }, ValbelixHelper.getIpv6ByCacheWithDomain("img.test", false));
			Assert.Equal(new List<string> { "127.0.0.1" }, ValbelixHelper.getIpv4ByCacheWithDomain("img.test", false));
			Assert.Equal(new List<string> { "127.0.0.1", "::1" }, ValbelixHelper.getIpsByCacheWithDomain("img.test", false));
		} finally {
			// IPv6 is turned off again even when an assertion fails, so later tests start with it
			// off.
			ValbelixHelper.setIpv6Enable(false);
		}
	}

	[Fact]
	public void androidBridgeResolvesByHostAtOnce() {
		// No preload is needed here, because these calls resolve when asked, unlike the cache
		// lookups.
		Assert.Equal("127.0.0.1", AndroidValbelixHelper.getIPV4ByHost("img.test"));
		Assert.Equal("::1", AndroidValbelixHelper.getIPV6ByHost("img.test"));
		Assert.Equal(new List<string> { "127.0.0.1" }, AndroidValbelixHelper.getIPsV4ByHost("img.test"));
		Assert.Equal(new List<string> { "::1" }, AndroidValbelixHelper.getIPsV6ByHost("img.test"));
	}

	[Fact]
	public void iosBridgeAnswersFromItsNativeCache() {
		IOSValbelixHelper.setAccountId("ios-account");
		IOSValbelixHelper.setTimeout(5);
		IOSValbelixHelper.setPreloadDomains(new List<string> { "localhost" });

		Assert.Contains("127.0.0.1", IOSValbelixHelper.getIpv4ByCacheWithDomain("localhost", true));
		Assert.Empty(IOSValbelixHelper.getIpv6ByCacheWithDomain("localhost", true));
		Assert.Empty(IOSValbelixHelper.getIpsByCacheWithDomain("not-preloaded.test", true));
		JsonElement report = JsonDocument.Parse(IOSValbelixHelper.getRequestReportInfo()).RootElement;
		Assert.Equal("ios-account", report.GetProperty("accountId").GetString());
		Assert.Equal(5, report.GetProperty("timeout").GetInt32());
	}
}
