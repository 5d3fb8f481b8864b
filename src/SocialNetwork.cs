using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The social network the game runs in: the first SocialAPI of the scene that initializes, the users met so far,
/// and the parameters of the page the game was started from.
/// </summary>
public static class SocialNetwork
{
	public static readonly Dictionary<string, string> UrlParams = new Dictionary<string, string>();
	public static readonly Dictionary<string, SocialNetworkUser> Users = new Dictionary<string, SocialNetworkUser>();
	public static readonly Dictionary<string, SocialNetworkUser> Friends = new Dictionary<string, SocialNetworkUser>();
	public static readonly Dictionary<string, SocialNetworkUser> FriendsInGame = new Dictionary<string, SocialNetworkUser>();

	public static bool IsUrlParamsIsSet { get; private set; }

	public static bool IsHttps { get; private set; }

	static SocialNetwork()
	{
		ReadUrlParams(Application.absoluteURL);
	}

	/// <summary>
	/// Reads the parameters of the page the game was started from; the player calls it again when it starts the game anew.
	/// </summary>
	public static void ReadUrlParams(string url)
	{
		UrlParams.Clear();
		IsUrlParamsIsSet = false;
		IsHttps = false;
		if (string.IsNullOrEmpty(url)) return;

		IsHttps = url.StartsWith("https:", StringComparison.OrdinalIgnoreCase);

		int query = url.IndexOf('?');
		if (query < 0) return;
		int fragment = url.IndexOf('#', query);
		string search = fragment < 0 ? url.Substring(query + 1) : url.Substring(query + 1, fragment - query - 1);

		foreach (string pair in search.Split('&'))
		{
			if (pair.Length == 0) continue;
			int eq = pair.IndexOf('=');
			string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
			string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			UrlParams[key] = value;
		}
		IsUrlParamsIsSet = true;
	}

	/// <summary>
	/// Initialized once any API is; NotSupported when every API of the scene has given up.
	/// </summary>
	public static SocialNetworkStatus Status
	{
		get
		{
			var apis = UnityEngine.Object.FindObjectsOfType<SocialAPI>();
			if (apis.Length == 0) return SocialNetworkStatus.NotInitialized;

			bool pending = false;
			foreach (var api in apis)
			{
				if (api.Status == SocialAPIStatus.Initialized) return SocialNetworkStatus.Initialized;
				if (api.Status != SocialAPIStatus.NotSupported) pending = true;
			}
			return pending ? SocialNetworkStatus.Initializing : SocialNetworkStatus.NotSupported;
		}
	}

	public static SocialAPI Instance
	{
		get { return GetAPI(); }
	}

	/// <summary>
	/// The initialized API, or null while none is.
	/// </summary>
	public static SocialAPI GetAPI()
	{
		foreach (var api in UnityEngine.Object.FindObjectsOfType<SocialAPI>())
		{
			if (api.Status == SocialAPIStatus.Initialized) return api;
		}
		return null;
	}

	/// <summary>
	/// Asks the initialized API, or before any is initialized the first API of the scene.
	/// </summary>
	public static PaymentsItemInfo GetPaymentsItemInfo(string itemId)
	{
		var api = GetAPI() ?? UnityEngine.Object.FindObjectOfType<SocialAPI>();
		if (api == null)
		{
			Debug.LogError("SocialNetwork: no social API for the price of " + itemId);
			return null;
		}
		return api.GetPaymentsItemInfo(itemId);
	}
}
