using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads avatar pictures into textures.
/// </summary>
public class AvatarLoader : MonoBehaviour
{
	private static AvatarLoader _instance;

	private static AvatarLoader Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("AvatarLoader");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AvatarLoader>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Hands back a texture at once (a blank one when none is given) and fills it when the picture has been downloaded,
	/// then calls onLoaded.
	/// </summary>
	public static void LoadAvatar(string url, ref Texture2D texture, Action onLoaded)
	{
		if (texture == null)
			texture = new Texture2D(1, 1);
		texture.name = url;
		Instance.StartCoroutine(Instance.Load(url, texture, onLoaded));
	}

	private IEnumerator Load(string url, Texture2D texture, Action onLoaded)
	{
		var www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			www.LoadImageIntoTexture(texture);
			if (onLoaded != null) onLoaded();
		}
		else
		{
			Debug.Log("AvatarLoader: " + url + ": " + www.error);
		}
		www.Dispose();
	}
}
