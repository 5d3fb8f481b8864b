/*
 * Drives the hangar menu: it starts or joins Photon rooms for tutorial, survival and online
 * matches, then moves into the chosen level. Awake switches Photon to offline mode, and Update
 * calls ConnectUsingSettings once a second whenever Photon reports it is disconnected. The
 * quick-play coroutines wait two seconds and read the room list. An empty list leads to
 * CreateMatch; otherwise JoinRandomRoom narrows the list and joins one room, falling back to
 * CreateMatch through OnPhotonJoinRoomFailed. OnCreatedRoom and OnJoinedRoom start
 * MoveToGameScene, which loads the room's "level" property; in offline mode the create methods
 * load the level directly. The gameMode field, set by the entry points or ChangeGameMode, is the
 * mode the parameterless CreateMatch writes as "prop".
 */
using Hashtable = ExitGames.Client.Photon.Hashtable;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Black Bird/Scenes/Hangar Base")]
public class Hangar : Photon.MonoBehaviour
{
	/// <summary>
	/// Players at or below this level count as beginners, and every create method then stores
	/// "diff" as 1.
	/// </summary>
	public const int levelNoob = 8;

	/// <summary>
	/// Upper bound for a room's maxPlayers; CreateMatch reaches it only with the extra TestPilot
	/// slot (8 + 1 = 9).
	/// </summary>
	public const int SERVER_MAXPLAYERS = 9;

	/// <summary>
	/// Default room size, and also the fallback when a computed size is 1 or less.
	/// </summary>
	public const int SERVER_STDPLAYERS = 8;

	/// <summary>
	/// Assigned in Start, not Awake, so other objects' Awake cannot rely on it yet.
	/// </summary>
	public static Hangar instance;

	public LevelLoader assetlvelloader;

	/// <summary>
	/// Every create method draws a random level from this, so a scene without a LevelSystem fails
	/// there with a null reference.
	/// </summary>
	private LevelSystem _levelSystem;

	public GameLevel[] LevelContainer;

	/// <summary>
	/// Counts down while _enterProcess is set and is never reset, so once it has reached zero,
	/// later Enter calls end their process on the next Update.
	/// </summary>
	public float _enterTimer = 2f;

	public AudioClip _enterSound;

	private bool _enterProcess;

	/// <summary>
	/// Set by ButEnter. Update consumes it only when no enter process is running, so a press during
	/// one stays pending until that process ends.
	/// </summary>
	private bool _buttonPressed;

	/// <summary>
	/// Name of the level MoveToGameScene last started loading.
	/// </summary>
	public string _startLevel;

	public UIScrollBar Scroll;

	private float scrollImp;

	/// <summary>
	/// Seconds accumulated toward the next connection attempt.
	/// </summary>
	private float _time;

	private bool connectTestFail = true;

	public int _selectedLevel = 2;

	/// <summary>
	/// Written as a string into every created room. ExpectRoomsFromList compares via ToString, so
	/// this int 1 still matches the stored "1".
	/// </summary>
	private int serverIdx = 1;

	private int gameMode = 1;

	private float _serverUpdateDelay = 2f;

	/// <summary>
	/// Set once MoveToGameScene starts a load, so a second callback for the same room does not load
	/// again.
	/// </summary>
	public bool activateLoading;

	public float scrollSpeed = 6f;

	private void Awake()
	{
		PhotonNetwork.offlineMode = true;
		_levelSystem = UnityEngine.Object.FindObjectOfType<LevelSystem>();
	}

	private void OnEnable()
	{
		RechangePos();
	}

	private void Enter()
	{
		_enterProcess = true;
		CameraControl.instance.SetContrastStr(3f);
		BB_AudioSys.instance.Play(_enterSound, base.transform, 1f, 1f, true, false);
		if (BB_Customizer.instance != null)
		{
			BB_Customizer.instance.SaveLastEquip();
		}
	}

	private void Start()
	{
		instance = this;
		Network.isMessageQueueRunning = true;
		UnityEngine.Debug.Log("Network messages true");
		GetServerList();
		SelectGameLevel();
	}

	public void Connect()
	{
	}

	private IEnumerator WaitConnection()
	{
		while (!PhotonNetwork.connected)
		{
			UnityEngine.Debug.Log("MoveToLobbyScene");
			yield return null;
		}
		ConnectionCompleted();
		StopCoroutine("WaitConnection");
	}

