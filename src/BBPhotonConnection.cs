/*
 * Keeps the client connected to Photon. While disconnected, Update retries ConnectUsingSettings
 * about once a second and tells the main menu it is trying. Once connected, ConnectionCompleted
 * runs a single time, which notifies the menu and asks the BB_PlayerInfo object to load the
 * network profile. The parametrsSended flag is cleared whenever the connection drops, so a
 * reconnect runs the completion step again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class bBPhotonConnection : UnityEngine.MonoBehaviour 
{
	public GameObject playerInfo;
	public GameObject mainMenuController;
	private bool[] connectionState;
	
	public bool isOfflineMode;
	private float _time;
	
	private bool parametrsSended;
	
	private void Awake()
	{
        connectionState = new bool[2];
		if(isOfflineMode || GlobalSettings.Mode == GlobalMode.OFFLINE)
		{
			// Offline mode is switched on only when requested. Otherwise the existing setting is
			// left as it is.
			PhotonNetwork.offlineMode = isOfflineMode || GlobalSettings.Mode == GlobalMode.OFFLINE;
		}
	}
	
	void Update()
	{
		if (!PhotonNetwork.connected)
		{
			parametrsSended = false;
			if(PhotonNetwork.connectionState == ConnectionState.Disconnected)
			{
				// Frame time adds up here and is reset on each attempt, so attempts come just over
				// one second apart.
				_time += Time.deltaTime;
				
				if(_time > 1)
				{
					_time = 0;
					try
					{
						PhotonNetwork.ConnectUsingSettings("1.1");
						if(mainMenuController != null)
						{
							mainMenuController.SendMessage("TryToConnect");
						}
					}
					catch(System.Exception ex)
					{
						Debug.Log(ex);
					}
				}
			}
		}
		else
		{
			if(!parametrsSended)
			{
				ConnectionCompleted();
			}
		}
	}
	public void Connect()
	{
		
	}
	private IEnumerator WaitConnection()
	{
		Debug.Log("MoveToLobbyScene");
		while (PhotonNetwork.connected)
		{
			yield return 0;
		}
		ConnectionCompleted();
		StopCoroutine("WaitConnection");
	}
	
	void OnFailedToConnectToPhoton(object parameters)
	{
		StopCoroutine("WaitConnection");
		Debug.Log("Connection Failed! SEND AGAIN");
	}

	void OnConnectionFail()
	{
		StopCoroutine("WaitConnection");
		Debug.Log("Connection Failed! OnConnectionFail");
	}
	
	void ConnectionCompleted()
	{
		Debug.Log("Connection Completed!");
		parametrsSended = true;
		if(mainMenuController != null)
		{
			mainMenuController.SendMessage("ConnectionCompleted", SendMessageOptions.DontRequireReceiver);
		}
		// The scene must contain an object named BB_PlayerInfo. Without it, Find returns null and
		// this call fails.
		GameObject.Find("BB_PlayerInfo").SendMessage("LoadNetworkProfile");
	}
}
