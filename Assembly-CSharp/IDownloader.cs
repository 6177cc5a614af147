/*
 * Common contract that lets DownloadListener swap how an image reaches a RawImage.
 */
using System;
using UnityEngine.UI;

interface IDownloader{
    void downloadImage(String url, RawImage rawimage);
}
