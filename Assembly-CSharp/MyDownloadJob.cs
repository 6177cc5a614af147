using System;
using System.IO;
using System.Net;
using UnityEngine;
using System.Collections.Generic;

public class MyDownloadJob{

	/// <summary>
	/// Resolves the host through HTTPDNS, requests by IP and follows 302 or 301 redirects by
	/// recursion, with no depth limit.
	/// </summary>
	public static void downloadImage(String dir, String filePath, String url){
        Uri uri = new Uri(url);

        string host = uri.Host;
        string ip = getIp(host);
        Debug.Log("ip is " + ip);
        var actual_url = url;
        // With no cached IP the original URL is used and the system resolver handles the host.
        if (ip != null) {
            if (uri.Scheme == Uri.UriSchemeHttp) {
                // The port is written out so the IP replaces the host name while the scheme's
                // default port stays the same.
                actual_url = actual_url.Replace(host, ip + ":80");
            } else if(uri.Scheme == Uri.UriSchemeHttps) {
                actual_url = actual_url.Replace(host, ip + ":443");
            }
         }
        Debug.Log("url is " + actual_url);
        HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(actual_url);
        // The request goes to an IP, so the real host name is sent in the Host header for the
        // server to route it.
        httpReq.Host = host;
        // Redirects are handled by hand so each new host also goes through HTTPDNS instead of the
        // system resolver.
        httpReq.AllowAutoRedirect = false;
        HttpWebResponse httpRes;
        try {
            httpRes = (HttpWebResponse)httpReq.GetResponse();
        } catch (WebException ex) {
            // Return the response that was returned instead of the exception
            httpRes = (HttpWebResponse)ex.Response;
            // Without a response (timeout, DNS failure, refused connection) the error is thrown as it is.
            if (httpRes == null) {
                throw ex;
            }

            // If we recieved an error other than the redirect error, throw an error
            if (httpRes.StatusCode != HttpStatusCode.Redirect && httpRes.StatusCode != HttpStatusCode.Moved) {
                // Only the body is closed, which frees the connection; the caller can still read the status.
                httpRes.GetResponseStream().Close();
                throw ex;
            }
        }
        // Only 302 and 301 count as redirects; other 3xx codes fall through and their body is
        // saved as the file.
        if (httpRes.StatusCode == HttpStatusCode.Redirect || httpRes.StatusCode == HttpStatusCode.Moved)
        {
            string redirectUrl = httpRes.Headers["Location"];
            Debug.Log("redirect to " + redirectUrl);
            httpRes.Close();

            // Ensure we have the complete url with domain.
            if (!redirectUrl.StartsWith(Uri.UriSchemeHttps) && !redirectUrl.StartsWith(Uri.UriSchemeHttp)) {
                redirectUrl = uri.Scheme + "://" + uri.Host + redirectUrl;
            }
            downloadImage(dir, filePath, redirectUrl);
        }else{
            using(BinaryReader reader = new BinaryReader(httpRes.GetResponseStream())) {
                if (!Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }
                using(BinaryWriter writer  = new BinaryWriter(File.Create(filePath))){
                    // Copies in 1024-byte chunks; ReadBytes returns an empty array at end of
                    // stream.
                    byte[] bytes = reader.ReadBytes(1024);
                    while (bytes.Length > 0) {
                        writer.Write(bytes);
                        bytes = reader.ReadBytes(1024);
                    }
                }
            }
            httpRes.Close();
            Debug.Log("request url end");
        }

    }
    
    private static string getIp(string host) {
		// Reads only the SDK cache; the first listed IP is taken.
		List<string> ips = Ixvonex.pdns.ValbelixHelper.getIpsByCacheWithDomain(host, true);
		if (ips == null || ips.Count == 0) {
			return null; 
		}
		return ips[0];
	}
}
