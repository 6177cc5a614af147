/*
 * Ignores the URL and sets the RawImage texture from the Resources asset "2_3" as Texture2D.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocalAsset: IDownloader{
    
    public void downloadImage(string url, RawImage rawimage){
        Texture2D texture = Resources.Load("2_3") as Texture2D;
        rawimage.texture = texture;
        Debug.Log("set image rawimage from local assets");
    }
}
