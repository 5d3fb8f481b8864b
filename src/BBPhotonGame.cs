/*
 * Runs a match room over Photon. Start spawns the local player at once when it is already
 * connected or OfflineMode is set, and otherwise begins connecting. OnJoinedLobby joins an open
 * room that has space, or creates a new deathmatch room with custom properties. Leaving the room,
 * losing the connection, pausing on a device, or EndGame all end in Exit, which flags the profile
 * for reset and loads MainMenu. PlayerWasCreated stops the player from spawning twice when
 * OnJoinedRoom is reached both from Start and from Photon's callback.
 */
using UnityEngine;
using System.Collections;

public class bBPhotonGame : Photon.MonoBehaviour
{
    public static bBPhotonGame instance;
	public UIMatchLeaders LeadPanel;
	public Transform playerPrefab;

	private bool PlayerWasCreated;

    public bool[] LeaderBoardActive = new bool[2];
    public bool OfflineMode = false;
    public string DevelopementVersion = "dev";

    public void Awake()
	{
        instance = this;
	}
	
	private void Start()
	{

        if (PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            OnJoinedRoom();
        }
        else
        {

            Debug.Log(PhotonNetwork.connectionState);
            // A connection starts only when the peer has just been created, so an attempt already
            // under way is not restarted.
            if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
            {
                PhotonNetwork.ConnectUsingSettings(DevelopementVersion);
            }

            if (OfflineMode)
            {
                OnJoinedRoom();
            }
        }
	}

    private void OnJoinedRoom()
    {
		if(!PlayerWasCreated)
		{
    		Debug.Log("OnJoinedRoom");
    		// Turns the message queue back on, so incoming network messages that were held are
    		// processed.
    		PhotonNetwork.isMessageQueueRunning = true;
    		// Photon spawns the prefab by its name at (10,10,10) in group 0, so it must be
    		// loadable under that name.
    		if (playerPrefab != null) PhotonNetwork.Instantiate(playerPrefab.name, new Vector3(10, 10, 10), Quaternion.identity, 0);
            PlayerWasCreated = true;
		}
    }

    public void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby");
		// A room counts as joinable when it is open and has no limit (maxPlayers 0) or has fewer
		// players than its limit. For example, a room with 15 of 16 players qualifies, but one
		// with 16 of 16 does not.
		if(System.Array.Exists(PhotonNetwork.GetRoomList(), r => r.open && (r.maxPlayers == 0 || r.playerCount < r.maxPlayers)))
        {
            Debug.LogError("JOIN");
			PhotonNetwork.JoinRandomRoom();
		}
		else
		{
			// Only the keys listed in roomPropsForLobby are shown to players in the lobby.
			int diff = -1;
			string[] roomPropsForLobby = {"level", "serverIdx", "prop", "diff"};
			string level = Application.loadedLevelName;
			int server = 0;
	
	        ExitGames.Client.Photon.Hashtable customRoomProperties =new ExitGames.Client.Photon.Hashtable() { 
												{ "level", level}, 
												{ "serverIdx", server },
				 								{ "prop", GameMode.BB_DEATHMATCH },
				 								{ "diff", diff }
	            								} ;

	
	        // The room name ends in a number from 1 to 9998, since Random.Range excludes its upper
	        // int bound. The room is visible, open, and holds up to 16 players.
	        PhotonNetwork.CreateRoom("DevServer" + UnityEngine.Random.Range(1, 9999), true, true, 16, customRoomProperties, roomPropsForLobby);
		}
    }
	
	void OnApplicationPause(bool pause)
	{
		// Pausing in the editor is ignored. On a device, pausing leaves the room.
		if (Application.isEditor) return;

		if (pause)
		{	// move to lobby
			Kick();
		}
	}
	
    public void OnJoinRandomRoom()
    {
        Debug.Log("OnJoinRandomRoom");

    }
	
	void Update()
	{
	}
	
	/// <summary>
	/// Reads each player's FRAG_SCORE through Convert.ToInt16, where a missing value becomes 0. The
	/// result is never below 0, and an empty list also gives 0. A value outside the Int16 range
	/// throws.
	/// </summary>
	private int GetPlayerMaximumFrags ()
	{
		int maxFrags = 0;
		int tmpFrags = 0;
		foreach (var plr in PhotonNetwork.playerList)
		{
			tmpFrags = System.Convert.ToInt16(plr.customProperties[CustomProperties.FRAG_SCORE]);
			if( tmpFrags > maxFrags)
			{
				maxFrags = tmpFrags;
			}
		}
		return maxFrags;
	}
	
    public void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom (local)");
		
        // back to main menu        
		StartCoroutine(MoveToLobbyScene());
    }
	
	private IEnumerator MoveToLobbyScene()
	{
		Debug.Log("MoveToLobbyScene");
	    // Waits frame by frame until the room is gone, so the menu scene loads only after leaving
	    // has finished.
	    while (PhotonNetwork.room != null)
	    {
	        yield return 0;
	    }
		Exit();
	}
	
    public void OnMasterClientSwitched(PhotonPlayer player)
    {
        Debug.Log("OnMasterClientSwitched: " + player);
		if(PhotonNetwork.connected)
		{
			// The RPC name must match an [RPC] method on a component under this PhotonView, such
			// as bBChatbox.SendChatMessage.
			photonView.RPC("SendChatMessage", PhotonNetwork.masterClient, "Hi master! From:" + PhotonNetwork.player);
			photonView.RPC("SendChatMessage", PhotonTargets.All, "WE GOT A NEW MASTER: " + player + "==" + PhotonNetwork.masterClient + " From:" + PhotonNetwork.player);
		}
    }

    public void OnDisconnectedFromPhoton()
    {
        // In offline mode, a disconnect does not send the player back to the menu.
        if (PhotonNetwork.offlineMode) return;
        Debug.Log("OnDisconnectedFromPhoton");
        Exit();
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        Debug.Log("OnPhotonPlayerConnected: " + player);
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        Debug.Log("OnPlayerDisconneced: " + player);
    }

    public void OnReceivedRoomList()
    {
        Debug.Log("OnReceivedRoomList");
    }

    public void OnReceivedRoomListUpdate()
    {
        Debug.Log("OnReceivedRoomListUpdate");
    }

    public void OnConnectedToPhoton()
    {
        Debug.Log("OnConnectedToPhoton");
    }


    public void OnFailedToConnectToPhoton()
    {
        Debug.Log("OnFailedToConnectToPhoton");

    }
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        Debug.Log("OnPhotonInstantiate " + info.sender);
    }
    public void EndGame()
    {
		
		// Outside a room, the game exits at once. Inside one, LeaveRoom leads to OnLeftRoom, then
		// MoveToLobbyScene, then Exit.
		if(PhotonNetwork.room == null)
		{
			Exit();
		}
		else
		{
        	PhotonNetwork.LeaveRoom();
		}
    }
	/// <summary>
	/// Kick and Ban both only leave the room, and the scene change follows through OnLeftRoom.
	/// </summary>
	public void Kick ()
	{
        PhotonNetwork.LeaveRoom();
	}
	
	public void Ban ()
	{
        PhotonNetwork.LeaveRoom();
	}

    private void Exit()
    {
        Debug.Log("Called exit");
		if(BB_PlayerInfo.instance != null)
		{
			BB_PlayerInfo.instance._needToresetProfile = true;
		}
        Application.LoadLevel("MainMenu");
    }
}
