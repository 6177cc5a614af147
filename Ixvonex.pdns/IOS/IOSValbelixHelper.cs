using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;

namespace Ixvonex.pdns.IOS
{
    /// <summary>
    /// iOS 平台特定接口。上层通过 IOSValbelixHelper 来调用
    /// </summary>
    public class IOSValbelixHelper
    {
        #region IOSValbelixHelper API

        /// <summary>
        /// 设置accountID
        /// </summary>
        /// <param name="accountId">accountID</param>
        [DllImport("__Internal")]
        private static extern void _setAccountId(string accountId);

        /// <summary>
        /// 设置accountId
        /// </summary>
        /// <param name="accountId">accountId</param>
        public static void setAccountId(string accountId)
        {
            // The credential setters only pass strings to native code; nothing here checks for
            // null or empty values or for the order in which settings are applied.
            _setAccountId(accountId);
        }

        /// <summary>
        /// 设置accessKeyId
        /// </summary>
        /// <param name="accessKeyId">accessKeyId</param>
        [DllImport("__Internal")]
        private static extern void _setAccessKeyId(string accessKeyId);

        /// <summary>
        /// 设置accessKeyId
        /// </summary>
        /// <param name="accessKeyId">accessKeyId</param>
        public static void setAccessKeyId(string accessKeyId)
        {
            _setAccessKeyId(accessKeyId);
        }

        /// <summary>
        /// 设置accesskeySecret
        /// </summary>
        /// <param name="accesskeySecret">accesskeySecret</param>
        [DllImport("__Internal")]
        private static extern void _setAccesskeySecret(string accesskeySecret);

        /// <summary>
        /// 设置accesskeySecret
        /// </summary>
        /// <param name="accesskeySecret">accesskeySecret</param>
        public static void setAccesskeySecret(string accesskeySecret)
        {
            _setAccesskeySecret(accesskeySecret);
        }

        /// <summary>
        /// 设置是否开启cache
        /// </summary>
        /// <param name="enable">是否开启cache</param>
        [DllImport("__Internal")]
        private static extern void _setCacheEnable(bool enable);

        /// <summary>
        /// 设置是否开启cache
        /// </summary>
        /// <param name="enable">是否开启</param>
        public static void setCacheEnable(bool enable)
        {
            _setCacheEnable(enable);
        }

        /// <summary>
        /// 设置是否开启调度预取
        /// </summary>
        /// <param name="enable">是否开启调度预取</param>
        [DllImport("__Internal")]
        private static extern void _setSchedulePrefetchEnable(bool enable);

        /// <summary>
        /// 设置是否开启调度预取
        /// </summary>
        /// <param name="enable">是否开启调度预取</param>
        public static void setSchedulePrefetchEnable(bool enable)
        {
            _setSchedulePrefetchEnable(enable);
        }

        /// <summary>
        /// 设置是否开启ISP精细化调度
        /// </summary>
        /// <param name="enable">是否开启ISP精细化调度</param>
        [DllImport("__Internal")]
        private static extern void _setIspEnable(bool enable);

        /// <summary>
        /// 设置是否开启ISP精细化调度
        /// </summary>
        /// <param name="enable">是否开启ISP精细化调度</param>
        public static void setIspEnable(bool enable)
        {
            _setIspEnable(enable);
        }

        /// <summary>
        /// 设置是否开启网络测速与择优
        /// </summary>
        /// <param name="enable">是否开启网络测速与择优</param>
        [DllImport("__Internal")]
        private static extern void _setSpeedTestEnable(bool enable);

        /// <summary>
        /// 设置是否开启网络测速与择优
        /// </summary>
        /// <param name="enable">是否开启网络测速与择优</param>
        public static void setSpeedTestEnable(bool enable)
        {
            _setSpeedTestEnable(enable);
        }

        /// <summary>
        /// 设置cache阈值
        /// </summary>
        /// <param name="cacheCountLimit">cache阈值</param>
        [DllImport("__Internal")]
        private static extern void _setCacheCountLimit(int cacheCountLimit);

        /// <summary>
        /// 设置cache阈值
        /// </summary>
        /// <param name="cacheCountLimit">实例数目</param>
        public static void setCacheCountLimit(int cacheCountLimit)
        {
            // Forwarded unchanged, so zero or negative limits are left for the native side to
            // handle.
            _setCacheCountLimit(cacheCountLimit);
        }

