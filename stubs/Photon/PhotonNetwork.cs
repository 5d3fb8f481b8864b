// Stand-in for Photon PUN classic's PhotonNetwork: the members the game calls. Online, it talks to the in-process
// PunServer; the server's answers and PUN's callbacks (sent by name to every active GameObject) arrive through the
// PhotonHandler on the next frame. In offline mode there is no server: rooms are made locally at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	internal const float SerializeRate = 10f;

	static PeerState state = PeerState.PeerCreated;
	static bool offline;
	static Room currentRoom;
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static bool roomListUpdatePending;
	static readonly List<GameObject> instantiated = new List<GameObject>();

	public static string playerName
	{
		get { return localPlayer.name; }
		set { localPlayer.name = value; }
	}

	public static PhotonPlayer player { get { return localPlayer; } }

	public static Room room { get { return currentRoom; } }

	public static PhotonPlayer[] playerList
	{
		get { return currentRoom != null ? currentRoom.players.ToArray() : new[] { localPlayer }; }
	}

	public static PhotonPlayer masterClient
	{
		get { return currentRoom == null ? null : currentRoom.players.FirstOrDefault(p => p.ID == currentRoom.masterClientId); }
	}

	public static bool isMasterClient
	{
		get { return offline || (currentRoom != null && currentRoom.masterClientId == localPlayer.ID); }
	}

	/// <summary>While false, what the server sends waits (as during a level load).</summary>
	public static bool isMessageQueueRunning = true;

	/// <summary>Offline, no server is used: rooms are made locally and RPCs run locally.</summary>
	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			if (value && connected)
			{
				Debug.LogError("Can't start OFFLINE mode while connected!");
				return;
			}
			if (state != PeerState.PeerCreated && state != PeerState.Disconnected) state = PeerState.Disconnected;
			offline = value;
			currentRoom = null;
			localPlayer.ID = -1;
			if (offline) Post(() => Send("OnConnectedToMaster", null));
		}
	}

	public static bool connected
	{
		get
		{
			if (offline) return true;
			return state != PeerState.PeerCreated && state != PeerState.Uninitialized && state != PeerState.Disconnected
				&& state != PeerState.Disconnecting && state != PeerState.ConnectingToMasterserver;
		}
	}

	public static ConnectionState connectionState
	{
		get
		{
			if (offline) return ConnectionState.Connected;
			switch (state)
			{
				case PeerState.Uninitialized:
				case PeerState.PeerCreated:
				case PeerState.Disconnected:
					return ConnectionState.Disconnected;
				case PeerState.ConnectingToMasterserver:
					return ConnectionState.Connecting;
				case PeerState.Disconnecting:
					return ConnectionState.Disconnecting;
				default:
					return ConnectionState.Connected;
			}
		}
	}

	public static PeerState connectionStateDetailed
	{
		get
		{
			if (offline) return currentRoom != null ? PeerState.Joined : PeerState.ConnectedToMaster;
			return state;
		}
	}

	/// <summary>The server's clock in seconds.</summary>
	public static double time { get { return offline ? Time.time : Time.realtimeSinceStartup; } }

	/// <summary>Round trip to the server in milliseconds; it runs in this process.</summary>
	public static int GetPing() { return 0; }

	public static int countOfRooms { get { return OnServer ? PunServer.Rooms.Length : 0; } }

	public static int countOfPlayersInRooms { get { return OnServer ? PunServer.PlayersInRooms : 0; } }

	public static int countOfPlayers
	{
		get
		{
			if (!OnServer) return 0;
			return PunServer.PlayersInRooms + PunServer.OtherPlayersOnMaster + (currentRoom == null ? 1 : 0);
		}
	}

	static bool OnServer { get { return !offline && connected; } }

	static bool OnMaster { get { return !offline && (state == PeerState.ConnectedToMaster || state == PeerState.JoinedLobby); } }

	/// <summary>Connects to the server; OnConnectedToPhoton follows, then the lobby is joined (OnJoinedLobby).</summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (!offline && state != PeerState.PeerCreated && state != PeerState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		if (offline)
		{
			offline = false;
			currentRoom = null;
			localPlayer.ID = -1;
			Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
		}
		state = PeerState.ConnectingToMasterserver;
		Post(() =>
		{
			if (state != PeerState.ConnectingToMasterserver) return;
			state = PeerState.ConnectedToMaster;
			Send("OnConnectedToPhoton", null);
			JoinLobbyLater();
		});
		return true;
	}

	static void JoinLobbyLater()
	{
		Post(() =>
		{
			if (offline || state != PeerState.ConnectedToMaster) return;
			state = PeerState.JoinedLobby;
			Send("OnJoinedLobby", null);
			Send("OnReceivedRoomListUpdate", null);
		});
	}

	/// <summary>The rooms the lobby lists; empty outside the lobby.</summary>
	public static RoomInfo[] GetRoomList()
	{
		if (offline || state != PeerState.JoinedLobby) return new RoomInfo[0];
		return PunServer.List();
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		var properties = new Hashtable();
		if (customRoomProperties != null)
			foreach (System.Collections.DictionaryEntry e in customRoomProperties) properties[e.Key] = e.Value;
		var newRoom = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, isVisible, isOpen, maxPlayers, properties, propsToListInLobby);
		if (offline)
		{
			if (currentRoom != null)
			{
				Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
				return false;
			}
			EnterOfflineRoom(newRoom, true);
			return true;
		}
		if (!OnMaster)
		{
			Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		PeerState before = state;
		state = PeerState.Joining;
		Post(() =>
		{
			if (state != PeerState.Joining) return;
			short code = PunServer.Create(newRoom);
			if (code != 0)
			{
				state = before;
				Send("OnPhotonCreateRoomFailed", new object[] { code, "A game with the specified id already exist." });
				return;
			}
			EnterRoom(newRoom);
			Send("OnCreatedRoom", null);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	public static bool JoinRoom(RoomInfo listedRoom)
	{
		if (listedRoom == null)
		{
			Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
			return false;
		}
		return JoinRoom(listedRoom.name);
	}

	public static bool JoinRoom(string roomName)
	{
		if (offline)
		{
			if (currentRoom != null)
			{
				Debug.LogError("JoinRoom failed. In offline mode you still have to leave a room to enter another.");
				return false;
			}
			EnterOfflineRoom(new Room(roomName, true, true, 0, null, null), false);
			return true;
		}
		if (string.IsNullOrEmpty(roomName))
		{
			Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
			return false;
		}
		if (!OnMaster)
		{
			Debug.LogError("JoinRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		PeerState before = state;
		state = PeerState.Joining;
		Post(() =>
		{
			if (state != PeerState.Joining) return;
			short code = PunServer.Join(roomName);
			if (code != 0)
			{
				state = before;
				Send("OnPhotonJoinRoomFailed", new object[] { code, JoinError(code) });
				return;
			}
			EnterRoom(PunServer.Find(roomName));
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (offline)
		{
			if (currentRoom != null)
			{
				Debug.LogError("JoinRandomRoom failed. In offline mode you still have to leave a room to enter another.");
				return false;
			}
			EnterOfflineRoom(new Room("offline room", true, true, 0, null, null), true);
			return true;
		}
		if (!OnMaster)
		{
			Debug.LogError("JoinRandomRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		PeerState before = state;
		state = PeerState.Joining;
		Post(() =>
		{
			if (state != PeerState.Joining) return;
			Room found = PunServer.RandomOpenRoom();
			if (found == null || PunServer.Join(found.name) != 0)
			{
				state = before;
				Send("OnPhotonRandomJoinFailed", new object[] { PunServer.NoRandomMatchFound, "No match found" });
				return;
			}
			EnterRoom(found);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	static string JoinError(short code)
	{
		switch (code)
		{
			case PunServer.GameFull: return "Game full";
			case PunServer.GameClosed: return "Game closed";
			default: return "Game does not exist";
		}
	}

	/// <summary>Leaves the room; OnLeftRoom follows, and online the lobby is joined again.</summary>
	public static bool LeaveRoom()
	{
		if (offline)
		{
			currentRoom = null;
			localPlayer.ID = -1;
			Post(() => Send("OnLeftRoom", null));
			return true;
		}
		if (currentRoom == null)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + connectionStateDetailed);
			return false;
		}
		state = PeerState.Leaving;
		Post(() =>
		{
			if (state != PeerState.Leaving || currentRoom == null) return;
			PunServer.Leave(currentRoom);
			currentRoom = null;
			localPlayer.ID = -1;
			foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
			instantiated.Clear();
			state = PeerState.ConnectedToMaster;
			Send("OnLeftRoom", null);
			JoinLobbyLater();
		});
		return true;
	}

	static void EnterRoom(Room joined)
	{
		currentRoom = joined;
		state = PeerState.Joined;
	}

	static void EnterOfflineRoom(Room created, bool isCreator)
	{
		currentRoom = created;
		localPlayer.ID = 1;
		created.lastActorId = 1;
		created.masterClientId = 1;
		created.players.Add(localPlayer);
		Post(() =>
		{
			if (isCreator) Send("OnCreatedRoom", null);
			Send("OnJoinedRoom", null);
		});
	}

	/// <summary>
	/// Instantiates the prefab of that name from Resources with PhotonViews owned by the local player, and sends
	/// OnPhotonInstantiate to the new object.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (!connected || (!offline && currentRoom == null))
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + connectionStateDetailed);
			return null;
		}
		// Only this client gets the object in this stub; PUN also instantiates it for the other
		// players in the room.
		return Instantiate(localPlayer, prefabName, position, rotation);
	}

	/// <summary>The instantiation by the owner, this client or another one whose message arrives.</summary>
	internal static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		var prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		// The stub adds a PhotonView to the prefab asset when it has none; PUN logs an error and
		// returns null instead.
		if (views.Length == 0) views = new[] { prefab.AddComponent<PhotonView>() };

		var saved = views.Select(v => new KeyValuePair<int, int>(v.viewID, v.ownerId)).ToArray();
		var taken = new HashSet<int>();
		foreach (PhotonView v in views)
		{
			int id = PhotonView.AllocateViewID(owner.ID, taken);
			taken.Add(id);
			v.SetIdentity(id, owner.ID);
		}
		GameObject go;
		try { go = UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally
		{
			for (int i = 0; i < views.Length; i++) views[i].SetIdentity(saved[i].Key, saved[i].Value);
		}
		instantiated.RemoveAll(o => o == null);
		instantiated.Add(go);
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(owner, time, null), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	/// <summary>
	/// In this stub nothing reaches other players. Others and OthersBuffered do nothing, and every
	/// other target runs only on this client. PUN also sends the call to the rest of the room.
	/// </summary>
	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!CanSendRPC(methodName)) return;
		switch (target)
		{
			case PhotonTargets.Others:
			case PhotonTargets.OthersBuffered:
				return;
			case PhotonTargets.MasterClient:
				if (!isMasterClient) return;
				break;
		}
		ExecuteRPC(view, methodName, parameters, localPlayer);
	}

	internal static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, object[] parameters)
	{
		if (!CanSendRPC(methodName)) return;
		if (targetPlayer == null)
		{
			Debug.LogError("Tried to send RPC \"" + methodName + "\" to targetPlayer null! Check if this player is still connected.");
			return;
		}
		// The stub drops a call meant for any other player; PUN sends it to that player.
		if (targetPlayer == localPlayer) ExecuteRPC(view, methodName, parameters, localPlayer);
	}

	static bool CanSendRPC(string methodName)
	{
		if (!connected)
		{
			Debug.LogError("Could not execute RPC " + methodName + ". Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return false;
		}
		if (currentRoom == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped.");
			return false;
		}
		return true;
	}

	/// <summary>Calls the [RPC] method of that name on each MonoBehaviour of the view's object, adding the PhotonMessageInfo when the method takes one.</summary>
	internal static void ExecuteRPC(PhotonView view, string methodName, object[] parameters, PhotonPlayer sender)
	{
		if (view == null) return;
		object[] args = parameters ?? new object[0];
		var info = new PhotonMessageInfo(sender, time, view);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour behaviour in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method;
			object[] callArgs;
			if (!FindRPC(behaviour.GetType(), methodName, args, info, out method, out callArgs)) continue;
			found = true;
			try
			{
				object result = method.Invoke(behaviour, callArgs);
				var routine = result as System.Collections.IEnumerator;
				if (routine != null) behaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}
		if (!found)
		{
			string types = string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name).ToArray());
			Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + types);
		}
	}

	static bool FindRPC(Type type, string methodName, object[] args, PhotonMessageInfo info, out MethodInfo method, out object[] callArgs)
	{
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(RPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == args.Length && ArgsMatch(ps, args))
				{
					method = m;
					callArgs = args;
					return true;
				}
				if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) && ArgsMatch(ps, args))
				{
					method = m;
					callArgs = args.Concat(new object[] { info }).ToArray();
					return true;
				}
			}
		}
		method = null;
		callArgs = null;
		return false;
	}

	static bool ArgsMatch(ParameterInfo[] ps, object[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			Type pt = ps[i].ParameterType;
			if (args[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[i])) return false;
		}
		return true;
	}

	/// <summary>Writes the observed components of this client's views while others are in the room.</summary>
	internal static void RunViewUpdate()
	{
		if (offline || !connected || currentRoom == null || currentRoom.playerCount <= 1) return;
		foreach (PhotonView view in PhotonView.All)
		{
			if (view == null || !view.isMine || !view.gameObject.activeInHierarchy) continue;
			var observer = view.observed as UnityEngine.MonoBehaviour;
			if (observer == null) continue;
			MethodInfo m = FindSerializeMethod(observer.GetType());
			if (m == null) continue;
			try { m.Invoke(observer, new object[] { new PhotonStream(true, null), new PhotonMessageInfo(localPlayer, time, view) }); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}
	}

	static MethodInfo FindSerializeMethod(Type type)
	{
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			MethodInfo m = t.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				null, new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
			if (m != null) return m;
		}
		return null;
	}

	internal static void PlayerPropertiesChanged(PhotonPlayer changedPlayer, Hashtable changed)
	{
		Post(() => Send("OnPhotonPlayerPropertiesChanged", new object[] { changedPlayer, changed }));
	}

	internal static void RoomPropertiesChanged(Room changedRoom, Hashtable changed)
	{
		if (changedRoom == currentRoom) Post(() => Send("OnPhotonCustomRoomPropertiesChanged", changed));
	}

	internal static void OtherPlayerJoined(Room inRoom, PhotonPlayer other)
	{
		if (inRoom == currentRoom) Post(() => Send("OnPhotonPlayerConnected", other));
	}

	internal static void OtherPlayerLeft(Room inRoom, PhotonPlayer other, PhotonPlayer newMaster)
	{
		if (inRoom != currentRoom) return;
		Post(() =>
		{
			Send("OnPhotonPlayerDisconnected", other);
			if (newMaster != null) Send("OnMasterClientSwitched", newMaster);
		});
	}

	internal static void RoomListChanged()
	{
		if (offline || state != PeerState.JoinedLobby || roomListUpdatePending) return;
		roomListUpdatePending = true;
		Post(() =>
		{
			roomListUpdatePending = false;
			if (!offline && state == PeerState.JoinedLobby) Send("OnReceivedRoomListUpdate", null);
		});
	}

	internal static void ResetClient()
	{
		state = PeerState.PeerCreated;
		offline = false;
		currentRoom = null;
		localPlayer = new PhotonPlayer(true, -1, "");
		isMessageQueueRunning = true;
		roomListUpdatePending = false;
		instantiated.Clear();
		PhotonHandler.Clear();
		PhotonView.ClearRegistry();
	}

	static void Post(Action message) { PhotonHandler.Enqueue(message); }

	/// <summary>Sends a PUN callback by name to every active GameObject.</summary>
	static void Send(string callback, object argument)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (go != null) go.SendMessage(callback, argument, SendMessageOptions.DontRequireReceiver);
	}
}
