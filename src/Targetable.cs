/*
 * Registers an object as a target with the game mode and keeps its HUD marker in step. OnEnable
 * and Start add enemy-type objects to the game mode's targets, and OnDisable and OnDestroy remove
 * them. The local player's own craft gets no marker. For player objects, a coroutine waits for the
 * global player, colours allies and labels the marker with owner and ship name. Update hides enemy
 * markers when CanDrawTarget says so, and it switches the component off once its vehicle is
 * observing.
 */
using bl_Common;
using UnityEngine;
using System.Collections;

public enum TargetibleType
{
	ENEMY,
	BONUS
}

public class Targetable : MonoBehaviour {

    [Header("Targetible type")]
    public TargetibleType _targetibleType;

    public bl_HudInfo _hudInfo;

    [Header("Great target")]
    public bool _markInHudSystem = true;

	private Player _player;
	private Player _globalPlayer;
	private bool _isGlobalPlayer;
	private VehShip _vehicle;

	public bool IsFitsInCamera {
		get;
		private set;
	}

	public Bounds CurrentBounds {
		get;
		private set;
	}

	public Rect BoundsProjectionToMainScreen {
		get;
		private set;
	}

	[Header("Shows only for global player")]
	public bool _onlyShowForGlobalPlayer = true;

	[HideInInspector]
	public bool _isAllyForLocalPlayer;

    [Header("Setup hud info")]
    public float _minimumSize = 40.0f;

	void Awake () {
	}

	// Use this for initialization
	void Start () {

        // found player, if exist this target belongs to the player
        _player = GetComponent<Player>();
		_vehicle = GetComponent<VehShip>();

		// The local player's own craft gets no HUD marker; it stays among the targets that OnEnable
		// put it in, where the AI finds it.
		if (_player != null)
		{
			_isGlobalPlayer = _player.IsGlobalPlayer;

			if (_isGlobalPlayer) return; 
		}

        AddToTargets();

        if (_markInHudSystem)
        {
            //create hudsystem to this targretible
            if (bl_HudManager.instance != null) { bl_HudManager.instance.CreateHud(_hudInfo); }

            _hudInfo.m_MaxSize = _minimumSize;
        }

		if (_player != null)
		{
			StartCoroutine(SearchPlayer());
		}
	}

	IEnumerator SearchPlayer()
	{
		GameMode gameMode = GameMode.instance;

		while (gameMode == null || gameMode.GlobalPlayer == null)
		{
			yield return null;
			gameMode = GameMode.instance;
		}

		_globalPlayer = gameMode.GlobalPlayer;

		int team = _globalPlayer._Team;

		if (_player != null)
		{
			int otherTeam = _player._Team;

			// For the local player's teammates the marker turns green and loses its distance,
			// dynamic display and arrow.
			if (team == otherTeam)
			{
				_hudInfo.m_Color = new Color (0, 255, 0);
				_hudInfo.ShowDistance = false;
				_hudInfo.ShowDynamically = false;

				_hudInfo.Arrow.ShowArrow = false;

				_isAllyForLocalPlayer = true;
			}

			string shipShortName = string.Empty;
			if (_vehicle != null)
			{
				//bird3 animation bug fixx
				while (_vehicle._ship == null)
					yield return new WaitForEndOfFrame ();

				BB_Item item = _vehicle._ship.GetComponent<BB_Item> ();
				if (item != null) 
				{
					shipShortName = item._displayName;
				}
			}

			string displayName = shipShortName;

			PhotonView view = _player.GetComponent<PhotonView>();

			// With a named owner the label reads Name(Ship); otherwise it is just the ship name,
			// which may be empty.
			if (view != null && view.owner != null && !string.IsNullOrEmpty(view.owner.name)) 
			{
				displayName = view.owner.name + "(" + shipShortName + ")";
			}
			
			_hudInfo.m_Text = displayName;

		}

	}

	void OnEnable()
	{
		AddToTargets();
	}
    bool CanDrawTarget()
    {
        // Visible by default. When only-for-global-player is set, the global player's vehicle can
        // veto drawing, and this object's own vehicle vetoes it while dead or observing.
        bool isDrow = true;

        if (_onlyShowForGlobalPlayer && _globalPlayer!=null)
        {
            isDrow = _globalPlayer.Vehicle.CanDrawHud();
        }

		if (_vehicle != null)
		{
			if (_vehicle.Vehicle_GetDeathStatus())
			{
				isDrow = false;
			}

			if (_vehicle.IsObserver) 
			{
				isDrow = false;
			}
		}

        return isDrow;

    }

	public VehShip GetVehicle()
	{
		return _vehicle;
	}

	public Player GetGlobalPlayer()
	{
		return _globalPlayer;
	}

    void Update()
    {

        if (_targetibleType == TargetibleType.ENEMY)
        {
            // Only enemy markers are toggled here; bonus markers keep whatever Hide value they
            // already have.
            _hudInfo.Hide = !CanDrawTarget();
        }

		if (_vehicle != null && _vehicle.IsObserver) 
		{
			// Disabling the component triggers OnDisable, which takes it out of the targets.
			this.enabled = false;
		}
    }

	void OnDisable()
	{
		RemoveFromTargets();
	}

    void OnDestroy()
    {
        RemoveFromTargets();
	}

	public void AddToTargets()
	{
		// Skips the local player's craft and non-enemy types, and does nothing when there is no
		// GameMode instance.
		if (_isGlobalPlayer) return;

		if (_targetibleType != TargetibleType.ENEMY) return;

		GameMode mode = GameMode.instance;
		if (mode != null) 
		{
			mode.AddTarget(this);
		}
	}

	public void RemoveFromTargets()
	{
		if (_isGlobalPlayer) return;

		if (_targetibleType != TargetibleType.ENEMY) return;

		GameMode mode = GameMode.instance;
		if (mode != null) 
		{
			mode.RemoveTarget(this);
		}
	}


	public bool IsTargetInFovOf(Camera camera)
	{
		if (camera == null) return false;

		Transform trans = camera.transform;

		Vector3 camForward = trans.forward;

		Vector3 camToTarget = transform.position - trans.position;

		float fov = CalculateHorizontalFov (camera);

		// True when the angle between the camera's forward and the target is under half the
		// horizontal field of view; vertical position is not checked.
		return Vector3.Angle(camForward, camToTarget) < (fov / 2.0f);
	}

	float CalculateHorizontalFov(Camera camera){
		float RightAngleToWidest_rad = camera.fieldOfView*Mathf.Deg2Rad;
		// Converts vertical FOV to horizontal as 2·atan(tan(v/2)·aspect). For 60° at 16:9: tan 30°
		// ≈ 0.577, times 1.778 ≈ 1.026, atan ≈ 45.7°, so about 91.5° in total.
		float WidestSceneWidth = 2f*Mathf.Atan( Mathf.Tan( RightAngleToWidest_rad /2f)*camera.aspect );
		float WidestSceneWidth_deg = Mathf.Rad2Deg * WidestSceneWidth;
		return WidestSceneWidth_deg;
	}
	public bool RaycastObstaclesBetweenCamera()
	{
		return false;
	}

}
