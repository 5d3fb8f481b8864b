/*
 * Switches the in-game HUD panels to follow the local player's vehicle. Start reads the room's
 * tournament flag and starts a coroutine that waits for the global player, then links the HUD
 * manager, radar and vehicle to it. Until that link exists Update does nothing. After that it
 * hides the aircraft HUD while the vehicle is dead, landing or observing, and drives the missile
 * highlighter each frame. Setting IsObserver swaps the player panels for the observer panel.
 */
using UnityEngine;
using System.Collections;

using bl_Common;

public class HudSystemController : MonoBehaviour
 {

	public UiPlayerAcircrafthud _hudAcircrafthud;
	public UiWinStatus _UiWinStatus;
	public bl_HudManager HudSystem;

	public MainMenuUiExitFromMessageBox _messageBoxExit;
	public UiKillCamera _killCamera;

	public HighlighterUi _missileHighlighter;
	public UiObserver _observer;

	public InputHandler _InputHandler;
	public UiTournament _tournament;

	bool _isObserver;


	RadarSystem _radarSystem;
	VehShip vehicle;

	public bool IsObserver {
		get {
			return _isObserver;
		}
		// OnObserveChanged runs on every assignment, even when the value is unchanged.
		set {
			_isObserver = value;
			OnObserveChanged ();
		}
	}


	void Start () 
	{
		if (_messageBoxExit != null)
			_messageBoxExit.OnQuitAcceptCustomAction = OnMessageLeaveFromGame;
		
		bool isTournament = false;

		if (PhotonNetwork.room != null) 
		{
			var ht = PhotonNetwork.room.customProperties;

			// The key must be present and its value true; the value is cast straight to bool.
			bool isT = ht.ContainsKey ("tournament") && (bool)ht ["tournament"];

			if (isT) 
			{
				isTournament = true;
			}
		}

		_tournament.gameObject.SetActive (isTournament);

        StartCoroutine(SearchPlayer());
    }

	IEnumerator SearchPlayer()
	{
		GameMode mode = GameMode.instance;
		// Polls once per frame until both the game mode and its global player exist.
		while (mode == null || mode.GlobalPlayer == null) 
		{
			yield return null;
			mode = GameMode.instance;
		}

		HudSystem.LocalPlayer = mode.GlobalPlayer.transform;

        _radarSystem = GetComponent<RadarSystem>();
        if (_radarSystem != null)
            _radarSystem.Player = mode.GlobalPlayer.gameObject;

		vehicle = mode.GlobalPlayer.GetComponent<VehShip>();
		// Once vehicle is set, Update stops returning early.
		vehicle.HudSystem = this;
	}

	void Update () 
	{
		if (vehicle == null) 
			return;
		

		bool isDeadOrObserver = vehicle.Vehicle_GetDeathStatus() || IsObserver;

		bool isLanding = vehicle.GetLandingProcess();

		bool status = !(isDeadOrObserver || isLanding);
		
		// SetActive is only called when the wanted state differs from the current one.
		if(status != _hudAcircrafthud.gameObject.activeSelf)
			_hudAcircrafthud.gameObject.SetActive(status);

		UpdateHiglighters ();
	}

	void UpdateHiglighters()
	{
		if (_missileHighlighter != null) 
		{
			// The missile counts as ready when at least one target is locked and the value for
			// secondary slot 1 has reached 1.
			bool isMissileReadyToLaunch = vehicle.AnyTargetLocked () && vehicle.Vehicle_GetSecondaryReloading (1) >= 1.0f;

			_missileHighlighter.State = isMissileReadyToLaunch;
		}

	}

	public void PlayWinEffect(MissionStatus status = MissionStatus.WIN){
		_UiWinStatus._winStatus = status;
		_UiWinStatus.gameObject.SetActive (true);
	}

	public void OnMessageLeaveFromGame(){
		
		LeaveBattleBehaviour leaveBattle = FindObjectOfType<LeaveBattleBehaviour>();
		if(leaveBattle != null)
			leaveBattle.LeaveGame();
	}

	public void ShowKillCamera(bool isShow, PhotonView killerView){

		if (_killCamera == null) {
			// Without a kill camera this throws, where OnObserveChanged just skips a missing
			// panel.
			throw new System.NullReferenceException ("no kill camera");
		} 

		_killCamera.gameObject.SetActive (isShow);

		if (isShow) {
			_killCamera.SetKiller (killerView);
		}
	}

	void OnObserveChanged()
	{
		bool isObserver = IsObserver;

		if (_hudAcircrafthud != null)
			_hudAcircrafthud.gameObject.SetActive (!isObserver);

		if(_killCamera != null)
			_killCamera.gameObject.SetActive (!isObserver);

		if (_radarSystem != null)
			_radarSystem.enabled = !isObserver;

		if(_InputHandler != null)
			_InputHandler.gameObject.SetActive (!isObserver);

		if(_observer != null)
			_observer.gameObject.SetActive (isObserver);
	}

}