	private void OnFailedToConnectToPhoton(object parameters)
	{
		connectTestFail = true;
		StopCoroutine("WaitConnection");
		UnityEngine.Debug.Log("Connection Failed! SEND AGAIN");
	}

	private void OnConnectionFail()
	{
		connectTestFail = true;
		StopCoroutine("WaitConnection");
		UnityEngine.Debug.Log("Connection Failed! OnConnectionFail");
	}

	private void ConnectionCompleted()
	{
		UnityEngine.Debug.Log("Connection Completed!");
	}

	private void OnDisconnectedFromPhoton()
	{
		StopCoroutine("WaitConnection");
		UnityEngine.Debug.Log("Connection Failed! SEND AGAIN");
	}

	private void Update()
	{
		// Retries every second while Photon is disconnected; exceptions are only logged so Update
		// keeps running. At 60 fps _time passes 1 after about 61 frames and resets to 0.
		if (!PhotonNetwork.connected && PhotonNetwork.connectionState == ConnectionState.Disconnected)
		{
			_time += Time.deltaTime;
			if (_time > 1f)
			{
				_time = 0f;
				try
				{
					PhotonNetwork.ConnectUsingSettings("1.1");
				}
				catch (Exception message)
				{
					UnityEngine.Debug.Log(message);
				}
			}
		}
		if (_buttonPressed && !_enterProcess)
		{
			_buttonPressed = false;
			Enter();
		}
		if (_enterProcess)
		{
			_enterTimer -= Time.deltaTime;
			if (_enterTimer <= 0f)
			{
				_enterProcess = false;
			}
		}
	}

	private void ActivateLoading(bool a = true)
	{
		activateLoading = a;
	}

	public bool IsLoading()
	{
		return activateLoading;
	}

	private void SelectLevelPrev()
	{
		_selectedLevel--;
		// Wraps to the last index: with 5 levels, stepping back from 0 gives 4.
		if (_selectedLevel < 0)
		{
			_selectedLevel = LevelContainer.Length - 1;
		}
		SelectGameLevel();
		UnityEngine.Debug.Log("level: " + _selectedLevel);
	}

	private void SelectLevelNext()
	{
		_selectedLevel++;
		// Stepping past the caltatix wraps back to 0.
		if (_selectedLevel > LevelContainer.Length - 1)
		{
			_selectedLevel = 0;
		}
		SelectGameLevel();
		UnityEngine.Debug.Log("level: " + _selectedLevel);
	}

	private void SelectGameLevel()
	{
	}

	private void ButEnter()
	{
		UnityEngine.Debug.Log("enter");
		_buttonPressed = true;
	}

	public void PlaySutvivalGame()
	{
		gameMode = 1;
		PlaySurvival();
	}

	public void PlayTutorialGame()
	{
		gameMode = 1;
		PlayTutorial();
	}

	public void QuickNetworkGame()
	{
		gameMode = 1;
		StartCoroutine(LaunchGame());
	}

	private IEnumerator LaunchGame()
	{
		yield return new WaitForSeconds(2f);
		UnityEngine.Debug.Log("QuickNetworkGame");
		RoomInfo[] roomList = PhotonNetwork.GetRoomList();
		// No rooms exist at all, so a match of the current gameMode is created instead of joined.
		if (roomList.Length == 0)
		{
			CreateMatch();
		}
		else
		{
			UnityEngine.Debug.Log("room is founded, run is beggining..");
			int prop = (BB_PlayerInfo.instance.GetLevel() <= levelNoob) ? 1 : 0;
			JoinRandomRoom(RoundType.BB_DEATHMATCH, true);
		}
	}

	private List<RoomInfo> ExpectRoomsFromList(List<RoomInfo> currentRoom, string propery, object value, bool addIfNotProperty = true)
	{
		List<RoomInfo> list = new List<RoomInfo>();
		foreach (RoomInfo item in currentRoom)
		{
			if (item.customProperties.ContainsKey(propery))
			{
				object obj = item.customProperties[propery];
				if (obj.ToString() == value.ToString())
				{
					list.Add(item);
				}
			}
			else if (addIfNotProperty)
			{
				list.Add(item);
			}
		}
		return list;
	}

