/*
 * Saves a texture as a PNG named key.png under the app's persistent data path, and checks whether
 * that file exists.
 */
using UnityEngine;
using System.IO;

public static class PGTextureExt
{
	public static void Cache(this Texture2D texture, string key)
	{
		byte[] bytes = texture.EncodeToPNG();
		var dest = System.IO.Path.Combine(Application.persistentDataPath, key + ".png");
		File.WriteAllBytes(dest, bytes);		
	}
	
	public static bool isTextureCached(string key)	
	{
		var dest = System.IO.Path.Combine(Application.persistentDataPath, key + ".png");
		return File.Exists(dest);		
	}
}
