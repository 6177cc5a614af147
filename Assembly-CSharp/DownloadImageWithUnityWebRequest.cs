/*
 * Loads an image from a URL into a RawImage by running a UnityWebRequest coroutine on the
 * MonoBehaviour given to the constructor, then either logs the error or assigns the downloaded
 * texture.
 */
using System;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public class DownloadImageWithUnityWebRequest: IDownloader{

    MonoBehaviour script;

    public DownloadImageWithUnityWebRequest(MonoBehaviour context){
        script = context;
    }
    
    public void downloadImage(String url, RawImage rawimage){
        Debug.Log("DownloadImageWithUnityWebRequest downloadImage");
        script.StartCoroutine(ImageRequest(url, (req) => {
            if (req.isNetworkError || req.isHttpError) {
                Debug.Log($"{req.error}: {req.downloadHandler.text}");
            } else {
                var texture = DownloadHandlerTexture.GetContent(req);
                rawimage.texture = texture;
                Debug.Log("set image from network");
            }
        }));
    }
    
     IEnumerator ImageRequest(string url, Action<UnityWebRequest> callback) {
        using (UnityWebRequest req = UnityWebRequestTexture.GetTexture(url)) {
            // The callback runs inside the using block, so the texture is read before the request
            // is disposed.
            yield return req.SendWebRequest();
            callback(req);
        }
    }
}