	private void JoinRandomRoom(RoundType roundType, bool useRoundType = false)
	{
		// GetRoomList returns an array, so ToList never gives null here; the empty check is the
		// one that matters.
		List<RoomInfo> list = PhotonNetwork.GetRoomList().ToList();
		if (list == null || list.Count == 0)
		{
			UnityEngine.Debug.LogError("All rooms is empty");
			OnPhotonJoinRoomFailed();
			return;
		}
		// The filters narrow one list in turn. Rooms that lack serverIdx or passwordHash pass both
		// filters, so rooms without those properties can still be joined.
		list = ExpectRoomsFromList(list, "serverIdx", serverIdx);
		UnityEngine.Debug.Log("Rooms count after idx sort" + list.Count);
		// CreateMatch stores an empty hash for rooms without a password, so this step keeps only
		// unprotected rooms.
		list = ExpectRoomsFromList(list, "passwordHash", string.Empty);
		UnityEngine.Debug.Log("Rooms count after password sort" + list.Count);
		if (useRoundType)
		{
			// With addIfNotProperty false, rooms without a "prop" entry are dropped as well.
			list = ExpectRoomsFromList(list, "prop", (int)roundType, false);
			UnityEngine.Debug.Log("Rooms count after game mode sort" + list.Count);
		}
		List<RoomInfo> list2 = new List<RoomInfo>();
		foreach (RoomInfo item in list)
		{
			// A room counts only if it has a free slot and is open; tutorial and survival rooms
			// are created closed, so they never qualify.
			if (item.playerCount < item.maxPlayers && item.open)
			{
				list2.Add(item);
			}
		}
		if (list2 == null || list2.Count == 0)
		{
			UnityEngine.Debug.LogError("All sorted room is null");
			OnPhotonJoinRoomFailed();
			return;
		}
		// The integer Range excludes its upper bound, so the index runs from 0 to Count - 1.
		RoomInfo roomInfo = list2[UnityEngine.Random.Range(0, list2.Count)];
		UnityEngine.Debug.Log("selected room is: " + roomInfo.name + " all other server count: " + list.Count);
		JoinToMatch(roomInfo);
	}

	public void QuickNetworkGameTDM()
	{
		gameMode = 2;
		StartCoroutine(LaunchGameTDM());
	}

	private IEnumerator LaunchGameTDM()
	{
		yield return new WaitForSeconds(2f);
		UnityEngine.Debug.Log("QuickNetworkGame");
		RoomInfo[] roomList = PhotonNetwork.GetRoomList();
		if (roomList.Length == 0)
		{
			// Mode 2 is passed explicitly, matching the gameMode QuickNetworkGameTDM set just
			// before.
			CreateMatch(2, string.Empty, string.Empty, string.Empty, false, string.Empty, string.Empty, string.Empty);
		}
		else
		{
			UnityEngine.Debug.Log("room is founded, run is beggining..");
			int prop = (int)RoundType.BB_TEAMDEATHMATCH;
			Hashtable expectedCustomRoomProperties = new Hashtable
			{
				{
					"serverIdx",
					serverIdx.ToString()
				},
				{
					"prop",
					prop
				}
			};
			JoinRandomRoom(RoundType.BB_TEAMDEATHMATCH, true);
		}
	}

	/// <summary>
	/// Photon reports a failed random join; a new match of the current gameMode is created in its
	/// place.
	/// </summary>
	private void OnPhotonRandomJoinFailed()
	{
		UnityEngine.Debug.LogError("FAILED JOIN");
		CreateMatch();
	}

	/// <summary>
	/// Maps a scene name to its panel name by linear search; returns "Unk" when no GameLevel
	/// matches.
	/// </summary>
	private string GetLevelName(string levelname)
	{
		foreach (GameLevel gameLevel in LevelContainer)
		{
			if (gameLevel.GetLevelName() == levelname)
			{
				return gameLevel.GetLevelPanelName();
			}
		}
		return "Unk";
	}

	private void OnJoinedRoom()
	{
		// Photon calls this after a room is joined; the coroutine waits until the room is usable.
		StartCoroutine(MoveToGameScene(PhotonNetwork.room));
	}

	private void OnCreatedRoom()
	{
		StartCoroutine(MoveToGameScene(PhotonNetwork.room));
	}

	private void OnReceivedRoomListUpdate()
	{
		UnityEngine.Debug.Log("OnReceivedRoomListUpdate");
		// Refreshes the server list each time Photon delivers a new room list.
		GetServerList();
	}

	private void OnPhotonJoinRoomFailed()
	{
		UnityEngine.Debug.Log("OnPhotonJoinRoomFailed");
		CreateMatch();
	}

