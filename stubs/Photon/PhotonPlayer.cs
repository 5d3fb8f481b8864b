// Stand-in for Photon PUN classic's PhotonPlayer: a client in a room (the local one, or another held by the
// in-process server), with its actor ID, name and custom properties.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	public readonly bool isLocal;
	string nameField;

	internal PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		nameField = name ?? "";
		customProperties = new Hashtable();
	}

	/// <summary>The actor number in the current room; -1 outside rooms.</summary>
	public int ID { get; internal set; }

	public string name
	{
		get { return nameField; }
		set
		{
			if (!isLocal)
			{
				UnityEngine.Debug.LogError("Error: Cannot change the name of a remote player!");
				return;
			}
			nameField = value ?? "";
		}
	}

	public Hashtable customProperties { get; private set; }

	/// <summary>
	/// Merges the string-keyed entries into this player's properties (a null value removes the key); in a room, the
	/// others learn of it and OnPhotonPlayerPropertiesChanged follows.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		var changed = customProperties.Merge(propertiesToSet);
		PhotonNetwork.PlayerPropertiesChanged(this, changed);
	}

	public static PhotonPlayer Find(int ID)
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
			if (p.ID == ID) return p;
		return null;
	}

	public override string ToString() { return string.Format("#{0:00} '{1}'", ID, name); }
}
