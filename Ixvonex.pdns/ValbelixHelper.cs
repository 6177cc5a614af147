/*
 * Passes each call unchanged to AndroidValbelixHelper, so results, null returns and exceptions are
 * exactly those of that helper, and the shared cached Java handle is used underneath. Only the
 * configuration setters, the three cache lookups, preloading and report retrieval are exposed; the
 * Android helper's single-address and non-cache list lookups are not forwarded. setAccountId is
 * the call that reaches the Java "init" with the application context.
 */
using System.Collections.Generic;
using Ixvonex.pdns.Android;

namespace Ixvonex.pdns
{
	public class ValbelixHelper {
		public static void setAccountId(string accountId) {
			AndroidValbelixHelper.setAccountId(accountId);
		}

		public static void setAccessKeyId(string accessKeyId) {
			AndroidValbelixHelper.setAccessKeyId(accessKeyId);
		}

		/// <summary>
		/// The lowercase-k name here forwards to setAccessKeySecret on the Android helper.
		/// </summary>
		public static void setAccesskeySecret(string accesskeySecret) {
			AndroidValbelixHelper.setAccessKeySecret(accesskeySecret);
		}
		
		public static void setCacheEnable(bool enable) {
			AndroidValbelixHelper.setCacheEnable(enable);
		}

		public static void setSchedulePrefetchEnable(bool enable) {
			AndroidValbelixHelper.setSchedulePrefetchEnable(enable);
		}

		public static void setIspEnable(bool enable) {
			AndroidValbelixHelper.setIspEnable(enable);
		}

		public static void setSpeedTestEnable(bool enable) {
			AndroidValbelixHelper.setSpeedTestEnable(enable);
		}

		public static void setCacheCountLimit(int cacheCountLimit) {
			AndroidValbelixHelper.setCacheCountLimit(cacheCountLimit);
		}

		public static void setSpeedPort(int speedPort) {
			AndroidValbelixHelper.setSpeedPort(speedPort);
		}

		public static void setShortEnable(bool enable) {
			AndroidValbelixHelper.setShortEnable(enable);
		}

		public static void setIpv6Enable(bool enable) {
			AndroidValbelixHelper.setIpv6Enable(enable);
		}

		public static void setMaxNegativeCache(int maxNegativeCache) {
			AndroidValbelixHelper.setMaxNegativeCache(maxNegativeCache);
		}

		public static void setMaxCacheTTL(int maxCacheTTL) {
			AndroidValbelixHelper.setMaxCacheTTL(maxCacheTTL);
		}

		/// <summary>
		/// Scheme values follow the Android helper: 0 selects http, 1 selects https, and anything
		/// else falls back to http.
		/// </summary>
		public static void setScheme(int scheme) {
			AndroidValbelixHelper.setScheme(scheme);
		}

		/**
		 * 获取指定域名的IP
		 * @param expiredIPEnabled 如果本域名的解析已过期，是否返回过期的解析结果
		 */
		public static List<string> getIpsByCacheWithDomain(string host, bool expiredIPEnabled) {
			// Returns null when the Java handle is unavailable, otherwise a list that may be
			// empty; empty entries from the ';'-separated Java string are already removed.
			return AndroidValbelixHelper.getIpsByCacheWithDomain(host, expiredIPEnabled);
		}

		public static List<string> getIpv4ByCacheWithDomain(string host, bool expiredIPEnabled) {
			return AndroidValbelixHelper.getIpv4ByCacheWithDomain(host, expiredIPEnabled);
		}

		public static List<string> getIpv6ByCacheWithDomain(string host, bool expiredIPEnabled) {
			return AndroidValbelixHelper.getIpv6ByCacheWithDomain(host, expiredIPEnabled);
		}

		public static void setPreloadDomains(List<string> hosts) {
			// The list is sent as one ';'-joined string, and a null list throws inside the helper.
			AndroidValbelixHelper.setPreloadDomains(hosts);
		}

		public static string getRequestReportInfo() {
			// Yields "" rather than null when the Java handle is unavailable.
			return AndroidValbelixHelper.getRequestReportInfo();
		}
	}
}
