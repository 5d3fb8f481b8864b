using System;
using UnityEngine;

/// <summary>
/// One social network the game can run in (a component of the scene); SocialNetwork uses the first one that initializes.
/// </summary>
public abstract class SocialAPI : MonoBehaviour
{
	public SocialAPIStatus Status { get; protected set; }

	public SocialNetworkUser CurrentUser { get; protected set; }

	public abstract string UserIdPrefix { get; }

	public abstract string Name { get; }

	protected abstract SocialNetworkUser GetUserById(string userId);

	public abstract PaymentsItemInfo GetPaymentsItemInfo(string itemId);

	public virtual void ShowPaymentsDialog(GoodsDBItemInfo itemInfo, Action<PaymentsDialogStatus> statusCallback)
	{
		if (statusCallback != null) statusCallback(PaymentsDialogStatus.Canceled);
	}

	public virtual bool IsSupportWallPost
	{
		get { return false; }
	}

	public virtual void SaveWallPost(byte[] image, string message = null, string url = null, Action<bool, string> onEndCallback = null, string imageName = "photo.png", string imageFormat = "image/png")
	{
		if (onEndCallback != null) onEndCallback(false, Name + ": wall posts are not supported");
	}
}
