/*
 * In Start, sets the ValbelixHelper options: account keys, cache, prefetch, ISP, scheme, speed
 * test and two domains to preload. download finds the scene object named RawImage and passes it,
 * with a fixed image URL, to an IDownloader.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

public class DownloadListener: MonoBehaviour
{
	void Start(){
		Debug.Log("pdnsInitStart");
		Ixvonex.pdns.ValbelixHelper.setAccountId("YOUR_ACCOUNT_ID");
	    Ixvonex.pdns.ValbelixHelper.setAccessKeyId("YOUR_ACCESS_KEY_ID");
	    Ixvonex.pdns.ValbelixHelper.setAccesskeySecret("YOUR_ACCESS_KEY_SECRET");
	    Ixvonex.pdns.ValbelixHelper.setCacheEnable(true);
	    Ixvonex.pdns.ValbelixHelper.setSchedulePrefetchEnable(true);
	    Ixvonex.pdns.ValbelixHelper.setIspEnable(true);
	    // Values are passed as they stand: 3600 for the maximum cache TTL, 60 for the negative
	    // cache and 100 for the cache count limit.
	    Ixvonex.pdns.ValbelixHelper.setMaxCacheTTL(3600);
	    Ixvonex.pdns.ValbelixHelper.setMaxNegativeCache(60);
	    Ixvonex.pdns.ValbelixHelper.setScheme(1);
	    Ixvonex.pdns.ValbelixHelper.setShortEnable(false);
	    Ixvonex.pdns.ValbelixHelper.setSpeedTestEnable(true);
	    Ixvonex.pdns.ValbelixHelper.setCacheCountLimit(100);
	    Ixvonex.pdns.ValbelixHelper.setSpeedPort(80);
	    List<String> preloadDomains = new List<String>();
        preloadDomains.Add("www.taobao.com");
        preloadDomains.Add("img.alicdn.com");
        Ixvonex.pdns.ValbelixHelper.setPreloadDomains(preloadDomains);
	}
	
    public void download() {
        Debug.Log("download is clicked");
        var targetImage = GameObject.Find("RawImage").GetComponent<RawImage>();
        if (targetImage != null) {
            Debug.Log("find rawimage");
            // Any IDownloader fits here; LocalAsset would ignore the URL, and
            // DownloadImageWithUnityWebRequest would need this component to run its coroutine.
            IDownloader imageDownloader = new DownloadWithHttpWebRequest(this);
            imageDownloader.downloadImage("https://img.alicdn.com/imgextra/i2/O1CN01a69z6z1hJklCkBqOU_!!6000000004257-2-tps-174-106.png", targetImage);
        } else {
            Debug.Log("can not find rawimage");
        }
    }
}
