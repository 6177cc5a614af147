// The host's part, as Unity plays it: the scene's objects, Start at scene start, then the button's click.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

RawImage rawImage = new GameObject("RawImage").AddComponent<RawImage>();
DownloadListener listener = new GameObject("DownloadListener").AddComponent<DownloadListener>();
typeof(DownloadListener).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(listener, null);
listener.download();
Texture2D texture = rawImage.texture as Texture2D;
if (texture == null) {
	Console.WriteLine("The RawImage holds no image.");
	return 1;
}
Console.WriteLine("The RawImage got the image: " + texture.EncodeToPNG().Length + " bytes.");
return 0;
