/*
 * Stores downloaded pictures as PNG files in an ImageCache folder under the app's persistent data
 * path, and finds them again by image id and URL.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class ImageCache
{
	private static string cacheFile(string p_url, string p_imageID)
	{
		// The file name comes from MD5Util.Encode of the id followed by the URL, so the same id
		// under another URL is a separate file.
		return Application.persistentDataPath + "/ImageCache/" + MD5Util.Encode(p_imageID + p_url) + ".png";
	}

	// The local URL of the cached picture, or null when it isn't cached.
	public static string getCacheImage(string p_url, string p_imageID)
	{
		string path = cacheFile(p_url, p_imageID);
		return File.Exists(path) ? "file://" + path : null;
	}

	public static void saveCacheImage(string p_url, Texture2D p_image, string p_imageID)
	{
		string path = cacheFile(p_url, p_imageID);
		// Creates the folder on the first save; an existing folder is left as it is.
		Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
		File.WriteAllBytes(path, p_image.EncodeToPNG());
	}
}
