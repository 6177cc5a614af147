// Stand-in for the HTTPDNS SDK's Java wrapper and the server behind it: each member that
// AndroidValbelixHelper calls, doing the work with a cache of its own. Names are resolved with the system
// resolver, except those listed in the hosts-format file that the environment variable HTTPDNS_HOSTS names.
// No expiry, speed test or scheduling.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using android.content;

namespace com.ixvonex.pdns.android.sdk.wrapper {
	public class ValbelixWrapper {
		private static readonly Dictionary<string, IPAddress[]> cache = new Dictionary<string, IPAddress[]>(StringComparer.OrdinalIgnoreCase);
		private static readonly SortedDictionary<string, object> settings = new SortedDictionary<string, object>();
		private static string accountId;
		internal static string accessKeySecret;
		private static bool enableIPv6;
		private static int lookups;

		public static void init(Context context, string account) {
			accountId = account;
		}

		public static void setAccessKeyId(string accessKeyId) {
			settings["accessKeyId"] = accessKeyId;
		}

		public static void setAccessKeySecret(string secret) {
			accessKeySecret = secret;
		}

		public static void setEnableShort(bool enable) {
			settings["enableShort"] = enable;
		}

		public static void setEnableIPv6(bool enable) {
			enableIPv6 = enable;
			settings["enableIPv6"] = enable;
		}

		public static void setIspEnable(bool enable) {
			settings["ispEnable"] = enable;
		}

		public static void setEnableCache(bool enable) {
			settings["enableCache"] = enable;
		}

		public static void setEnableSpeedTest(bool enable) {
			settings["enableSpeedTest"] = enable;
		}

		public static void setEnableSchedulePrefetch(bool enable) {
			settings["enableSchedulePrefetch"] = enable;
		}

		public static void setMaxTtlCache(int seconds) {
			settings["maxTtlCache"] = seconds;
		}

		public static void setMaxNegativeCache(int seconds) {
			settings["maxNegativeCache"] = seconds;
		}

		public static void setSchemaType(string schema) {
			settings["schemaType"] = schema;
		}

		public static void setSpeedPort(int port) {
			settings["speedPort"] = port;
		}

		public static void setMaxCacheSize(int size) {
			settings["maxCacheSize"] = size;
		}

		public static void preLoadDomains(string hosts) {
			foreach (string host in hosts.Split(';', StringSplitOptions.RemoveEmptyEntries)) {
				cache[host] = resolve(host);
			}
		}

		public static string getIpsByCacheWithDomain(string host, bool expiredIPEnabled) {
			return byCache(host, true, true);
		}

		public static string getIpv4ByCacheWithDomain(string host, bool expiredIPEnabled) {
			return byCache(host, true, false);
		}

		public static string getIpv6ByCacheWithDomain(string host, bool expiredIPEnabled) {
			return byCache(host, false, true);
		}

		public static string getIPsV4ByHost(string host) {
			return join(resolve(host), true, false);
		}

		public static string getIPsV6ByHost(string host) {
			return join(resolve(host), false, true);
		}

		public static string getIPV4ByHost(string host) {
			return getIPsV4ByHost(host).Split(';')[0];
		}

		public static string getIPV6ByHost(string host) {
			return getIPsV6ByHost(host).Split(';')[0];
		}

		public static string getRequestReportInfo() {
			return JsonSerializer.Serialize(new Dictionary<string, object> {
				["accountId"] = accountId, ["settings"] = settings, ["lookups"] = lookups });
		}

		/// <summary>
		/// A host not cached yet answers "" and is resolved into the cache for the next call.
		/// </summary>
		private static string byCache(string host, bool ipv4, bool ipv6) {
			IPAddress[] addresses;
			if (!cache.TryGetValue(host, out addresses)) {
				cache[host] = resolve(host);
				return "";
			}
			return join(addresses, ipv4, ipv6 && enableIPv6);
		}

		/// <summary>
		/// IPv4 addresses first, then IPv6, ';'-joined.
		/// </summary>
		private static string join(IPAddress[] addresses, bool ipv4, bool ipv6) {
			return string.Join(";", addresses
				.Where(address => address.AddressFamily == AddressFamily.InterNetwork ? ipv4 : ipv6 && address.AddressFamily == AddressFamily.InterNetworkV6)
				.OrderBy(address => address.AddressFamily));
		}

		private static IPAddress[] resolve(string host) {
			lookups++;
			string hostsFile = Environment.GetEnvironmentVariable("HTTPDNS_HOSTS");
			if (hostsFile != null) {
				IPAddress[] listed = File.ReadLines(hostsFile)
					.Select(line => line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
					.Where(fields => fields.Skip(1).Contains(host, StringComparer.OrdinalIgnoreCase))
					.Select(fields => IPAddress.Parse(fields[0])).ToArray();
				if (listed.Length > 0) {
					return listed;
				}
			}
			try {
				return Dns.GetHostAddresses(host);
			} catch (SocketException) {
				return new IPAddress[0];
			}
		}
	}
}