	private IEnumerator MoveToGameScene(RoomInfo room)
	{
		UnityEngine.Debug.Log("MoveToGameScene: " + room.name);
		// Waits frame by frame until Photon has a current room and that room carries a "level"
		// property, which every create method here sets.
		while (PhotonNetwork.room == null)
		{
			yield return null;
		}
		while (!PhotonNetwork.room.customProperties.ContainsKey("level"))
		{
			yield return null;
		}
		// Created rooms fire both OnCreatedRoom and OnJoinedRoom, and offline the create methods load
		// the level themselves, so only the first move in online mode loads it.
		if (activateLoading || PhotonNetwork.offlineMode)
		{
			yield break;
		}
		string levelname = (string)PhotonNetwork.room.customProperties["level"];
		// Holds incoming Photon messages while the new level loads asynchronously.
		PhotonNetwork.isMessageQueueRunning = false;
		Enter();
		_startLevel = levelname;
		Application.LoadLevelAsync(levelname);
		ActivateLoading();
	}

	public void GetServerList()
	{
	}

	public void RechangePos()
	{
	}

	public string GenerateRandomRoomName()
	{
		// The integer Range excludes 65000, giving names Room0 to Room64999; two clients can draw
		// the same name.
		return "Room" + UnityEngine.Random.Range(0, 65000);
	}

	public void PlayTutorial()
	{
		UnityEngine.Debug.Log("====>Hangar.PlayTutorial");
		// Calls static Java methods through the Android bridge before the level starts.
		new AndroidJavaClass("edu.vivo.Comm").CallStatic("closeIcon", new object[0]);
		new AndroidJavaClass("edu.Ka").CallStatic("closeBanner", new object[0]);
		Level randomLevelByCategoy = _levelSystem.GetRandomLevelByCategoy(GameTypeMode.TUTORIAL);
		string name = GenerateRandomRoomName();
		string levelName = randomLevelByCategoy._levelName;
		int diff = 0;
		int prop = (int)RoundType.BB_MISSION;
		if (BB_PlayerInfo.instance.GetLevel() <= levelNoob)
		{
			diff = 1;
		}
		// 8 is within both bounds, so neither clamp changes it.
		int maxPlayers = Convert.ToInt32(SERVER_STDPLAYERS);
		if (maxPlayers > SERVER_MAXPLAYERS)
		{
			maxPlayers = SERVER_MAXPLAYERS;
		}
		else if (maxPlayers <= 1)
		{
			maxPlayers = SERVER_STDPLAYERS;
		}
		string[] customRoomPropertiesForLobby = new string[4]
		{
			"serverIdx",
			"level",
			"diff",
			"prop"
		};
		Hashtable hashtable = new Hashtable();
		hashtable.Add("serverIdx", serverIdx.ToString());
		hashtable.Add("level", levelName);
		hashtable.Add("diff", diff);
		hashtable.Add("prop", prop);
		// The two false arguments create the room hidden and closed, so other players cannot find
		// or join it.
		PhotonNetwork.CreateRoom(name, false, false, maxPlayers, hashtable, customRoomPropertiesForLobby);
		UnityEngine.Debug.Log("PlayTutorial() " + name + " - " + maxPlayers);
		if (PhotonNetwork.offlineMode)
		{
			// Offline, no move through MoveToGameScene happens, so the level is loaded here at
			// once.
			Application.LoadLevel(levelName);
		}
	}

	public void PlaySurvival()
	{
		UnityEngine.Debug.Log("====>Hangar.PlaySurvival");
		new AndroidJavaClass("edu.vivo.Comm").CallStatic("closeIcon", new object[0]);
		new AndroidJavaClass("edu.Ka").CallStatic("closeBanner", new object[0]);
		// Same flow as PlayTutorial, with the survival level category and round type.
		Level randomLevelByCategoy = _levelSystem.GetRandomLevelByCategoy(GameTypeMode.SURVIVAL);
		string name = GenerateRandomRoomName();
		string levelName = randomLevelByCategoy._levelName;
		int diff = 0;
		int prop = (int)RoundType.BB_SURVIVAL;
		if (BB_PlayerInfo.instance.GetLevel() <= levelNoob)
		{
			diff = 1;
		}
		int maxPlayers = Convert.ToInt32(SERVER_STDPLAYERS);
		if (maxPlayers > SERVER_MAXPLAYERS)
		{
			maxPlayers = SERVER_MAXPLAYERS;
		}
		else if (maxPlayers <= 1)
		{
			maxPlayers = SERVER_STDPLAYERS;
		}
		string[] customRoomPropertiesForLobby = new string[4]
		{
			"serverIdx",
			"level",
			"diff",
			"prop"
		};
		Hashtable hashtable = new Hashtable();
		hashtable.Add("serverIdx", serverIdx.ToString());
		hashtable.Add("level", levelName);
		hashtable.Add("diff", diff);
		hashtable.Add("prop", prop);
		PhotonNetwork.CreateRoom(name, false, false, maxPlayers, hashtable, customRoomPropertiesForLobby);
		UnityEngine.Debug.Log("PlaySurvival() " + name + " - " + maxPlayers);
		if (PhotonNetwork.offlineMode)
		{
			Application.LoadLevel(levelName);
		}
	}

