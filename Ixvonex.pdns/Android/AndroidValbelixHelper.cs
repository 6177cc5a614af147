/*
 * Bridges Unity C# calls to a static Java wrapper class on Android, with each public method
 * forwarding its arguments to a same-purpose static Java method through one lazily created
 * AndroidJavaClass handle. Setters pass values straight through, except setScheme, which maps an
 * int to a scheme string, and setPreloadDomains, which joins a list into one string. Lookups
 * return the Java result as is, or split a ';'-separated string into a list. setAccountId is the
 * only method that calls the Java "init", passing it the application context taken from Unity's
 * current activity.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

namespace Ixvonex.pdns.Android
{
	public class AndroidValbelixHelper {
		/// <summary>
		/// Cached class handle shared by every method; it stays null until getAliDnsWrapper first
		/// runs and is then reused for all later calls.
		/// </summary>
		private static AndroidJavaClass wrapper = null;
		public static string HTTP = "http";
		public static string HTTPS = "https";

		/// <summary>
		/// Returns the cached handle, creating it on first use, so later calls skip the class
		/// lookup; every public method starts here and does nothing, or returns a default, when
		/// this yields null.
		/// </summary>
		private static AndroidJavaClass getAliDnsWrapper() {
			if (wrapper != null) {
				return wrapper;
			}

			wrapper = new AndroidJavaClass("com.ixvonex.pdns.android.sdk.wrapper.ValbelixWrapper");
			if (wrapper != null) {
				return wrapper;
			}

			return null;
		}

		public static void setAccountId(String accountId) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				// UnityPlayer's static currentActivity is the route to an Android Context from
				// Unity; the activity is then asked for its application context, which goes to
				// "init" with the account id.
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				if (jc == null) {
					Debug.Log("unityPlayer is null");
					return;
				}

				AndroidJavaObject joActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				if (joActivity == null) {
					Debug.Log("joActivity is null");
					return;
				}

				AndroidJavaObject applicationContext = joActivity.Call<AndroidJavaObject>("getApplicationContext");
				ixvonexDnsWrapper.CallStatic("init", applicationContext, accountId);
			}
		}

		public static void setAccessKeySecret(String accessKeySecret) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setAccessKeySecret", accessKeySecret);
			}
		}

		public static void setAccessKeyId(String accessKeyId) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setAccessKeyId", accessKeyId);
			}
		}

		public static void setShortEnable(bool isOpenShort) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setEnableShort", isOpenShort);
			}
			
		}

		public static void setIpv6Enable(bool enableIPv6) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setEnableIPv6", enableIPv6);
			}
		}

		public static void setIspEnable(bool ispEnable) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setIspEnable", ispEnable);
			}
		}

		public static void setCacheEnable(bool enableCache) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setEnableCache", enableCache);
			}
		}

		public static void setSpeedTestEnable(bool enableSpeedTest) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setEnableSpeedTest", enableSpeedTest);
			}
		}

		public static void setSchedulePrefetchEnable(bool enableSchedulePrefetch) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setEnableSchedulePrefetch", enableSchedulePrefetch);
			}
		}

		public static void setMaxCacheTTL(int maxTtlCache) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setMaxTtlCache", maxTtlCache);
			}
		}

		public static void setMaxNegativeCache(int maxNegativeCache) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setMaxNegativeCache", maxNegativeCache);
			}
		}

		/// <summary>
		/// Maps the int onto the two scheme strings: 0 sends HTTP, 1 sends HTTPS, and any other
		/// value, such as 2 or -1, also falls back to HTTP.
		/// </summary>
		public static void setScheme(int schemaType) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				if (schemaType == 0) {
					ixvonexDnsWrapper.CallStatic("setSchemaType", HTTP);
				} else if (schemaType == 1) {
					ixvonexDnsWrapper.CallStatic("setSchemaType", HTTPS);
				} else {
					ixvonexDnsWrapper.CallStatic("setSchemaType", HTTP);
				}
			}
		}

		public static void setSpeedPort(int port) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setSpeedPort", port);
			}
		}

		public static void setCacheCountLimit(int maxCacheSize) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				ixvonexDnsWrapper.CallStatic("setMaxCacheSize", maxCacheSize);
			}
		}

		/// <summary>
		/// Joins hosts with ';' and no trailing separator, so ["a.com", "b.com"] becomes
		/// "a.com;b.com" and an empty list sends ""; a null list throws when Count is read.
		/// </summary>
		public static void setPreloadDomains(List<string> hosts) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				StringBuilder hostsStringBuilder = new StringBuilder();
				for (int i = 0; i < hosts.Count; i++) {
					hostsStringBuilder.Append(hosts[i]);
					if (i != hosts.Count - 1) {
						hostsStringBuilder.Append(";");
					}
				}
				ixvonexDnsWrapper.CallStatic("preLoadDomains", hostsStringBuilder.ToString());
			}
		}

		/// <summary>
		/// Returns the single string from the Java side unchanged, or null when no wrapper handle
		/// is available; getIPV4ByHost below works the same way.
		/// </summary>
		public static string getIPV6ByHost(String hostName) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				return ixvonexDnsWrapper.CallStatic<string>("getIPV6ByHost", hostName);
			}

			return null;
		}

		public static string getIPV4ByHost(String hostName) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				return ixvonexDnsWrapper.CallStatic<string>("getIPV4ByHost", hostName);
			}

			return null;
		}

		/**
		 * 获取指定域名的IP
		 */
		public static List<string> getIpsByCacheWithDomain(string hostName, bool expiredIPEnabled) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				string ipsStr = ixvonexDnsWrapper.CallStatic<string>("getIpsByCacheWithDomain", hostName, expiredIPEnabled);
				List<string> ips = new List<string>();
				string[] ipArray = ipsStr.Split(';');
				for (int i = 0; i < ipArray.Length; i++) {
					if (ipArray[i] == null || ipArray[i].Equals("")) {
						continue;
					}

					ips.Add(ipArray[i]);
				}

				return ips;
			}
			return null;
		}

		/// <summary>
		/// Same split-and-filter as the cache lookup, with only the host name passed; the result is
		/// a list, unlike the single string from getIPV6ByHost.
		/// </summary>
		public static List<string> getIPsV6ByHost(String hostName) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				string ipsStr = ixvonexDnsWrapper.CallStatic<string>("getIPsV6ByHost", hostName);
				List<string> ips = new List<string>();
				string[] ipArray = ipsStr.Split(';');
				for (int i = 0; i < ipArray.Length; i++) {
					if (ipArray[i] == null || ipArray[i].Equals("")) {
						continue;
					}

					ips.Add(ipArray[i]);
				}
				return ips;
			}

			return null;
		}

		/// <summary>
		/// IPv4 counterpart of getIPsV6ByHost, with the same ';' splitting and skipping of empty
		/// entries.
		/// </summary>
		public static List<string> getIPsV4ByHost(String hostName) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				string ipsStr = ixvonexDnsWrapper.CallStatic<string>("getIPsV4ByHost", hostName);
				List<string> ips = new List<string>();
				string[] ipArray = ipsStr.Split(';');
				for (int i = 0; i < ipArray.Length; i++) {
					if (ipArray[i] == null || ipArray[i].Equals("")) {
						continue;
					}

					ips.Add(ipArray[i]);
				}
				return ips;
			}

			return null;
		}

		/**
		 * 获取指定域名的IPv6地址
		 * @param isAllowExp 是否允许返回过期的解析结果
		 */
		public static List<string> getIpv6ByCacheWithDomain(string hostName, bool isAllowExp) {
			// Passes isAllowExp through as the second Java argument, then splits the result on ';'
			// the same way as getIpsByCacheWithDomain.
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				string ipsStr = ixvonexDnsWrapper.CallStatic<string>("getIpv6ByCacheWithDomain", hostName, isAllowExp);
				List<string> ips = new List<string>();
				string[] ipArray = ipsStr.Split(';');
				for (int i = 0; i < ipArray.Length; i++) {
					if (ipArray[i] == null || ipArray[i].Equals("")) {
						continue;
					}

					ips.Add(ipArray[i]);
				}
				return ips;
			}
			return null;
		}

		/// <summary>
		/// IPv4 counterpart of getIpv6ByCacheWithDomain, with identical argument passing and list
		/// building.
		/// </summary>
		public static List<string> getIpv4ByCacheWithDomain(string hostName, bool isAllowExp) {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				string ipsStr = ixvonexDnsWrapper.CallStatic<string>("getIpv4ByCacheWithDomain", hostName, isAllowExp);
				List<string> ips = new List<string>();
				string[] ipArray = ipsStr.Split(';');
				for (int i = 0; i < ipArray.Length; i++) {
					if (ipArray[i] == null || ipArray[i].Equals("")) {
						continue;
					}

					ips.Add(ipArray[i]);
				}
				return ips;
			}
			return null;
		}

		/// <summary>
		/// Returns "" rather than null when the handle is missing, so callers of this method never
		/// receive null from this branch.
		/// </summary>
		public static string getRequestReportInfo() {
			AndroidJavaClass ixvonexDnsWrapper = getAliDnsWrapper();
			if (ixvonexDnsWrapper != null) {
				return ixvonexDnsWrapper.CallStatic<string>("getRequestReportInfo");
			}
			return "";
		}
	}
}
