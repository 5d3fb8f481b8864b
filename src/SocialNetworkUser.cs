using System;
using UnityEngine;

/// <summary>
/// A user of a social network; it is registered in SocialNetwork.Users under its prefixed id when created.
/// </summary>
[Serializable]
public abstract class SocialNetworkUser
{
	[NonSerialized]
	protected readonly SocialAPI Api;

	public event Action<SocialNetworkUser> Changed;

	protected SocialNetworkUser(SocialAPI api, string userId)
	{
		Api = api;
		UserId = userId;
		SocialNetwork.Users[UserIdWidthPrefix] = this;
	}

	public abstract string UserId { get; protected set; }

	public abstract string FirstName { get; protected set; }

	public abstract string LastName { get; protected set; }

	public abstract Texture2D AvatarSmall { get; }

	public abstract Texture2D AvatarBig { get; }

	public string UserIdWidthPrefix
	{
		get { return (Api != null ? Api.UserIdPrefix : string.Empty) + UserId; }
	}

	public void RiseChanged()
	{
		if (Changed != null) Changed(this);
	}
}
