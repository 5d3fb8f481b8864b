// Stand-in for Photon PUN classic's PhotonView: the network identity of a GameObject (view ID and owner), through
// which RPCs reach the [RPC] methods of the object's MonoBehaviours.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	/// <summary>View IDs below this are scene views; instantiated views get ownerId * MAX_VIEW_IDS + n.</summary>
	internal const int MAX_VIEW_IDS = 1000;

	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

	public int ownerId;
	public Component observed;
	[SerializeField] int viewIdField;
	[System.NonSerialized] bool registered;

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			Unregister();
			viewIdField = value;
			Register();
		}
	}

	public new PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }

	/// <summary>Controlled by this client: its own views, and the scene's views on the master client.</summary>
	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
	}

	void Awake()
	{
		if (viewIdField == 0) viewIdField = FreeSceneViewID();
		Register();
	}

	void OnDestroy() { Unregister(); }

	void Register()
	{
		if (viewIdField == 0 || registered) return;
		PhotonView other;
		if (views.TryGetValue(viewIdField, out other) && other != null && other != this)
		{
			Debug.LogError("Got a PhotonView with viewID " + viewIdField + " that is already registered on '" + other.name + "'.");
			return;
		}
		views[viewIdField] = this;
		registered = true;
	}

	void Unregister()
	{
		PhotonView current;
		if (registered && views.TryGetValue(viewIdField, out current) && ReferenceEquals(current, this)) views.Remove(viewIdField);
		registered = false;
	}

	static int FreeSceneViewID()
	{
		for (int id = 1; id < MAX_VIEW_IDS; id++)
		{
			PhotonView v;
			if (!views.TryGetValue(id, out v) || v == null) return id;
		}
		return 0;
	}

	internal void SetIdentity(int id, int owner)
	{
		viewIdField = id;
		ownerId = owner;
	}

	internal static int AllocateViewID(int ownerId, HashSet<int> taken)
	{
		int block = ownerId > 0 ? ownerId : 1;
		for (int n = 1; n < MAX_VIEW_IDS; n++)
		{
			int id = block * MAX_VIEW_IDS + n;
			PhotonView v;
			if (!taken.Contains(id) && (!views.TryGetValue(id, out v) || v == null)) return id;
		}
		Debug.LogError("AllocateViewID() failed. No more view IDs left for owner " + ownerId);
		return 0;
	}

	internal static IEnumerable<PhotonView> All { get { return new List<PhotonView>(views.Values); } }

	internal static void ClearRegistry() { views.Clear(); }

	public static PhotonView Find(int viewID)
	{
		PhotonView v;
		return views.TryGetValue(viewID, out v) && v != null ? v : null;
	}

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, targetPlayer, parameters);
	}
}

public static class PhotonExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
