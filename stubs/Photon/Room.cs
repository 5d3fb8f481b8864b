// Stand-in for Photon PUN classic's RoomInfo (a room as the lobby lists it) and Room (a room the client is in, kept
// by the in-process server with its players).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomInfo
{
	protected string nameField;
	protected int maxPlayersField;
	protected bool openField = true;
	protected bool visibleField = true;
	int listedPlayerCount;

	internal RoomInfo(string roomName, Hashtable properties)
	{
		nameField = roomName;
		customProperties = properties ?? new Hashtable();
	}

	public string name { get { return nameField; } }
	public Hashtable customProperties { get; private set; }
	public int maxPlayers { get { return maxPlayersField; } }
	public bool open { get { return openField; } }
	public bool visible { get { return visibleField; } }
	public int playerCount { get { return CountPlayers(); } }

	protected virtual int CountPlayers() { return listedPlayerCount; }

	/// <summary>The room as the lobby lists it: only the properties named for the lobby.</summary>
	internal static RoomInfo ListEntry(Room room)
	{
		var listed = new Hashtable();
		foreach (System.Collections.DictionaryEntry e in room.customProperties)
			if (room.propertiesListedInLobby != null && System.Array.IndexOf(room.propertiesListedInLobby, e.Key as string) >= 0)
				listed[e.Key] = e.Value;
		var info = new RoomInfo(room.name, listed);
		info.maxPlayersField = room.maxPlayers;
		info.openField = room.open;
		info.visibleField = room.visible;
		info.listedPlayerCount = room.playerCount;
		return info;
	}
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal string[] propertiesListedInLobby;
	internal int masterClientId;
	internal int lastActorId;

	internal Room(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable properties, string[] propsToListInLobby)
		: base(roomName, properties)
	{
		visibleField = isVisible;
		openField = isOpen;
		maxPlayersField = maxPlayers;
		propertiesListedInLobby = propsToListInLobby ?? new string[0];
	}

	public new bool open { get { return openField; } set { openField = value; PunServer.RoomChanged(this); } }
	public new bool visible { get { return visibleField; } set { visibleField = value; PunServer.RoomChanged(this); } }

	protected override int CountPlayers() { return players.Count; }

	/// <summary>
	/// Merges the string-keyed entries into the room's properties (a null value removes the key); the room's players
	/// and the lobby see them, and OnPhotonCustomRoomPropertiesChanged follows.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		var changed = customProperties.Merge(propertiesToSet);
		PunServer.RoomChanged(this);
		PhotonNetwork.RoomPropertiesChanged(this, changed);
	}
}
