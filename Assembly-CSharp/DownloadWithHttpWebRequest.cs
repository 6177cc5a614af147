/*
 * Downloads an image URL to a file under the app's persistent data folder, then loads that file
 * into a RawImage. MyDownloadJob writes the file synchronously on the calling thread, so the
 * coroutine only starts after the file exists, and a download exception stops it from starting at
 * all. The MonoBehaviour given to the constructor runs that coroutine.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

public class DownloadWithHttpWebRequest: IDownloader{
    
    MonoBehaviour script;

    public DownloadWithHttpWebRequest(MonoBehaviour context){
        script = context;
    }
    
    /// <summary>
    /// The file is named after the last URL path segment, so URLs with the same name overwrite each
    /// other.
    /// </summary>
    public void downloadImage(String url, RawImage rawImage){
        var dir = Path.Combine(Application.persistentDataPath,"resources");
        // For example, a URL ending in /img/cat.png is saved as resources/cat.png.
        var path = Path.Combine(dir, url.Substring(url.LastIndexOf("/")+1));
        MyDownloadJob.downloadImage(dir, path, url);
        script.StartCoroutine(LoadLocalTexture(path, rawImage));
    }
    
    IEnumerator LoadLocalTexture(string path, RawImage receivingImage)
    {
        Debug.Log("local path is " + path);
        using (var www = UnityWebRequestTexture.GetTexture("file://"+path)) {
            yield return www.SendWebRequest();
            // On failure the RawImage keeps its previous texture, and the error is only logged.
            if(www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                var texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
                receivingImage.texture = texture;
                Debug.Log("RawImage is set with local image " + path);
            }
        }
    }

}