        /// <summary>
        /// 设置测速端口
        /// </summary>
        /// <param name="speedPort">测速端口</param>
        [DllImport("__Internal")]
        private static extern void _setSpeedPort(int speedPort);

        /// <summary>
        /// 设置测速端口
        /// </summary>
        /// <param name="speedPort">需要设置的测速端口值</param>
        public static void setSpeedPort(int speedPort)
        {
            // The port is forwarded unchecked; values outside 0 to 65535 are not rejected here.
            _setSpeedPort(speedPort);
        }

        /// <summary>
        /// 设置超短TTL是否开启
        /// </summary>
        /// <param name="enable">是否开启超短TTL</param>
        [DllImport("__Internal")]
        private static extern void _setShortEnable(bool enable);

        /// <summary>
        /// 设置超短TTL是否开启
        /// </summary>
        /// <param name="enable">是否开启超短TTL</param>
        public static void setShortEnable(bool enable)
        {
            _setShortEnable(enable);
        }

        /// <summary>
        /// 设置ipv6是否开启
        /// </summary>
        /// <param name="enable">是否开启ipv6</param>
        [DllImport("__Internal")]
        private static extern void _setIpv6Enable(bool enable);

        /// <summary>
        /// 设置ipv6是否开启
        /// </summary>
        /// <param name="enable">是否开启ipv6</param>
        public static void setIpv6Enable(bool enable)
        {
            _setIpv6Enable(enable);
        }

        /// <summary>
        /// 设置负缓存TTL
        /// </summary>
        /// <param name="maxNegativeCache">最大负缓存时间</param>
        [DllImport("__Internal")]
        private static extern void _setMaxNegativeCache(double maxNegativeCache);

        /// <summary>
        /// 设置负缓存TTL
        /// </summary>
        /// <param name="maxNegativeCache">最大负缓存时间</param>
        public static void setMaxNegativeCache(double maxNegativeCache)
        {
            // Passed as a double and forwarded without validation.
            _setMaxNegativeCache(maxNegativeCache);
        }

        /// <summary>
        /// 设置最大cache时间
        /// </summary>
        /// <param name="maxCacheTTL">最大cache时间</param>
        [DllImport("__Internal")]
        private static extern void _setMaxCacheTTL(double maxCacheTTL);

        /// <summary>
        /// 设置最大cache时间
        /// </summary>
        /// <param name="maxCacheTTL">最大cache时间</param>
        public static void setMaxCacheTTL(double maxCacheTTL)
        {
            // Passed as a double and forwarded without validation.
            _setMaxCacheTTL(maxCacheTTL);
        }

        /// <summary>
        /// 设置请求接口的超时时间
        /// </summary>
        /// <param name="timeout">超时时间</param>
        [DllImport("__Internal")]
        private static extern void _setTimeout(int timeout);

        /// <summary>
        /// 设置请求接口的超时时间
        /// </summary>
        /// <param name="timeout">超时时间</param>
        public static void setTimeout(int timeout)
        {
            // The value is forwarded unchanged, with no range check on this side.
            _setTimeout(timeout);

        }
        /// <summary>
        /// 设置协议类型
        /// </summary>
        /// <param name="scheme">请求协议类型 0:http 1:https </param>
        [DllImport("__Internal")]
        private static extern void _setScheme(int scheme);

        /// <summary>
        /// 设置协议类型
        /// </summary>
        /// <param name="scheme">请求协议类型 0:http 1:https </param>
        public static void setScheme(int scheme)
        {
            // Per the parameter doc, 0 selects http and 1 selects https; the value is forwarded
            // unchecked, so any other integer reaches the native side as is.
            _setScheme(scheme);
        }

        /// <summary>
        /// 根据域名获取ip
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="expiredIPEnabled">是否允许使用过期IP</param>
        /// <returns> return ip</returns>
        [DllImport("__Internal")]
        private static extern string _getIpsByCacheWithDomain(string host, bool expiredIPEnabled);

        /// <summary>
        /// 根据域名获取ip
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="expiredIPEnabled">是否允许使用过期IP</param>
        /// <returns> return ip</returns>
        public static List<string> getIpsByCacheWithDomain(string host, bool expiredIPEnabled)
        {
            // "__Internal" binds to symbols statically linked into the iOS app binary, so every
            // native call in this class only resolves in an iOS player build and fails in the
            // editor or on other platforms.
            var ipsStr = _getIpsByCacheWithDomain(host, expiredIPEnabled);
            List<string> all = new List<string>();
            string[] strs = ipsStr.Split(';');

            for (int i = 0; i < strs.Length; i++)
            {
                // String.Split never yields null elements, so the null test never fires; the empty
                // check is what matters, removing parts made by leading, trailing or doubled
                // semicolons. An empty native string therefore gives an empty list, never a list
                // holding one empty entry.
                if (strs[i] != null && !strs[i].Equals(""))
                {
                    all.Add(strs[i]);
                }
            }
            return all;
        }