	public void CreateMatch()
	{
		this.CreateMatch(gameMode, string.Empty, string.Empty, string.Empty, false, string.Empty, string.Empty, string.Empty);
	}

	public void CreateMatch(int mode, string map = "", string serverName = "", string password = "", bool tournament = false, string aircraft = "", string guns = "", string missiles = "")
	{
		// A random online level is drawn even when a map is given; it is used only when map is
		// empty.
		Level randomLevelByCategoy = _levelSystem.GetRandomLevelByCategoy(GameTypeMode.ONLINE);
		string name = (!string.IsNullOrEmpty(serverName)) ? serverName : GenerateRandomRoomName();
		string levelName = (!string.IsNullOrEmpty(map)) ? map : randomLevelByCategoy._levelName;
		int diff = 0;
		int prop = mode;
		if (BB_PlayerInfo.instance.GetLevel() <= levelNoob)
		{
			diff = 1;
		}
		int testPilotSlot = 0;
		PlayerName playerName = UnityEngine.Object.FindObjectOfType<PlayerName>();
		// A player named "TestPilot" adds one slot: 8 + 1 = 9, which equals the cap, so the clamp
		// leaves it.
		if (playerName != null && playerName.Name == "TestPilot")
		{
			testPilotSlot = 1;
		}
		int maxPlayers = Convert.ToInt32(SERVER_STDPLAYERS + testPilotSlot);
		if (maxPlayers > SERVER_MAXPLAYERS)
		{
			maxPlayers = SERVER_MAXPLAYERS;
		}
		else if (maxPlayers <= 1)
		{
			maxPlayers = SERVER_STDPLAYERS;
		}
		// These keys are the ones listed in the lobby, which is what JoinRandomRoom filters on;
		// the plain "password" entry is not among them.
		string[] customRoomPropertiesForLobby = new string[9]
		{
			"serverIdx",
			"level",
			"diff",
			"prop",
			"passwordHash",
			"tournament",
			"aircraft",
			"guns",
			"missiles"
		};
		Hashtable hashtable = new Hashtable();
		hashtable.Add("serverIdx", serverIdx.ToString());
		hashtable.Add("level", levelName);
		hashtable.Add("diff", diff);
		hashtable.Add("prop", prop);
		hashtable.Add("password", password);
		// The hash covers name plus password, so the same password gives different hashes in rooms
		// with different names.
		hashtable.Add("passwordHash", string.IsNullOrEmpty(password) ? string.Empty : Md5.Md5Sum(name + password));
		hashtable.Add("tournament", tournament);
		hashtable.Add("aircraft", aircraft);
		hashtable.Add("guns", guns);
		hashtable.Add("missiles", missiles);
		// Created visible and open, unlike tutorial and survival rooms, so JoinRandomRoom can pick
		// it.
		PhotonNetwork.CreateRoom(name, true, true, maxPlayers, hashtable, customRoomPropertiesForLobby);
		UnityEngine.Debug.Log("CreateMatch() " + name + " - " + maxPlayers);
		if (PhotonNetwork.offlineMode)
		{
			Application.LoadLevel(levelName);
		}
	}

	public void JoinToMatch(RoomInfo room)
	{
		PhotonNetwork.JoinRoom(room);
	}

	public void JoinToMatch(string name)
	{
		PhotonNetwork.JoinRoom(name);
	}

	public void ChangeGameMode(string mode)
	{
		UnityEngine.Debug.Log("Change: " + mode);
		// Only "1" and "2" change the mode; any other string leaves gameMode as it was.
		switch (mode)
		{
		case "1":
			gameMode = 1;
			break;
		case "2":
			gameMode = 2;
			break;
		}
	}

	public int GetOnline()
	{
		// Photon's count of players currently online, not the players in this room.
		return PhotonNetwork.countOfPlayers;
	}
}
