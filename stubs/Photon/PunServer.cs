// Stand-in for the Photon server (master server, lobby and game servers) that PUN classic talks to: it runs in the
// process and keeps the rooms, their properties and their players in memory. The host (Play, tests) may open rooms
// and add other players through its public members, as other clients would.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public static class PunServer
{
	public const short GameIdAlreadyExists = 32766;
	public const short GameFull = 32765;
	public const short GameClosed = 32764;
	public const short NoRandomMatchFound = 32760;
	public const short GameDoesNotExist = 32758;

	static readonly List<Room> rooms = new List<Room>();

	/// <summary>The rooms open on the server, visible or not.</summary>
	public static Room[] Rooms { get { return rooms.ToArray(); } }

	/// <summary>Clients connected to the server but in no room, besides this one.</summary>
	public static int OtherPlayersOnMaster { get; set; }

	/// <summary>Opens a room as another client would; every property is listed in the lobby.</summary>
	public static Room OpenRoom(string name, int maxPlayers, System.Collections.Hashtable properties, params string[] playerNames)
	{
		var props = new Hashtable();
		if (properties != null) foreach (System.Collections.DictionaryEntry e in properties) props[e.Key] = e.Value;
		var room = new Room(name, true, true, maxPlayers, props, props.Keys.OfType<string>().ToArray());
		rooms.Add(room);
		foreach (string playerName in playerNames) Add(room, new PhotonPlayer(false, 0, playerName));
		if (playerNames.Length == 0) RoomChanged(room);
		return room;
	}

	/// <summary>Another client joins the named room.</summary>
	public static PhotonPlayer AddPlayer(string roomName, string playerName)
	{
		Room room = Find(roomName);
		if (room == null) return null;
		var player = new PhotonPlayer(false, 0, playerName);
		Add(room, player);
		return player;
	}

	/// <summary>Another client in this client's room instantiates a prefab: it arrives with views that client owns.</summary>
	public static UnityEngine.GameObject Instantiate(PhotonPlayer owner, string prefabName, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
	{
		return PhotonNetwork.Instantiate(owner, prefabName, position, rotation);
	}

	/// <summary>Another client's RPC on a view arrives at this client.</summary>
	public static void RPC(PhotonPlayer sender, PhotonView view, string methodName, params object[] parameters)
	{
		PhotonNetwork.ExecuteRPC(view, methodName, parameters, sender);
	}

	/// <summary>Another client leaves its room.</summary>
	public static void RemovePlayer(PhotonPlayer player)
	{
		Room room = rooms.FirstOrDefault(r => r.players.Contains(player));
		if (room != null) Remove(room, player);
	}

	/// <summary>Closes every room and forgets the client's connection, as a fresh server and client.</summary>
	public static void Reset()
	{
		rooms.Clear();
		OtherPlayersOnMaster = 0;
		PhotonNetwork.ResetClient();
	}

	internal static int PlayersInRooms { get { return rooms.Sum(r => r.playerCount); } }

	internal static Room Find(string name) { return rooms.FirstOrDefault(r => r.name == name); }

	internal static RoomInfo[] List() { return rooms.Where(r => r.visible).Select(RoomInfo.ListEntry).ToArray(); }

	internal static short Create(Room room)
	{
		if (Find(room.name) != null) return GameIdAlreadyExists;
		rooms.Add(room);
		Add(room, PhotonNetwork.player);
		return 0;
	}

	internal static short Join(string name)
	{
		Room room = Find(name);
		if (room == null) return GameDoesNotExist;
		if (!room.open) return GameClosed;
		if (room.maxPlayers > 0 && room.playerCount >= room.maxPlayers) return GameFull;
		Add(room, PhotonNetwork.player);
		return 0;
	}

	internal static Room RandomOpenRoom()
	{
		var candidates = rooms.Where(r => r.open && r.visible && (r.maxPlayers == 0 || r.playerCount < r.maxPlayers)).ToList();
		return candidates.Count == 0 ? null : candidates[UnityEngine.Random.Range(0, candidates.Count)];
	}

	internal static void Leave(Room room) { if (room.players.Contains(PhotonNetwork.player)) Remove(room, PhotonNetwork.player); }

	static void Add(Room room, PhotonPlayer player)
	{
		player.ID = ++room.lastActorId;
		room.players.Add(player);
		if (room.players.Count == 1) room.masterClientId = player.ID;
		if (!player.isLocal) PhotonNetwork.OtherPlayerJoined(room, player);
		RoomChanged(room);
	}

	static void Remove(Room room, PhotonPlayer player)
	{
		bool wasMaster = room.masterClientId == player.ID;
		room.players.Remove(player);
		PhotonPlayer newMaster = null;
		if (wasMaster)
		{
			newMaster = room.players.OrderBy(p => p.ID).FirstOrDefault();
			room.masterClientId = newMaster == null ? 0 : newMaster.ID;
		}
		if (room.players.Count == 0) rooms.Remove(room);
		if (!player.isLocal) PhotonNetwork.OtherPlayerLeft(room, player, newMaster);
		RoomChanged(room);
	}

	internal static void RoomChanged(Room room) { PhotonNetwork.RoomListChanged(); }
}