        /// <summary>
        /// 根据域名获取ip 仅获取ipv4
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="expiredIPEnabled">是否允许使用过期IP</param>
        /// <returns> return ip</returns>
        [DllImport("__Internal")]
        private static extern string _getIpv4ByCacheWithDomain(string host, bool expiredIPEnabled);

        /// <summary>
        /// 根据域名获取ipv4ip
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="expiredIPEnabled">是否允许使用过期IP</param>
        /// <returns> return ip</returns>
        public static List<string> getIpv4ByCacheWithDomain(string host, bool expiredIPEnabled)
        {
            var ipsStr = _getIpv4ByCacheWithDomain(host, expiredIPEnabled);
            List<string> all = new List<string>();
            // Same wire format as the combined lookup, holding IPv4 addresses only:
            // semicolon-separated, with empty parts discarded, so an empty string yields an empty
            // list.
            string[] strs = ipsStr.Split(';');
            for (int i = 0; i < strs.Length; i++)
            {
                if (strs[i] != null && !strs[i].Equals(""))
                {
                    all.Add(strs[i]);
                }
            }
            return all;
        }

        /// <summary>
        /// 根据域名获取ip 仅获取ipv6
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="expiredIPEnabled">是否允许使用过期IP</param>
        /// <returns> return ip</returns>
        [DllImport("__Internal")]
        private static extern string _getIpv6ByCacheWithDomain(string host, bool expiredIPEnabled);

        /// <summary>
        /// 根据域名获取ipv6
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="expiredIPEnabled">是否允许使用过期IP</param>
        /// <returns> return ip</returns>
        public static List<string> getIpv6ByCacheWithDomain(string host, bool expiredIPEnabled)
        {
            var ipsStr = _getIpv6ByCacheWithDomain(host, expiredIPEnabled);
            List<string> all = new List<string>();
            // Same wire format as the combined lookup, holding IPv6 addresses only. Splitting on
            // ';' does not clash with the ':' separators inside IPv6 text, so each address stays
            // whole.
            string[] strs = ipsStr.Split(';');
            for (int i = 0; i < strs.Length; i++)
            {
                if (strs[i] != null && !strs[i].Equals(""))
                {
                    all.Add(strs[i]);
                }
            }
            return all;
        }

        /// <summary>
        /// 设置预加载域名列表
        /// </summary>
        /// <param name="list">域名列表</param>
        [DllImport("__Internal")]
        private static extern void _setPreloadDomains(string list);

        /// <summary>
        /// 设置预加载域名列表
        /// </summary>
        /// <param name="hosts">域名列表</param>
        public static void setPreloadDomains(List<string> hosts)
        {
            // Builds the semicolon-joined form the native side expects, matching the format the
            // lookups return. Example: ["a.com", "b.com"] becomes "a.com;b.com", with no trailing
            // separator.
            var build = new StringBuilder();
            // A null list throws here before anything reaches the native side; an empty list sends
            // an empty string. Duplicates and empty names are passed through unchanged, and a name
            // containing ';' would be split into two on the native side.
            for (var i = 0; i < hosts.Count; i++)
            {
                build.Append(hosts[i]);
                // The separator is skipped after the last element so the joined string neither
                // starts nor ends with ';'.
                if (i != hosts.Count - 1)
                {
                    build.Append(";");
                }
            }
            // The whole list crosses the native boundary as one string, because a single string
            // marshals directly through P/Invoke while a managed list does not.
            _setPreloadDomains(build.ToString());
        }

        /// <summary>
        /// 获取请求发送情况
        /// </summary>
        /// <returns>json</returns>
        [DllImport("__Internal")]
        private static extern string _getRequestReportInfo();

        /// <summary>
        /// 获取请求发送情况
        /// </summary>
        /// <returns>json</returns>
        public static string getRequestReportInfo()
        {
            // The native side returns request statistics as JSON text, and it is handed back
            // unparsed; callers deserialize it themselves.
            return _getRequestReportInfo();
        }

        #endregion
    }
}
