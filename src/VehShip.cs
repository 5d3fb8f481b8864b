/*
 * Drives one aircraft in a Unity scene and keeps its state in step across Photon clients. Control
 * fields are filled from outside (input or an AI component). Update smooths them into throttle,
 * boost, strafe and the Euler angles in _orient, moves the transform, then runs weapons, target
 * locking, the special-weapon charge and the altitude warning. LateUpdate and FixedUpdate handle
 * the camera, motherships, effects, sound, regeneration, the death timer and roll animations. Most
 * game actions go through an *_MP RPC sent to all clients, or straight to that handler when the
 * ship is AI-driven. Awake must size the weapon slots and Start must publish the player's
 * properties before any of this runs.
 */
using Hashtable = ExitGames.Client.Photon.Hashtable;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Vehicle")]
public class VehShip : Photon.MonoBehaviour
{
    /// <summary>
    /// Capacity of _vehicleTargetSec. Vehicle_TargetControl fills at most this many slots each
    /// frame, and Vehicle_TargetControl_DeleteTargets clears exactly this many, so the array must
    /// never be shorter.
    /// </summary>
    public const int BB_MAXTARGETLIST = 15;
    GameModeBase _gameModeBase;
    /// <summary>
    /// IsAIPlayer only tests whether this component is present. AI ships call the *_MP handlers
    /// directly with a null PhotonMessageInfo instead of sending an RPC.
    /// </summary>
    AritifitialInteligence _ai;
	public AircraftVoiceComputer _voiceComputer;
    public AircraftAlertDetector _alertDetector;
    public AircraftTileControl _tileControl;
    SceneBehaviour _sceneBehaviour;

    [HideInInspector]
    public UiPlayerAcircrafthud AircraftHud;
    [HideInInspector]
    public HudSystemController HudSystem;

    private StatisticTracker _statTracker;
    private RewardTracker _rewardTracker;
    private CurrencyBehaviour _currencyBehaviour;
    private CameraAnimationControl _cameraAnimationControl;
    private RadarSystem _radarSystem;
    private KillLogUI _killLog;

    /// <summary>
    /// Team checks in targeting and ChangeTeamMP read Plyer_GetTeam from this Player, so it must be
    /// set before targeting runs.
    /// </summary>
    public Player Pilot;
    /// <summary>
    /// Copied in Start from the Player component. It gates everything that belongs to the local
    /// human pilot: HUD, camera, sounds, statistics, targeting, special-weapon charging and respawn
    /// placement.
    /// </summary>
    public bool _isGlobalPlayer;
    /// <summary>
    /// Copied in Start from the Player component. When true, Update and FixedUpdate skip control,
    /// forces, effects and the death timer for this ship, so its transform is moved by other code.
    /// </summary>
    public bool _isNetPlayer;
    /// <summary>
    /// Start sets this to true for every ship except the global player. SetKiller clears it on the
    /// killer's ship and FreeKiller sets it back.
    /// </summary>
    public bool _Optimize;
    /// <summary>
    /// In the hangar, Update and LateUpdate return at once, and item setup calls the *_MP handlers
    /// directly instead of sending RPCs.
    /// </summary>
    public bool isHangar;
    public int _playerTeam;

    /// <summary>
    /// When false, Update returns before control and FixedUpdate returns before effects, sound and
    /// the death timer. Start also hides the mesh renderers in that case; Activate turns both back
    /// on.
    /// </summary>
    public bool _enableControl = true;
    public bool _enableWeapons = true;

    public GameObject Aero;
    public GameObject ShipMesh;
    public Transform ShipRoot;
    public Transform CenterRoot;
    public Transform SpecFrontal;
    public Animator CameraAnimarionRoot;
    public GameObject Frontal;
    //killCam
    public GameObject KillRoot;

    public CameraControl cameraControl;
    public Transform[] _cameraViewObject;


    public VehicleNavigator Navigator;

    public string _vehicleName;
    public GameObject VehicleShip;
    public Ship _ship;
    /// <summary>
    /// Only the length of each public array matters in Awake, where it fixes the number of
    /// VehWeapon slots. The slots are filled by the change and set functions or by
    /// SetupWeaponFromPublicList. Accessors that take num are 1-based, so num 1 reads slot 0.
    /// </summary>
    public GameObject[] PrimaryWeapons;
    VehWeapon[] _primaryWeapons;
    public GameObject[] SecondaryWeapons;
    VehWeapon[] _secondaryWeapons;    

    //aimed weapons
    private List<Transform> _overridePrimaryWeaponFirePosition;


    /// <summary>
    /// Prefab spawned by Vehicle_UseAbility_MP. Vehicle_ChangeAbility_MP sets it together with the
    /// use count and _theAbilityDelayMax.
    /// </summary>
    public GameObject _theAbility;
    /// <summary>
    /// Counts up each control frame until it reaches _theAbilityDelayMax, when the ability is
    /// ready. The RPC handler resets it to zero on use.
    /// </summary>
    public float _theAbilityDelay;
    float _theAbilityDelayMax;
    float _theAbilityDelayProcent;
    public int _abilityUseCnt;

    /// <summary>
    /// Compared against _ship._shipAbilityDelayMax. Vehicle_UseShipAbility_MP zeroes it, and
    /// Vehicle_ReloadShipAbility sets it straight to the maximum.
    /// </summary>
    public float _shipAbilityDelay;
    float _shipAbilityDelayProcent;
    /// <summary>
    /// Latch set when the ship ability fires so that holding the inputs cannot fire it twice. Every
    /// Vehicle_ToogleSpecial RPC clears it.
    /// </summary>
    bool _shipAbilityUsed;
    int _shipAbilityUseCnt;

    /// <summary>
    /// Consumable delay. Vehicle_UseConsumable_MP resets _theConsumablesDelay to zero and takes
    /// _theConsumablesDelayMax from the spawned consumable's _abTimer.
    /// </summary>
    public GameObject[] _theConsumables;
    public float _theConsumablesDelay;
    float _theConsumablesDelayMax;
    float _theConsumablesDelayProcent;
    public int _consumablesUseCnt;

    public FireableObjects _fireable;
    EffectStreak StreakCmp;
    public GameObject EffectDeath;
    public GameObject EffectImpact;

    /// <summary>
    /// When true, a roll request in _controlRollStates is consumed after one roll. When false, the
    /// request stays set and repeats whenever the two-second roll cooldown passes.
    /// </summary>
    public bool ClearInput = true;
    /// <summary>
    /// Death flag read through Vehicle_GetDeathStatus. Death_MP sets it and Respawn_MP clears it,
    /// on every client.
    /// </summary>
    public bool Vehicle_Death = false;
    float _vehicle_Death_timer = 0f;
    /// <summary>
    /// Starts at -1, which matches no view, so the first camera update always applies a view mode.
    /// </summary>
    int _cameraViewMode = -1;
    public float Vehicle_RespawnTimer = 5f;
    public bool _RespawnMode = true;

    public float _vehicleForwardSpeedMinTange = 10f;
    /// <summary>
    /// Normalised throttle, smoothed in Vehicle_Control toward a target between the ship's
    /// prop_forwardMin or prop_forwardMed and 1. Vehicle_Forces multiplies it by
    /// _ship.prop_forwardMax.
    /// </summary>
    public float _forwardSpeed = 0f;
    float _forwardSpeedSmoothRef = 0;
    public float _vehicleForwardSpeedSmooth = 15f;

    /// <summary>
    /// Boost level, smoothed toward the integer _controlMoveForsage. It adds _forsageSpeed ×
    /// prop_forsageMax to forward motion and drives engine effects, sound and camera shake.
    /// </summary>
    public float _forsageSpeed = 0f;
    float _forsageSpeedSmoothRef = 0;
    public float _vehicleForsageSpeedSmooth = 5;

    /// <summary>
    /// Sideways speed, smoothed toward _controlMoveRLStraif and multiplied by prop_rlStrailMax in
    /// Vehicle_Forces.
    /// </summary>
    public float _rlstraifSpeed = 0f;
    float _rlstraifSpeedSmoothRef = 0;
    public float _vehicleRLStraifSpeedSmooth = 20f;

    /// <summary>
    /// Pitch (x), yaw (y) and roll (z) in degrees. Vehicle_Forces writes them to localRotation
    /// every frame. Vehicle_Control keeps x within ±85, and landing, respawn and collisions
    /// overwrite the whole vector.
    /// </summary>
    [NonSerialized]
    public Vector3 _orient;
    Vector3 _orient_ref;
    /// <summary>
    /// Smoothed sum of the absolute stick inputs halved, so it lies between 0 and 1. It triggers
    /// the push point and raises engine volume. _orientAXInverse is the same sum keeping the signs.
    /// </summary>
    public float _orientAX = 0f;
    public float _orientAXInverse = 0f;
    float _orientAX_ref;
    float _orientAXInverse_ref;
    public float _vehicleOrientSpeedSmooth = 5f;

    //critical
    public bool _vehicleCriticalStatus = false;
    /// <summary>
    /// Health fraction below which Damage sets _vehicleCriticalStatus. OnRegen clears the flag only
    /// once health rises above it again.
    /// </summary>
    public float _vehicleCriticalStatCoef = 0.3f;

    //Target
    public bool _vehicleTargeting = false;
    public GameObject _vehicleTarget;
    public GameObject _vehicleTarget_last;
    public GameObject[] _vehicleTargetSec;
    /// <summary>
    /// Dot product between the nose direction and the direction to a target. A target counts as in
    /// the lock cone only above this value, which is a cone about 11 degrees off the nose.
    /// </summary>
    float _vehicleTargetArrayCone = 0.982f;
    /// <summary>
    /// Enables crash handling in OnTriggerEnter and the forward ray in Vehicle_SearchPath. Start
    /// turns it off for every ship that is not the global player.
    /// </summary>
    public bool _vehicleSearchCollider = false;

    public bool _AudioSoundEnable;
    //engine
    public AudioClip _EngineSound;
    AudioSource _engineSound;
    public AudioClip _ForsageSound;
    AudioSource _forsageSound;
    public AudioClip[] _OverPowerSound;
    public AudioClip _SwitchSound;
    public AudioClip _ContactSound;
    public AudioClip _lockSound;
    AudioSource _lockSource;
    //radio
    public AudioClip[] _radioSound;
    public float _radioSoundTime;

    //AERO WORK
    public bool _animationControl = false;
    public Transform _animationRoot;
    string[] _animationState;

    bool _aero_Roll = false;
    bool _aero_BackSide = false;

    //killcam
    public VehShip Killer;

    /// <summary>
    /// Control inputs written by input code or AI and read by Vehicle_Control and
    /// Vehicle_WeaponControl. _controlRollStates is 1 for a left roll, -1 for a right roll and 2
    /// for BackSide. _controlCameraView picks views 0 to 3. _controlConsumableUse is a 1-based
    /// slot, with 0 meaning none.
    /// </summary>
    public bool _controlFirePrimary;
    public bool _controlFireSecodary;
    public bool _controlAbilityUse;
    public bool _controlSpecialWeapon;
    public int _controlConsumableUse;

    public int _controlMoveForward;
    public int _controlMoveForsage;
    public int _controlMoveRLStraif;
    public int _controlRollStates;
    public float _controlOrientX;
    public float _controlOrientY;
    public int _controlCameraView;

    /// <summary>
    /// While set, Vehicle_Control flushes the inputs every frame and Vehicle_Control_Forsage
    /// ignores calls.
    /// </summary>
    bool control_chatBlock;

    /// <summary>
    /// Running totals held as obscured integers. Hashtable_AddValue adds to them and republishes
    /// them as player properties.
    /// </summary>
    ObscuredInt Frags;
    ObscuredInt Deaths;
    ObscuredInt Points;
    /// <summary>
    /// Kill money and frags waiting to be handed to BB_PlayerInfo. AddKill flushes them through
    /// SaveReward once FragIncrement reaches FragIncrementMax, and OnDestroy flushes any remainder.
    /// </summary>
    int MoneyIncrement;
    int FragIncrement;
    int FragIncrementMax = 3;
    float _deltaUpdate = 0;
    public Hashtable networkHash; //главный список значений с данными про игрока

    [HideInInspector]
    public bool CenterFlying = false;

    public string player_net_name;

    /// <summary>
    /// Previous low-altitude state, so UpdateAltitude acts only when the state changes.
    /// </summary>
    bool lastAltitudeStatus;

    //unstoppable forcing
    bool _vehicleDreif;

    /// <summary>
    /// Latch so the push point fires once per boost. It is re-armed only after _forsageSpeed drops
    /// below 0.1.
    /// </summary>
    bool usedPushpoit;
    /// <summary>
    /// True while the LaunchSpecialWeapon coroutine runs, so UpdateSpecialWeapon cannot start a
    /// second one.
    /// </summary>
    bool _specialWeaponLaunchRoutine;
    /// <summary>
    /// Charge meter from 0 to 1 for the automatic special-weapon launch. UpdateSpecialWeapon fills
    /// it, and Vehicle_Control zeroes it after the ship ability fires.
    /// </summary>
    float _specialWeaponReadyStatus;
    /// <summary>
    /// Shared scratch value for the nose-to-target dot product in both targeting loops.
    /// </summary>
    float offset;
    public PhotonPlayer _vehicleTargetNet;
    /// <summary>
    /// Counts down inside Vehicle_Control. Until it reaches zero, orientation, the push point,
    /// abilities and consumables are not processed, and the camera's sideways shift is not applied.
    /// </summary>
    public float _switchControlTimer = 1f;
    /// <summary>
    /// Angle to the target nearest the sight, refreshed by UpdateAutoTargeting. Vehicle_Control
    /// adds twice this value per second to pitch and yaw as an aim assist.
    /// </summary>
    Vector3 _aimingControlVector3 = Vector3.zero;

    /// <summary>
    /// PrimaryWeapons and SecondaryWeapons must be assigned here, because their lengths fix the
    /// weapon slot counts used everywhere later. The AI component is cached so IsAIPlayer works
    /// from the first frame.
    /// </summary>
    void Awake()
    {        
        _ai = GetComponent<AritifitialInteligence>();
        _sceneBehaviour = FindObjectOfType<SceneBehaviour>();
        _vehicleTargetSec = new GameObject[BB_MAXTARGETLIST];

        _primaryWeapons = new VehWeapon[PrimaryWeapons.Length];
        _secondaryWeapons = new VehWeapon[SecondaryWeapons.Length];

        _killLog = FindObjectOfType<KillLogUI>();

        if (_voiceComputer == null)
        {
            _voiceComputer = GetComponent<AircraftVoiceComputer>();
        }
        if (_alertDetector == null)
        {
            _alertDetector = GetComponent<AircraftAlertDetector>();
        }

        _animationState = new string[2];
        // Seeding _orient from the current rotation keeps the first Vehicle_Forces call from
        // snapping the ship to zero angles.
        _orient = transform.eulerAngles;

        // Мы в самом начале отключаем коллайдер на корабле, чтоб игрок не смог как либо задеть приборы управления или что тут еще есть
        gameObject.collider.enabled = false;
    }

    public VehShip()
    {

    }


    /// <summary>
    /// Called from Start after _currencyBehaviour has been found, because the rank calculation
    /// reads experience from it. For the global player it clears the local player's properties and
    /// publishes the initial scores, rank, ping, moderator and VIP flags and team. With no
    /// BB_PlayerInfo instance, the short-circuit makes the mod and vip entries true.
    /// </summary>
    void Hashtable_Init()
    {
        if (_isGlobalPlayer) // наш игрок, собственноручно заполняем нужные переменные
        {
            PhotonNetwork.player.customProperties.Clear();
            networkHash = new Hashtable();
            networkHash.Add(CustomProperties.POINTS_SCORE.ToString(), 0);
            networkHash.Add(CustomProperties.FRAG_SCORE.ToString(), 0);
            networkHash.Add(CustomProperties.DEATH_SCORE.ToString(), 0);
            int PlayerRank;
            if (BB_PlayerInfo.instance != null)
            {
                PlayerRank = BB_PlayerInfo.instance.RecalculateLevel( _currencyBehaviour.GetCurency(CurrencyType.EXPIRIENCE).Value);
            }
            else
            {
                PlayerRank = 0;
            }
            networkHash.Add(CustomProperties.PLAYER_RANK.ToString(), PlayerRank);
            networkHash.Add("png", PhotonNetwork.GetPing());            
            networkHash.Add("mod", BB_PlayerInfo.instance == null || BB_PlayerInfo.instance.GetModeratorStatus());
            networkHash.Add("vip", BB_PlayerInfo.instance == null || BB_PlayerInfo.instance.GetVIPStatus());

            networkHash.Add("team", GetComponent<Player>().TeamInitial());
            PhotonNetwork.player.SetCustomProperties(networkHash);
        }
        else
        {
            // A remote ship in team deathmatch takes its team from its owner's "team" property.
            // The cast expects that key to be present.
            if (GameMode.instance.GetCurrentMode() == (int)RoundType.BB_TEAMDEATHMATCH)
            {
                GetComponent<Player>().Plyer_SetTeam((int)photonView.owner.customProperties["team"]);
            }
        }

    }

    /// <summary>
    /// The RPC goes to all clients, this one included, so every copy updates its pilot and HUD
    /// marker. The owner's "team" property is then written so later targeting checks on any client
    /// see the new team.
    /// </summary>
    public void ChangeTeam(int newTeam)
    {
        //сменить панельку у корабля
        object[] args = { newTeam };
        gameObject.GetPhotonView().RPC("ChangeTeamMP", PhotonTargets.All, args, string.Empty);

        //cменить локально на машине
        Hashtable custom = photonView.owner.customProperties;
        if (custom.ContainsKey("team"))
        {
            custom["team"] = newTeam;
        }
        else
        {
            custom.Add("team", newTeam);
        }
        photonView.owner.SetCustomProperties(custom);
    }

    /// <summary>
    /// Each client compares the new team with its own global player's team. Allies get distance,
    /// dynamic display, an arrow, a green marker and the ally flag; others get a red marker.
    /// </summary>
    [RPC]
    void ChangeTeamMP(object[] args, string s, PhotonMessageInfo info)
    {
        int team = (int)args[0];
        Pilot.Plyer_SetTeam(team);

        Targetable t = GetComponent<Targetable>();
        if (t != null)
        {
            Player player = GameMode.instance.GlobalPlayer;

            int thisTeam = player._Team;

            t._hudInfo.ShowDistance = thisTeam == team;
            t._hudInfo.ShowDynamically = thisTeam == team;
            t._hudInfo.Arrow.ShowArrow = thisTeam == team;
            t._hudInfo.m_Color = thisTeam != team ? Color.red : new Color(0f, 255f, 0f);

            t._isAllyForLocalPlayer = thisTeam == team;

        }
        Debug.LogError("Team change: " + team);
    }

    public bool IsAIPlayer()
    {
        return _ai != null;
    }

    public string GetNameFromHashtable()
    {
        return player_net_name;
    }

    /// <summary>
    /// Эта функция главенствует в обновлении счета, добавлении убийства и смерти, взаимодействует непоссредственно с main массивом, передающим остальные счета всем остальным игрока матча.
    /// </summary>
    /// <param name="frags">Количество фрагов</param>
    /// <param name="deaths">Количество смертей</param>
    /// <param name="points">Количество очков</param>
    void Hashtable_AddValue(int frags, int deaths, int points = 0)
    {
        // LOCAL USER
        // Выполняем только если роль на этом компьютере emitter
        // Обновляем массив данных про игрока
        // Передаем все данные на сервер, для этого вызывается функция SetCustomProperties
        if (PhotonNetwork.player.isLocal)
        {
            Hashtable custom = new Hashtable();
            Frags += frags;
            Deaths += deaths;
            Points += points;
            custom.Add(CustomProperties.FRAG_SCORE.ToString(), (int)Frags);
            custom.Add(CustomProperties.DEATH_SCORE.ToString(), (int)Deaths);
            custom.Add(CustomProperties.POINTS_SCORE.ToString(), (int)Points);
            networkHash = custom;
            PhotonNetwork.player.SetCustomProperties(networkHash);
        }
    }

    // Use this for initialization
    void Start()
    {
        _fireable = GetComponent<FireableObjects>();

        GetComponent<Player>().Vehicle = this;
        _isGlobalPlayer = GetComponent<Player>().IsGlobalPlayer;
        _isNetPlayer = GetComponent<Player>().IsNetPlayer;
        _Optimize = _isGlobalPlayer ? false : true;

        if (_isGlobalPlayer)
        {
            _gameModeBase = FindObjectOfType<GameModeBase>();
            
            _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();

            if (_statTracker == null) _statTracker = FindObjectOfType<StatisticTracker>();
            if (_rewardTracker == null) _rewardTracker = FindObjectOfType<RewardTracker>();

            if (_lockSound != null)
            {
                // Starts a looping lock sound that follows the main camera. Vehicle_TargetControl
                // later sets its volume to 0.07 while any target is locked and to 0 otherwise.
                _lockSource = BB_AudioSys.instance.Play(_lockSound, Camera.main.transform, 0f, 1f, true, true);
            }
            if (_radarSystem == null)
            {
                _radarSystem = FindObjectOfType<RadarSystem>();
            }
        }

        Hashtable_Init();
        InitialtemsMpSendEvent();

        if (_isGlobalPlayer)
        {
            if (_AudioSoundEnable)
            {
                if (_EngineSound != null)
                {
                    _engineSound = BB_AudioSys.instance.Play(_EngineSound, transform, 0f, 1f, true, true);
                }

                if (_ForsageSound != null)
                {
                    _forsageSound = BB_AudioSys.instance.Play(_ForsageSound, transform, 0f, 1f, true, true);
                }
            }

            if (cameraControl != null)
            {
                if (Hud.instance != null)
                {
                    Hud.instance.Vehicle = gameObject.GetComponent<VehShip>();
                }
                if (_cameraAnimationControl == null)
                {
                    _cameraAnimationControl = cameraControl.GetComponent<CameraAnimationControl>();
                }
                _cameraAnimationControl.Initialization(cameraControl, this, CameraAnimarionRoot);
            }

            // Помещаем самолет в скаей
            if (!isHangar)
            {
                // Respawn also re-enables the collider that Awake turned off, restores health and
                // ammo, and moves the ship to a spawn point.
                Respawn();
            }

            if (_voiceComputer != null)
            {
                _voiceComputer.StartVoiceComputer(this);
            }

            // Besides refilling ammo, this copies the ship's ability use count, so _ship must
            // already be set at this point.
            Vehicle_ReloadAllAmmo();
        }
        else
        {
            _vehicleSearchCollider = false;

            if (Navigator != null)
            {
                Navigator.DeleteSelf();
            }
        }       
        if (!_enableControl) {
            RenderStatus(false); 
        }
        CameraInitial();

        // Every ship gathers the Mothership components on objects tagged "Mothership". Only the
        // global player's LateUpdate uses them, in CheckMotherships.
        List<Mothership> theMothership = GameObject.FindGameObjectsWithTag("Mothership").Select(c => c.GetComponent<Mothership>()).Where(c => c != null).ToList();
        foreach (Mothership mo in theMothership)
        {
            this.theMothership.Add(mo);
        }

    }

	//Camera Initialization
	void CameraInitial()
	{
		// Следим за углами, чтоб камера плавно вошла
		Vector3 angles = Camera.main.transform.eulerAngles;
		camOrbit_x = angles.y;
		camOrbit_y = angles.x;

		// Move the camera so it can have regular controll of position
		if (Camera.main.rigidbody)
		{
            Camera.main.rigidbody.freezeRotation = true;
		}
	}


	//Height sound
    void UpdateAltitude()
    {
        if (GetLanding())
        {
            return;
        }
        bool isOn = GetVehcileHeight() <= 60f;
        if (isOn != lastAltitudeStatus)
        {
            lastAltitudeStatus = isOn;
            if (isOn)
            {
                if (_voiceComputer == null)
                {
                    return;
                }

                // The same voice is queued twice on each downward crossing.
                for (int i = 0; i < 2; i++)
                {
                    _voiceComputer.AddVoice(_voiceComputer.GetVoice(AircraftVoiceType.LOW_ALTITUDE));
                }
            }

            if (AircraftHud != null)
            {
                AircraftHud.AltitudeWarning = isOn;
            }
        }
    }

    // Главный метод обновления. В функции идет контроль орудий и управление
    void Update()
    {
        if (IsObserver)
        {
            // An observer's renderers and colliders are hidden again every frame while the
            // IsObserver getter reports true.
            RenderStatus(false);
        }
        if (isHangar)
        {
            return;
        }

        Vehicle_WeaponControl();        

        if (Vehicle_GetDeathStatus() == false && !_isNetPlayer)
        {
            if (!_enableControl)
            {
                return;
            }

            Vehicle_Control();
            Vehicle_Forces();

            if (_isGlobalPlayer)
            {
                Vehicle_TargetControl();
                UpdateSpecialWeapon();
                UpdateAltitude();
                UpdateAutoTargeting();
            }
        }
    }

    /// <summary>
    /// With no target near the sight the aim vector is zeroed, so the aim assist in Vehicle_Control
    /// stops nudging at once.
    /// </summary>
    private void UpdateAutoTargeting()
    {                       
        VehicelTargetibles target = GetProximalToSightTarget();
        if (target != null)
        {
            _aimingControlVector3 = Utilities.GetAngleToTarget(transform, target.Target.transform.position);
        }
        else
        {
            _aimingControlVector3 = Vector3.zero;
        }
    }

    /// <summary>
    /// Camera work runs here, after Update has moved the ship. Once the global player is dead, the
    /// camera follows Killer until respawn clears it.
    /// </summary>
    void LateUpdate()
    {
        if (isHangar)
        {
            return;
        }
        if (!Vehicle_GetDeathStatus())
        {
            if (_isGlobalPlayer)
            {
                Vehicle_CameraUpdate();
                CheckMotherships();
            }
        }
        else
        {
            if (_isGlobalPlayer)
            {
                if (Killer != null)
                {
                    SetCameraToKiller();
                }
            }
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so the leave timer and
    /// death timer advance in fixed steps. Vehicle_AeroUpdate runs for every ship, remote ones
    /// included, so their roll flags clear when the animations end.
    /// </summary>
    void FixedUpdate()
    {
        if (!_isNetPlayer)
        {
            if (!_enableControl)
            {
                return;
            }
            _deltaUpdate += Time.deltaTime;
            if (Vehicle_GetDeathStatus() == false)
            {
                if (_isGlobalPlayer)
                {
                    Vehicle_FX_Update();
                    Vehicle_Sound_Control();
                    Vehicle_UpdateFireable();
                    Vehicle_UpdateLeaveProcess();
                }
            }
            else
            {
                Vehicle_UpdateDeath();
            }
        }

        Vehicle_AeroUpdate();
    }

    private void Vehicle_UpdateFireable()
    {
        _fireable.Regeneration();
    }

    public void SetStunStatus(bool status)
    {
        _vehicleDreif = status;
    }

    #region Core

    /// <summary>
    /// Turns the raw control fields into smoothed speeds and angles, then handles the push point,
    /// ability, ship ability and consumables, and finally roll requests. Vehicle_Forces applies the
    /// results in the same Update.
    /// </summary>
    void Vehicle_Control()
    {
        if (_ship == null)
        {
            return;
        }

        if (!_isNetPlayer)
        {
            // Flushing while chat is open keeps held keys from steering or firing as the player
            // types.
            if (control_chatBlock)
            {
                Vehicle_FlushInput();
            }
            float generateNewfOrthroSpeed = 0;
            // The target throttle is the boost input clamped up to a floor. When forward is held
            // the floor is prop_forwardMin, otherwise prop_forwardMed. For example, with boost 0
            // and prop_forwardMin 0.4 the target is 0.4, and with boost 1 it is 1.
            float speedDPSPeed = Mathf.Clamp(_controlMoveForsage, _ship.prop_forwardMin, 1f);
            if (_controlMoveForward == 1)
            {
                // The smooth time here is _vehicleForwardSpeedSmooth × 2 × deltaTime. With 15 and
                // a 0.02 frame that is 0.6 seconds, against 0.3 seconds in the other branch.
                generateNewfOrthroSpeed = Mathf.SmoothDamp(_forwardSpeed, speedDPSPeed, ref _forwardSpeedSmoothRef, (_vehicleForwardSpeedSmooth * 2) * Time.deltaTime);
            }
            else
            {
                generateNewfOrthroSpeed = Mathf.SmoothDamp(_forwardSpeed, Mathf.Clamp(_controlMoveForsage, _ship.prop_forwardMed, 1f), ref _forwardSpeedSmoothRef, _vehicleForwardSpeedSmooth * Time.deltaTime);
            }
            _forwardSpeed = generateNewfOrthroSpeed;
            // The smooth time is _vehicleForsageSpeedSmooth × 0.01, so the default 5 gives 0.05
            // seconds, with a speed cap of 999.
            _forsageSpeed = Mathf.SmoothDamp(_forsageSpeed, _controlMoveForsage, ref _forsageSpeedSmoothRef, (_vehicleForsageSpeedSmooth * 0.01f), 999f, Time.deltaTime);

            _rlstraifSpeed = Mathf.SmoothDamp(_rlstraifSpeed, _controlMoveRLStraif, ref _rlstraifSpeedSmoothRef, (_ship.prop_rlStrailSmooth * 0.01f), 999f, Time.deltaTime);

            // During a landing the speeds are still smoothed, but the method returns before
            // steering, abilities and the roll section.
            if (this.landingProcess)
            {
                return;
            }
            if (_switchControlTimer <= 0f && !_aero_BackSide)
            {
                // Average of throttle and boost, between 0 and 1. It scales how far the ship leans
                // into a turn and how strong the wobble is.
                float droneTranslate = _forwardSpeed / 2 + _forsageSpeed / 2;
                if (!GetCameraOrientationMode())
                {
                    // SmoothDamp from 0 toward the input target produces this frame's pitch
                    // increment. The target grows by half again at low throttle. For example,
                    // input 1, prop_orientSMax 2 and throttle 0.4 give 2 + 1 × 0.6 = 2.6.
                    _orient.x = _orient.x + Mathf.SmoothDamp(0f, _controlOrientY * _ship.prop_orientSMax + (_controlOrientY * _ship.prop_orientSMax / 2) * (1 - _forwardSpeed), ref _orient_ref.y, _vehicleOrientSpeedSmooth * 0.018f, 999f, Time.deltaTime);
                    // Keeping pitch within ±85 degrees stops the Euler-to-quaternion conversion in
                    // Vehicle_Forces from flipping the ship over the vertical.
                    _orient.x = Mathf.Clamp(_orient.x, -85f, 85f);
                    _orient.y = _orient.y + Mathf.SmoothDamp(0f, _controlOrientX * _ship.prop_orientSMax + (_controlOrientX * _ship.prop_orientSMax / 2) * (1 - _forwardSpeed), ref _orient_ref.x, _vehicleOrientSpeedSmooth * 0.018f, 999f, Time.deltaTime);
                    // A time-based wobble of at most about 17 degrees, scaled by droneTranslate. A
                    // stunned ship gets 50 times the amount.
                    float unstoppableForce =
                                (-Mathf.Sin(Time.time * 2f) * 10 -
                                Mathf.Cos((Time.time) * 1) * 7);
                    if (_vehicleDreif)
                    {
                        unstoppableForce *= 50f;
                    }
                    // Roll leans against the yaw input. With prop_angleZMax 30, full right input
                    // and droneTranslate 1, the target is -30 degrees plus the wobble.
                    _orient.z = Mathf.SmoothDamp(_orient.z, (-(_ship.prop_angleZMax * _controlOrientX) * droneTranslate) + (unstoppableForce * droneTranslate), ref _orient_ref.z, _ship.prop_angleZSmooth * 0.01f, 999f, Time.deltaTime);

                    _orient.x += _aimingControlVector3.x * 2 * Time.deltaTime;
                    _orient.y += _aimingControlVector3.y * 2 * Time.deltaTime;
                }
                else
                {
                    // In orbit-camera mode steering is ignored, and the roll decays by 10 percent
                    // each frame.
                    _orient.z = _orient.z * 0.9f;
                }
                _orientAX = Mathf.SmoothDamp(_orientAX, Mathf.Abs(_controlOrientY / 2) + Mathf.Abs(_controlOrientX / 2), ref _orientAX_ref, 0.05f, 999f, Time.deltaTime);
                _orientAXInverse = Mathf.SmoothDamp(_orientAXInverse, _controlOrientY / 2 + _controlOrientX / 2, ref _orientAXInverse_ref, 0.05f, 999f, Time.deltaTime);

                //Проверка быстрого переключения вверх низ
                if (_orientAX > 0.6f && _forsageSpeed > 0.5f && !usedPushpoit)
                {
                    _ship.UsePushPoint();
                    if (StreakCmp != null)
                    {
                        StreakCmp.UseOverheavy();
                    }
                    _controlRollStates = _controlOrientX > 0f ? -1 : 1;
                    usedPushpoit = true;
                }
                else
                {
                    if (_forsageSpeed < 0.1f)
                    {
                        usedPushpoit = false;
                    }
                }

                //buffer ability control
                if (_theAbilityDelay >= _theAbilityDelayMax)
                {
                    if (_controlAbilityUse)
                    {
                        if (_theAbility != null)
                        {
                            if (_abilityUseCnt > 0)
                            {
                                Vehicle_UseAbility();
                                _abilityUseCnt--;

                                _controlAbilityUse = false;
                            }
                        }
                    }
                }
                else
                {
                    _theAbilityDelay += Time.deltaTime;
                    _theAbilityDelayProcent = (1f / _theAbilityDelayMax) * _theAbilityDelay;
                }

                //buffer shipability control
                if (_shipAbilityDelay >= _ship._shipAbilityDelayMax)
                {
                    //special weapon cannot be used by aim alone
                    if (_controlSpecialWeapon && _controlFireSecodary)
                    {
                        if (_ship.GetShipAbility() != null)
                        {
                            if (_shipAbilityUseCnt > 0)
                            {
                                if (!_shipAbilityUsed)
                                {
                                    Vehicle_UseShipAbility();
                                    _shipAbilityUseCnt--;

                                    _ship._shipAbilityDelayClose = 1f;
                                    _shipAbilityUsed = true;
                                    _specialWeaponReadyStatus = 0f;
                                }
                            }
                        }
                    }
                }
                else
                {
                    _shipAbilityDelay += Time.deltaTime;
                    _shipAbilityDelayProcent = (1f / _ship._shipAbilityDelayMax) * _shipAbilityDelay;
                }

                // When the one-second close timer passes zero, special mode is switched off on all
                // clients through Vehicle_ToogleSpecial_MP.
                if (_ship._shipAbilityDelayClose > 0f)
                {
                    _ship._shipAbilityDelayClose -= Time.deltaTime;
                    if (_ship._shipAbilityDelayClose <= 0f)
                    {
                        Vehicle_ToogleSpecial_MP(false);
                    }
                }

                // _controlConsumableUse is 1-based, so slot 1 checks inventory index 0 and prefab
                // 0. The item is spent only after the player's count and the prefab's pre-use
                // check both pass.
                if (_theConsumablesDelay >= _theConsumablesDelayMax)
                {
                    if (_controlConsumableUse > 0)
                    {
                        if (BB_PlayerInfo.instance != null)
                        {
                            if (BB_PlayerInfo.instance.CanUseConsumables(_controlConsumableUse - 1))
                            {
                                if (BB_LodoutData.instance.Consumables[_controlConsumableUse - 1].GetComponent<BB_Consumable_Base>().ConsumablePreUseCheck(gameObject.GetComponent<VehShip>()))
                                {
                                    Vehicle_UseConsumable(_controlConsumableUse);
                                    //minus item
                                    BB_PlayerInfo.instance.SpendConsumables(_controlConsumableUse - 1, 1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    _theConsumablesDelay += Time.deltaTime;
                    _theConsumablesDelayProcent = (1f / _theConsumablesDelayMax) * _theConsumablesDelay;
                }
            }
            else
            {
                _switchControlTimer -= Time.deltaTime;
            }
        }

        #region Акробатический элемент
        // The roll section is skipped in orbit-camera mode and within two seconds of the last
        // roll. It is also skipped in camera view 3 or while special mode is on. The early returns
        // leave _controlRollStates set, so a blocked request fires once the block ends.
        if (Aero != null)
        {
            if (!GetCameraOrientationMode())
            {
                if (Time.time - lastAeroRoll < 2f)
                {
                    return;
                }

                if (_controlRollStates != 0)
                {
                    if (_controlCameraView != 3 && !GetSpecialStatus())
                    {
                        switch (_controlRollStates)
                        {
                            // BackSide (state 2) needs the ship to report GetFastback; otherwise
                            // the request is held back.
                            case 2:
                                {
                                    if (!_ship.GetFastback())
                                    {
                                        return;
                                    }
                                    break;
                                }
                        }
                        Vehicle_AeroRoll(_controlRollStates);

                        if (ClearInput)
                        {
                            _controlRollStates = 0;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Clears buttons, movement and requests, but leaves _controlOrientX and _controlOrientY as
    /// they are.
    /// </summary>
    void Vehicle_FlushInput()
    {
        _controlFirePrimary = false;
        _controlFireSecodary = false;
        _controlAbilityUse = false;
        _controlSpecialWeapon = false;

        _controlMoveRLStraif = 0;
        _controlConsumableUse = 0;
        _controlMoveForward = 0;
        _controlMoveForsage = 0;
        _controlCameraView = 0;
        _controlRollStates = 0;
    }

    /// <summary>
    /// Получить состояние перезарядки ability
    /// </summary>
    /// <returns></returns>
    public float GetShipAbilityReloadProcent()
    {
        return _shipAbilityDelayProcent;
    }

    /// <summary>
    /// Every condition must hold for the automatic special-weapon charge to rise. These are: a ship
    /// ability with uses left, special mode off, a target near the sight, a full ability reload,
    /// that target within primary weapon range, and firing not blocked by the room.
    /// </summary>
    bool CanChargeSpecialAbility()
    {
        //special weapon charging
        if (_ship.GetShipAbility() == null)
        {
            return false;
        }
        if (_shipAbilityUseCnt <= 0)
        {
            return false;
        }
        if (GetSpecialStatus())
        {
            return false;
        }
        if (GetProximalToSightTarget() == null)
        {
            return false;
        }
        if (GetShipAbilityReloadProcent() < 1)
        {
            return false;
        }
        if (!InFireRange())
        {
            return false;
        }
        if (IsBlockedFire())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The meter rises by one per second while CanChargeSpecialAbility holds and falls at the same
    /// rate otherwise, within 0 to 1. For example, holding for 0.5 seconds and then losing the
    /// target for 0.2 leaves 0.3. About one second of holding starts the launch.
    /// </summary>
    private void UpdateSpecialWeapon()
    {
        if (CanChargeSpecialAbility())
        {
            _specialWeaponReadyStatus += Time.deltaTime;
        }
        else
        {
            _specialWeaponReadyStatus -= Time.deltaTime;
        }
        _specialWeaponReadyStatus = Mathf.Clamp(_specialWeaponReadyStatus, 0, 1f);

        if (_specialWeaponReadyStatus >= 1 && !_specialWeaponLaunchRoutine)
        {
            StartCoroutine(LaunchSpecialWeapon());
        }
    }

    /// <summary>
    /// Switches special mode on, waits 0.6 seconds, then sets secondary fire. Vehicle_Control sees
    /// special mode and secondary fire together and uses the ship ability, which zeroes the meter.
    /// </summary>
    IEnumerator LaunchSpecialWeapon()
    {
        _specialWeaponLaunchRoutine = true;

        if (!Vehicle_GetDeathStatus() && !GetSpecialStatus())
        {
            Vehicle_ToogleSpecial_MP(true);
        }

        yield return new WaitForSeconds(0.6f);

        OnPlayerMissileFire();
        _controlFireSecodary = true;

        _specialWeaponLaunchRoutine = false;
    }

    /// <summary>
    /// Only the global player reports missile launches to the game mode and the "LaunchedMissiles"
    /// statistic.
    /// </summary>
    void OnPlayerMissileFire()
    {
        if (!_isGlobalPlayer)
        {
            return;
        }

        if (_gameModeBase != null)
        {
            _gameModeBase.OnPlayerLaunchMissile();
        }

        if (_statTracker != null)
            _statTracker.AddStatisticValue("LaunchedMissiles", 1);
    }

    void OnPlayerDestoyTarget()
    {
        if (!_isGlobalPlayer)
        {
            return;
        }

        if (_gameModeBase != null)
        {
            _gameModeBase.OnPlayerDestroyTarget();
        }
    }

    public float GetSpecialWeaponReadyProcent()
    {
        return _specialWeaponReadyStatus;
    }

    //AbilityReload
    void Vehicle_ReloadAbility()
    {
        _theAbilityDelay = _theAbilityDelayMax;
        _theAbilityDelayProcent = 1f;
    }

    //ShipAbilityReload
    void Vehicle_ReloadShipAbility()
    {
        _shipAbilityDelayProcent = 1f;

        if (_ship != null)
        {
            _shipAbilityDelay = _ship._shipAbilityDelayMax;
        }
    }

    //ConsumableReload
    void Vehicle_ReloadConsumable()
    {
        _theConsumablesDelay = _theConsumablesDelayMax;
        _theConsumablesDelayProcent = 1f;
    }

    //Forsage
    public void Vehicle_Control_Forsage(int state)
    {
        if (control_chatBlock)
        {
            return;
        }
        if (state != _controlMoveForsage)
        {
            Vehicle_Sound_OverPower(state);
        }
        _controlMoveForsage = state;
    }

    //SpecialWeapon
    [RPC]
    public void Vehicle_ToogleSpecial(object[] args, string s, PhotonMessageInfo info)
    {
        _shipAbilityUsed = false;
        if (_ship != null)
        {
            bool status = Convert.ToBoolean(args[0]);
            if (status != _controlSpecialWeapon)
            {

                _controlSpecialWeapon = status;
                _ship.ActivateSpecialWeapon(_controlSpecialWeapon);

                if (_isGlobalPlayer)
                {
                    if (Hud.instance != null)
                    {
                        Hud.instance.EnableSpecCrosshair(_controlSpecialWeapon);
                    }
                    if (AircraftHud != null)
                    {
                        AircraftHud.EnableSpecCrosshair(_controlSpecialWeapon);
                    }
                    if (_controlSpecialWeapon)
                    {
                        if (_ship._SpecSwitchSound[0] != null)
                        {
                            BB_AudioSys.instance.Play(_ship._SpecSwitchSound[0], Camera.main.transform, 0.8f, 1f, true, false);
                        }
                    }
                    else
                    {
                        if (_ship._SpecSwitchSound[1] != null)
                        {
                            BB_AudioSys.instance.Play(_ship._SpecSwitchSound[1], Camera.main.transform, 0.8f, 1f, true, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The RPC is sent only when the ship has an ability, so ships without one never enter special
    /// mode. _ship must be set.
    /// </summary>
    public void Vehicle_ToogleSpecial_MP(bool status)
    {
        if (_ship.GetShipAbility() != null)
        {
            object[] args = { status };
            if (photonView != null)
            {
                photonView.RPC("Vehicle_ToogleSpecial", PhotonTargets.All, args, string.Empty);
            }
        }
    }

    public bool GetSpecialStatus()
    {
        return _controlSpecialWeapon;
    }

    //Функция распределения.
    void Vehicle_WeaponControl()
    {
        // если этот компьютер не является emitter, то отключить управления оружием
        if ((GetLandingComplete() || GetLandingProcess()) || _isObserver || Vehicle_GetDeathStatus() || IsBlockedFire())
        {
            _controlFirePrimary = false;
            _controlFireSecodary = false;
        }

        if (_primaryWeapons.Length > 0)
        {
            foreach (VehWeapon element in _primaryWeapons)
            {
                if (element != null)
                {
                    element.Weapon_Fire(_controlFirePrimary, GetProximalToSightTarget(), _overridePrimaryWeaponFirePosition);
                }
            }
        }

        //only
        if (!_controlSpecialWeapon)
        {
            if (_secondaryWeapons.Length > 0)
            {
                foreach (VehWeapon element in _secondaryWeapons)
                {
                    if (element != null)
                    {
                        //controlresctriction
                        if (_isGlobalPlayer || element.TargetibleMode == VehWeapon.TargetibleModeType.SIMPLE)
                        {
                            element.Weapon_Fire(_controlFireSecodary, VehicleTargets, null);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One extra pass with both fire flags cleared, so every weapon gets a release before death or
    /// observer mode.
    /// </summary>
    void Vehicle_FlushWeapons()
    {
        _controlFirePrimary = false;
        _controlFireSecodary = false;

        Vehicle_WeaponControl();
    }

    /// <summary>
    /// Moves the ship along its nose by throttle and boost and sideways by strafe, then applies
    /// _orient. For example, prop_forwardMax 50 at 0.6 and prop_forsageMax 80 at 0.5 give 30 + 40 =
    /// 70 units per second. During a landing UpdateLanding takes over.
    /// </summary>
    void Vehicle_Forces()
    {
        if (IsObserver)
        {
            return;
        }

        if (!_isNetPlayer)
        {
            if (_ship != null)
            {
                if (!GetLandingProcess())
                {
                    // A ship without a camera controller, such as an AI ship, has its roll forced
                    // to zero here.
                    if (cameraControl == null)
                    {
                        _orient.z = 0f;
                    }

                    transform.position += transform.forward * ((_ship.prop_forwardMax * _forwardSpeed) + (_forsageSpeed * _ship.prop_forsageMax)) * Time.deltaTime;
                    transform.position += transform.right * (_rlstraifSpeed * _ship.prop_rlStrailMax * Time.deltaTime);

                    transform.localRotation = Quaternion.Euler(_orient.x, _orient.y, _orient.z);
                }
                else
                {
                    UpdateLanding();
                }
            }
        }
    }

    /// <summary>
    /// Для облегчения нагрузки на F. mesh colider empty object!
    /// </summary>
    public void Vehicle_SearchPath()
    {
        if (_vehicleSearchCollider)
        {
            Ray ray = new Ray(transform.position, transform.forward);
            RaycastHit hit = new RaycastHit();

            float way = ((_forwardSpeed * _ship.prop_forwardMax) + (_forsageSpeed * _ship.prop_forsageMax)) / 10;

            if (Physics.Raycast(ray, out hit, Mathf.Clamp(way, 1f, way)))
            {
                if (!hit.collider.isTrigger)
                {
                    GameObject HitCollider = hit.collider.gameObject;

                    if (HitCollider != null)
                    {
                        ShipCollide(hit);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Crash damage is half of max health times the average of throttle and boost. With 1000 max
    /// health, throttle 0.6 and boost 0.4 that is 250. This ship sends the damage to itself, so
    /// DamageMe logs it as a self-kill.
    /// </summary>
    void ShipCollide(RaycastHit hit)
    {
        _orient.x = Quaternion.FromToRotation(Vector3.up, hit.normal).x - 90;
        _orient.y = Quaternion.FromToRotation(Vector3.up, hit.normal).y;
        _orient.z = Quaternion.FromToRotation(Vector3.up, hit.normal).z;

        NetworkDamageHim(gameObject, _fireable.GetHealthMax() * ((_forwardSpeed / 2) + (_forsageSpeed / 2)) / 2, "KAMIKADZE STRIKE");

        if (EffectImpact != null)
        {
            GameObject coll = Instantiate(EffectImpact, transform.position, transform.rotation) as GameObject;
            coll.transform.parent = gameObject.transform;
        }
    }

    public void Vehicle_SetCantHit(bool isTrue = true)
    {
        if (_fireable != null)
        {
            _fireable.SetCantHit(isTrue);
        }
    }

    /// <summary>
    /// While the Aero animation plays, the local camera shakes and nothing else happens. When it
    /// stops, roll immunity is lifted. After BackSide, the global player's yaw turns 180 degrees
    /// and pitch is negated so that control continues in the new direction.
    /// </summary>
    void Vehicle_AeroUpdate()
    {
        if (!Aero)
        {
            return;
        }
        if (Aero.animation.isPlaying)
        {
            if (_isGlobalPlayer)
            {
                CameraControl.instance.Shake(10f, 0f);
            }
            return;
        }
        else
        {
            if (_aero_Roll)
            {
                _fireable.SetCantHit(false);
                _aero_Roll = false;
            }

            if (_aero_BackSide)
            {
                if (_isGlobalPlayer)
                {
                    _orient.y = _orient.y + 180f;
                    _orient.x = -_orient.x;
                    CameraControl.instance.ChangeBackToFrontal(10f);
                }
                _aero_BackSide = false;
            }
        }
    }

    //FX
    void Vehicle_FX_Update()
    {
        if (StreakCmp != null)
        {
            StreakCmp._force = _forwardSpeed + (1f * _forsageSpeed);
            StreakCmp.ChangeStage(_controlMoveForsage);
            StreakCmp.SetEngineRoll(_controlOrientY * 10f * _forsageSpeed, -_controlOrientX * 10f * _forsageSpeed);

            StreakCmp.SetForces(_forsageSpeed);
        }
    }

    void Vehicle_StreakFxEnable(bool state)
    {
        if (StreakCmp != null)
        {
            StreakCmp.SetSereakActive(state);
        }
    }

    public void Vehicle_UseStreakStage()
    {
        if (StreakCmp != null)
        {
            StreakCmp.ChangeStage(1, false);
        }
    }

    //Targeting Cycle
    void Vehicle_TargetControl()
    {
        Vehicle_TargetibleControl();

        if (!_vehicleTargeting && !_isGlobalPlayer)
        {
            return;
        }

        Vehicle_TargetControl_DeleteTargets();

        int iter = 0;

        List<Targetable> targets = GameMode.instance.Targets;
        foreach (Targetable t in targets)
        {
            if (t.gameObject != gameObject)
            {
                VehShip sp = t.gameObject.GetComponent<VehShip>();
                if (sp != null)
                {
                    if (sp.Vehicle_GetDeathStatus())
                    {
                        continue;
                    }
                }
                Vector3 dist = (t.transform.position - transform.position).normalized;
                offset = Vector3.Dot(transform.forward, dist);

                // A same-team target inside the narrow cone is skipped entirely, including the
                // secondary list. Team is checked from the owner's "team" property, or from the
                // pilots' teams when there is no view or owner.
                if (offset > _vehicleTargetArrayCone)
                {
                    bool localNetError = false;

                    PhotonView view = t.gameObject.GetPhotonView();
                    if (view != null)
                    {
                        PhotonPlayer targetPlayer = PhotonPlayer.Find(t.gameObject.GetPhotonView().ownerId);
                        if (targetPlayer != null)
                        {
                            if (targetPlayer.customProperties.ContainsKey("team") && (int)targetPlayer.customProperties["team"] == Pilot.Plyer_GetTeam())
                            {
                                continue;
                            }
                        }
                        else
                        {
                            localNetError = true;
                        }
                    }
                    else
                    {
                        localNetError = true;
                    }

                    if (localNetError)
                    {
                        //local error for aim locking
                        if (sp != null)
                        {
                            if (Pilot.Plyer_GetTeam() == sp.Pilot.Plyer_GetTeam())
                            {
                                continue;
                            }
                        }
                    }

                    _vehicleTarget = t.gameObject;
                    PhotonView pov = _vehicleTarget.GetPhotonView();
                    if (pov != null) _vehicleTargetNet = PhotonPlayer.Find(pov.ownerId);
                }
                // The secondary list takes any live target within a dot of 0.8, about 37 degrees,
                // up to BB_MAXTARGETLIST. Team is not checked here.
                if (offset > 0.800f && iter < BB_MAXTARGETLIST)
                {
                    _vehicleTargetSec[iter] = t.gameObject;
                    iter += 1;
                }
            }
        }

        Vehicle_TargetControl_RevertTarget();        

        if (_lockSource != null)
        {
            _lockSource.volume = !AnyTargetLocked() ? 0f : 0.07f;
        }
    }

    /// <summary>
    /// The contact sound plays only when a new non-null target is picked. _vehicleTarget_last keeps
    /// the old target while nothing is selected, so losing and regaining the same target stays
    /// silent.
    /// </summary>
    private void Vehicle_TargetControl_RevertTarget()
    {
        if (_vehicleTarget_last != _vehicleTarget)
        {
            if (_vehicleTarget != null)
            {
                _vehicleTarget_last = _vehicleTarget;
                if (_ContactSound != null)
                {
                    BB_AudioSys.instance.Play(_ContactSound, Camera.main.transform, 0.4f, 1f, true, false);
                }
            }
        }
    }

    void Vehicle_TargetControl_DeleteTargets()
    {
        for (int i = 0; i < BB_MAXTARGETLIST; i++)
        {
            _vehicleTargetSec[i] = null;
        }
        _vehicleTarget = null;
        _vehicleTargetNet = null;
    }

    /// <summary>
    /// Besides clearing its own targets, this scans every WeapBullet in the scene and clears
    /// Targetibles on those whose target compares equal to this ship's gameObject. Death, observer
    /// mode and Free call it.
    /// </summary>
    void Vehicle_TargetControl_DeleteMeFromTargets()
    {
        Vehicle_TargetControl_DeleteTargets();
        WeapBullet[] finder = FindObjectsOfType(typeof(WeapBullet)) as WeapBullet[];
        foreach (WeapBullet b in finder)
        {
            if (b.Targetibles != null)
            {
                if (b.Targetibles.Target == gameObject)
                {
                    b.Targetibles = null;
                }
            }
        }
    }

    /// <summary>
    /// VEHICLES TARGET SYSTEM
    /// </summary>
    #region VehicleTargets

    private void Vehicle_TargetibleControl()
    {
        if (!_vehicleTargeting && !_isGlobalPlayer)
        {
            return;
        }
        if (GameMode.instance == null)
        {
            Debug.LogError("Gamemode is null");
            return;
        }

        // Drops entries whose lock object or target has been destroyed before the loop compares
        // against them.
        VehicleTargets = VehicleTargets.Where(item => item != null && item.Target != null).ToList();

        List<Targetable> targets = GameMode.instance.Targets;
        foreach (Targetable t in targets)
        {

            if (t == null)
            {
                continue;
            }

            if (t._targetibleType != TargetibleType.ENEMY)
            {
                continue;
            }

            if (t._isAllyForLocalPlayer)
            {
                continue;
            }

            if (t.gameObject != gameObject)
            {
                VehShip sp = t.gameObject.GetComponent<VehShip>();
                if (sp != null)
                {
                    if (sp.Vehicle_GetDeathStatus() || !sp._enableControl || sp.IsObserver)
                    {
                        foreach (VehicelTargetibles target in VehicleTargets)
                        {
                            if (t != target.Target)
                            {
                                continue;
                            }
                            // Removing inside a foreach is followed at once by break, so the
                            // enumerator is never advanced after the change.
                            VehicleTargets.Remove(target);
                            break;
                        }
                        continue;
                    }
                }

                Vector3 dist = (t.transform.position - transform.position).normalized;
                offset = Vector3.Dot(transform.forward, dist);

                if (offset > _vehicleTargetArrayCone)
                {
                    //FriendorFoe game mode check
                    if (sp != null)
                    {
                        bool localNetError = false;

                        PhotonView view = t.gameObject.GetPhotonView();
                        if (view != null)
                        {
                            PhotonPlayer targetPlayer = PhotonPlayer.Find(view.ownerId);

                            if (targetPlayer != null && targetPlayer.customProperties != null && Pilot != null && targetPlayer.customProperties.ContainsKey("team"))
                            {
                                if ((int)targetPlayer.customProperties["team"] == Pilot.Plyer_GetTeam())
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                localNetError = true;
                            }
                        }
                        else
                        {
                            localNetError = true;
                        }

                        if (localNetError)
                        {
                            //local error for aim locking
                            if (Pilot != null)
                            {
                                if (Pilot.Plyer_GetTeam() == sp.Pilot.Plyer_GetTeam())
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    VehicelTargetibles oldTarget = VehicleTargets.Find(oldT => t == oldT.Target);
                    if (oldTarget != null)
                    {
                        oldTarget._distanceDot = offset;
                    }
                    else
                    {
                        // A new lock starts with a 0.1 delay unless a secondary weapon supplies
                        // its own targeting delay.
                        float delay = 0.1f;

                        VehWeapon weapon = GetCurrentSecondaryWeapon();

                        if (weapon != null)
                        {
                            delay = weapon.GetTargetingDelay();

                            switch (weapon.TargetibleMode)
                            {
                                // do not allow to set more than 1 for this cases
                                case VehWeapon.TargetibleModeType.SIMPLE:

                                    if (VehicleTargets.Count > 0)
                                    {
                                        continue;
                                    }
                                    break;
                                case VehWeapon.TargetibleModeType.MULTIPLY:
                                    // A MULTIPLY weapon limits the list to its multiply count,
                                    // clamped to 0 up to _lauchCnt. For example, a count of 4 with
                                    // _lauchCnt 2 allows two locks.
                                    int cnt = Mathf.Clamp(weapon.GetTargetMultiplyCount(), 0, weapon._lauchCnt);
                                    if (VehicleTargets.Count >= cnt)
                                    {
                                        continue;
                                    }
                                    break;
                            }
                        }

                        VehicleTargets.Add(new VehicelTargetibles(this, t, delay));
                    }
                }
                else
                {
                    foreach (VehicelTargetibles target in VehicleTargets)
                    {
                        if (t != target.Target)
                        {
                            continue;
                        }
                        VehicleTargets.Remove(target);
                        break;
                    }
                }
            }
        }
        UpdateVehicleTargetibles();
    }

    /// <summary>
    /// Lock list read by the secondary weapons, the HUD and UpdateVehicleTargetibles.
    /// CopyTargetList stores the given list itself, so both sides then share one list.
    /// </summary>
    public List<VehicelTargetibles> VehicleTargets = new List<VehicelTargetibles>();

    public void CopyTargetList(List<VehicelTargetibles> targetList)
    {
        VehicleTargets = targetList;
    }

    /// <summary>
    /// Measures distance to each lock, ticks its lock progress and marks whether any lock is
    /// complete. The entry with the largest dot becomes ProximalToSightTarget; with &gt;=, a tie
    /// goes to the later entry. In ORDERED mode the loop stops at the first unfinished lock, so
    /// later entries are neither ticked nor considered that frame.
    /// </summary>
    private void UpdateVehicleTargetibles()
    {
        float max = 0;
        _anyTagerLocked = false;
        ProximalToSightTarget = null;
        foreach (VehicelTargetibles t in VehicleTargets)
        {
            if (t == null || t.Target == null)
            {
                continue;
            }
            t._distanceToTarget = Vector3.Distance(transform.position, t.Target.transform.position);

            if (t._distanceDot >= max)
            {
                max = t._distanceDot;
                ProximalToSightTarget = t;
            }

            t.Update();
            if (t.GetLockedStatus())
            {
                _anyTagerLocked = true;
            }
            else
            {                
                VehWeapon currentSecondaryWeapon = GetCurrentSecondaryWeapon();

                if (currentSecondaryWeapon == null)
                {
                    continue;
                }
                bool allTargetsLocked = false;
                switch (currentSecondaryWeapon.TargetibleSimultaneously)
                {
                    case VehWeapon.TargetibleSimultaneouslyMode.ALL:
                        break;
                    case VehWeapon.TargetibleSimultaneouslyMode.ORDERED:
                        allTargetsLocked = true;
                        break;
                }
                if (allTargetsLocked)
                {
                    break;
                }
            }
        }
    }

    public void OnTargetLock()
    {
        if (_ContactSound != null)
        {
            BB_AudioSys.instance.Play(_ContactSound, Camera.main.transform, 0.4f, 1f, true, false);
        }
    }

    public bool AnyTargetLocked()
    {
        return _anyTagerLocked;
    }

    public VehicelTargetibles GetProximalToSightTarget()
    {
        return ProximalToSightTarget;
    }

    public VehicelTargetibles GetFirstTarget()
    {
        VehicelTargetibles retVal = GetProximalToSightTarget();

        if (retVal != null && retVal.Target != null)
        {
            return retVal;
        }

        return null;
    }

    /// <summary>
    /// Returns 0 with no target. InFireRange then reports true, because any range of zero or more
    /// covers a distance of 0.
    /// </summary>
    public float GetDisanceToTarget()
    {
        VehicelTargetibles trg = GetFirstTarget();
        if (trg != null)
        {
            return trg._distanceToTarget;
        }

        return 0;
    }

    bool _anyTagerLocked;

    public VehicelTargetibles ProximalToSightTarget;

    /// <summary>
    /// Uses the range of primary slot 1. For example, a range of 800 against a target 650 away is
    /// in range.
    /// </summary>
    public bool InFireRange()
    {
        float rangeMax = Vehicle_GetPrimaryFireRange();
        float distance = GetDisanceToTarget();

        if (rangeMax >= distance)
        {
            return true;
        }
        return false;
    }

    #endregion

    //Sound Control
    void Vehicle_Sound_Control()
    {
        if (!_AudioSoundEnable)
        {
            return;
        }

        if (_engineSound != null)
        {
            _engineSound.volume = 0.1f + (_orientAX * 2f);
        }

        if (_forsageSound != null)
        {
            _forsageSound.volume = _forsageSpeed;
        }

        Vehicle_Sound_RadioUpdate();
    }

    /// <summary>
    /// With -1 a random overpower clip is picked; otherwise cur is used directly as the index.
    /// </summary>
    public void Vehicle_Sound_OverPower(int cur = -1)
    {
        int pow;
        if (cur == -1)
        {
            pow = UnityEngine.Random.Range(0, _OverPowerSound.Length);
        }
        else
        {
            pow = cur;
        }

        BB_AudioSys.instance.Play(_OverPowerSound[pow], transform, 0.4f, 1f, true, false);
    }

    /// <summary>
    /// A random radio clip plays after each eight seconds of accumulated time. _radioSound must
    /// hold at least one clip, since index 0 is read even when the array is empty.
    /// </summary>
    void Vehicle_Sound_RadioUpdate()
    {
        _radioSoundTime += Time.deltaTime;
        if (_radioSoundTime > 8f)
        {
            _radioSoundTime = 0f;
            int sndSel = UnityEngine.Random.Range(0, _radioSound.Length);

            BB_AudioSys.instance.Play(_radioSound[sndSel], transform, 1f, 1f, true, false);
        }
    }

    //CameraControl
    void Vehicle_CameraUpdate()
    {
        if (cameraControl == null)
        {
            return;
        }

        int tView = _controlCameraView;
        // A ship whose SpecialWeaponCamera is set is forced into view 2 while special mode is on.
        if (_ship != null && _controlSpecialWeapon)
        {
            if (_ship.SpecialWeaponCamera)
            {
                tView = 2;
            }
        }

        Vehicle_camera();


        cameraControl.Shake((1f - _forsageSpeed) * _forsageSpeed * 0.3f, 0f);
        cameraControl.SetTransSmAdd((1f - (_forsageSpeed * 0.5f)));
        // The roll passed is z/2 + z·view/4 minus ten times strafe. For example, z 20 in view 2
        // gives 20. The second argument uses integer division: views 0 to 3 give 50, 25, 16 and
        // 12.
        cameraControl.SetTurnZ(
            _orient.z / 2 +
            (_orient.z / 2 * tView / 2)
            - 10 * _rlstraifSpeed
            , 50 / (1 + tView));
        if (_switchControlTimer <= 0f)
        {
            if (!_aero_BackSide)
            {
                cameraControl.SetTransX(
                (-_rlstraifSpeed / 10 + (_controlOrientX / 10)) * (_forwardSpeed / 2 + _forsageSpeed / 2));
            }
        }

        cameraControl.FOvAddSet(-8f * _forsageSpeed);

        #region CameraViewModes
        // A new view is applied only when it differs from the current one. Views 1 and 2 zoom to a
        // third of the default FOV with smoothing 20. View 3 is the orbit view with smoothing 1,
        // and views above 3 are ignored.
        if (_cameraViewMode != tView)
        {
            float camSmooth = 0;
            float camFov = 0;
            switch (tView)
            {
                case 0:
                    {
                        camSmooth = cameraControl.GetCameraTranslateSmoothess();
                        camFov = cameraControl.GetFOvDef();
                    }
                    break;
                case 1:
                    {
                        camSmooth = 20f;
                        camFov = cameraControl.GetFOvDef() / 3f;
                    }
                    break;
                case 2:
                    {
                        camSmooth = 20f;
                        camFov = cameraControl.GetFOvDef() / 3f;
                    }
                    break;
                case 3:
                    {
                        camSmooth = 1f;
                        camFov = cameraControl.GetFOvDef();
                    }
                    break;
            }
            if (tView <= 3)
            {
                Vehicle_CameraSetViewMode(tView, false, camSmooth, camFov);
            }
        }

        // View 3 runs the mouse orbit every frame. Any other view calls CameraOrientStop every
        // frame, which also unlocks the cursor.
        if (_cameraViewMode == 3)
        {
            UpdateCameraOrient();
        }
        else
        {
            CameraOrientStop();
        }
        OnOrientCameraChange();

        #endregion
    }

    /// <summary>
    /// _cameraViewObject needs an entry for each view index used, four for view 3. With no camera
    /// controller the mode is not recorded, so the switch is retried next frame.
    /// </summary>
    void Vehicle_CameraSetViewMode(int mode = 0, bool repos = true, float smooth = 10f, float fov = 40f)
    {
        if (_cameraViewMode != mode)
        {
            if (cameraControl != null)
            {
                cameraControl.AssignToObject(_cameraViewObject[mode], repos, smooth);
                cameraControl.FOvSet(fov);
                _cameraViewMode = mode;

                if (_SwitchSound != null)
                {
                    BB_AudioSys.instance.Play(_SwitchSound, Camera.main.transform, 0.5f, 1f, true, false);
                }
            }
        }
    }

    /// <summary>
    /// Entry 0 is the current orbit state. Entry 1 is the state last seen by OnOrientCameraChange,
    /// which detects transitions.
    /// </summary>
    bool[] cameraOrientEnabled = new bool[2];

    /// <summary>
    /// Orbit distance. Scrolling keeps it between distanceMin and distanceMax, and obstacles
    /// shorten it.
    /// </summary>
    float distance = 9.0f;
    float xSpeed = 60.0f;
    float ySpeed = 60.0f;

    float yMinLimit = -60f;
    float yMaxLimit = 80f;

    float distanceMin = 8.0f;
    float distanceMax = 25.0f;

    float localForce_x = 0.02f;

    float camOrbit_xf = 0;
    float camOrbit_ref_xf = 0;
    float camOrbit_x = 0;

    float camOrbit_yf = 0;
    float camOrbit_ref_yf = 0;
    float camOrbit_y = 0;

    /// <summary>
    /// Mouse deltas, scaled by the distance, are smoothed and added to the orbit angles, decaying
    /// by 1 percent each frame. Pitch stays between -60 and 80, so 100 becomes 80. The camera is
    /// placed at rotation × (0, 0, −distance) from the ship.
    /// </summary>
    void UpdateCameraOrient()
    {
        cameraOrientEnabled[0] = true;
        Screen.lockCursor = cameraOrientEnabled[0];
        camOrbit_xf = Mathf.SmoothDamp(camOrbit_xf, Input.GetAxis("Mouse X") * distance, ref camOrbit_ref_xf, Time.deltaTime * 10);
        camOrbit_yf = Mathf.SmoothDamp(camOrbit_yf, -Input.GetAxis("Mouse Y") * distance, ref camOrbit_ref_yf, Time.deltaTime * 10);

        camOrbit_x += camOrbit_xf;
        camOrbit_xf *= 0.99f;

        camOrbit_y += camOrbit_yf;
        camOrbit_yf *= 0.99f;

        camOrbit_y = ClampAngle(camOrbit_y, yMinLimit, yMaxLimit);

        Quaternion rotation = Quaternion.Euler(camOrbit_y, camOrbit_x, 0);

        distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

        RaycastHit hit;
        if (Physics.Linecast(transform.position, Camera.main.transform.position, out hit))
        {
            // The shortening is kept in the distance field, so the next frame's clamp raises it
            // back to at least distanceMin before the linecast runs again.
            distance -= hit.distance;
        }
        Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
        Vector3 position = rotation * negDistance + transform.position;

        Camera.main.transform.rotation = rotation;
        Camera.main.transform.position = position;
    }

    void CameraOrientStop()
    {
        camOrbit_x = transform.rotation.x;
        camOrbit_y = transform.rotation.y;

        camOrbit_xf = transform.rotation.x;
        camOrbit_yf = transform.rotation.y;

        cameraOrientEnabled[0] = false;
        Screen.lockCursor = cameraOrientEnabled[0];
    }

    public void OnOrientCameraChange()
    {
        if (cameraOrientEnabled[0] != cameraOrientEnabled[1])
        {
            if (!cameraOrientEnabled[0])
            {
            }
            cameraOrientEnabled[1] = cameraOrientEnabled[0];
        }
    }

    bool GetCameraOrientationMode()
    {
        return cameraOrientEnabled[0];
    }

    /// <summary>
    /// Wraps once by 360 and then clamps. For example, -370 becomes -10, which stays -10 within -60
    /// to 80.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    public void SetKiller(PhotonView killerPhotonView, VehShip killer)
    {
        Killer = killer;
        killer.Vehicle_SetOptimizeStatus(false);
    }

    /// <summary>
    /// Puts the camera back on view object 0 with smoothing 6 and looks at Frontal. The killer's
    /// _Optimize is restored and the kill-camera HUD is hidden even when no killer was set.
    /// </summary>
    public void FreeKiller()
    {
        if (Killer != null)
        {
            cameraControl.AssignLook(Frontal.transform);
            cameraControl.AssignToObject(_cameraViewObject[0], true, 6);
            Killer.Vehicle_SetOptimizeStatus(true);

            Killer = null;
        }         

        if (HudSystem != null)
        {
            HudSystem.ShowKillCamera(false, null);
        }
    }

    /// <summary>
    /// Called from LateUpdate every frame while the global player is dead and a killer is known.
    /// The camera looks from the killer's KillRoot at the killer.
    /// </summary>
    public void SetCameraToKiller()
    {
        cameraControl.ChangeCustom(Killer.GetKillDir().transform, Killer.transform);

        if (HudSystem != null)
        {
            HudSystem.ShowKillCamera(true, Killer.gameObject.GetPhotonView());
        }

        cameraControl.Shake(1f, 0f);
    }

    void Vehicle_camera()
    {
        cameraControl.CameraTranslate();
    }

    //Damage
    public void Damage()
    {
        if (_isGlobalPlayer)
        {
            _ship.UseDistructionModel_SetDamage(1f - _fireable.GetHealthProc(), true);
            _orient.z = _orient.z + UnityEngine.Random.Range(-20f, 20f);
            if (cameraControl != null)
            {
                cameraControl.Shake(1f, 0f);
                cameraControl.FOvAdd(5f);
                CameraBright.instance.BB_SetDamage(1f);
                CameraBright.instance.BB_SetDamageMin(1f - _fireable.GetHealthProc());
            }
            if (_fireable.GetHealthProc() < _vehicleCriticalStatCoef)
            {
                _vehicleCriticalStatus = true;
            }
        }
    }

    /// <summary>
    /// Brings the destruction model and screen damage tint back in line with health after
    /// regeneration. Critical status is cleared only above _vehicleCriticalStatCoef.
    /// </summary>
    public void OnRegen()
    {
        if (_isGlobalPlayer)
        {
            float hp = _fireable.GetHealthProc();
            CameraBright.instance.BB_SetDamageMin(1f - hp);
            _ship.UseDistructionModel_SetDamage(1f - hp);
            if (_vehicleCriticalStatus)
            {
                if (_fireable.GetHealthProc() > _vehicleCriticalStatCoef)
                {
                    _vehicleCriticalStatus = false;
                }
            }
        }
    }

    void MissionObjectives()
    {

    }

    //Disable Visuals
    public void RenderStatus(bool state)
    {
        Transform[] childs = GetComponentsInChildren<Transform>();
        foreach (Transform t in childs)
        {
            if (t.GetComponent<MeshRenderer>() == null)
            {
                continue;
            }
            t.renderer.enabled = state;
            if (t.collider != null)
            {
                t.collider.enabled = state;
            }
        }
    }

    public bool Vehicle_GetDeathStatus()
    {
        return Vehicle_Death;
    }

    public float Vehicle_GetDeathTimer()
    {
        return _vehicle_Death_timer;
    }

    /// <summary>
    /// Clears homing bullets aimed at this ship before the object is destroyed, and leaves the
    /// death effect where it was.
    /// </summary>
    public void Free()
    {
        Vehicle_TargetControl_DeleteMeFromTargets();
        if (EffectDeath != null)
        {
            Instantiate(EffectDeath, transform.position, transform.rotation);
        }

        Destroy(gameObject);
    }

    public void Vehicle_Weapons_StopFire()
    {
        foreach (VehWeapon element in _primaryWeapons)
        {
            if (element != null)
            {
                element._openFire = false;
            }
        }
        foreach (VehWeapon element in _secondaryWeapons)
        {
            if (element != null)
            {
                element._openFire = false;
            }
        }
    }

    //Weapons
    //primary
    public float Vehicle_GetPrimaryFirePower(int num = 1, bool real = false)
    {
        float retVal = 0;
        if (_primaryWeapons.Length > 0)
        {
            if (_primaryWeapons[num - 1] != null)
            {
                if (real)
                {
                    retVal = _primaryWeapons[num - 1].GetComponent<VehWeapon>().Weapon_GetRealTimeFirepower();
                }
                else
                {
                    retVal = _primaryWeapons[num - 1].GetComponent<VehWeapon>().Weapon_GetFirePower();
                }
            }
        }

        return retVal;
    }
    //secondary
    public float Vehicle_GetSecondaryFirePower(int num = 1, bool real = false)
    {
        float retVal = 0;
        if (_secondaryWeapons.Length > 0)
        {
            if (_secondaryWeapons[num - 1] != null)
            {
                if (real)
                {
                    retVal = _secondaryWeapons[num - 1].GetComponent<VehWeapon>().Weapon_GetRealTimeFirepower();
                }
                else
                {
                    retVal = _secondaryWeapons[num - 1].Weapon_GetFirePower();
                }
            }
        }

        return retVal;
    }

    //primary

    public float Vehicle_GetPrimaryOverheat(int num = 1)
    {
        float retVal = 0;
        if (_primaryWeapons.Length > 0)
        {
            if (_primaryWeapons[num - 1] != null)
            {
                retVal = _primaryWeapons[num - 1].GetWeaponOverheat();
            }
        }

        return retVal;
    }

    /// <summary>
    /// return boolean value to see if the gun reaches the maximum Overheat value
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool Vehicle_GetPrimaryOverheatState(int num = 1)
    {
        bool retVal = false;
        if (_primaryWeapons.Length > 0)
        {
            if (_primaryWeapons[num - 1] != null)
            {
                retVal = _primaryWeapons[num - 1].GetWeaponOverheatState();
            }
        }

        return retVal;
    }

    /// <summary>
    /// Always slot 0. With no secondary slots this is an index error, and targeting, launches and
    /// locking all call it.
    /// </summary>
    public VehWeapon GetCurrentSecondaryWeapon()
    {
        return _secondaryWeapons[0];
    }

    //primary
    public float Vehicle_GetPrimaryFireRange(int num = 1)
    {
        float retVal = 0;
        if (_primaryWeapons.Length > 0)
        {
            if (_primaryWeapons[num - 1] != null)
            {
                retVal = _primaryWeapons[num - 1].Weapon_GetFireRange();
            }
        }

        return retVal;
    }

    //secondary
    public float Vehicle_GetSecondaryFireRange(int num = 1)
    {
        float retVal = 0;
        if (_secondaryWeapons.Length > 0)
        {
            if (_secondaryWeapons[num - 1] != null)
            {
                retVal = _secondaryWeapons[num - 1].Weapon_GetFireRange();
            }
        }

        return retVal;
    }

    public int Vehicle_GetSecondaryAmmo(int num = 1)
    {
        int retVal = 0;
        if (_secondaryWeapons.Length > 0)
        {
            if (_secondaryWeapons[num - 1] != null)
            {
                retVal = _secondaryWeapons[num - 1].Weapon_GetAmmoCnt();
            }
        }

        return retVal;
    }

    public float Vehicle_GetSecondaryReloading(int num = 1)
    {
        float retVal = 0;
        if (_secondaryWeapons.Length > 0)
        {
            if (_secondaryWeapons[num - 1] != null)
            {
                retVal = _secondaryWeapons[num - 1].GetReloadPrecent();
            }
        }

        return retVal;
    }

    /// <summary>
    /// Refills every weapon and resets the ship-ability uses from the ship's own count. _ship must
    /// be set, because GetShipAbility is called on it unguarded.
    /// </summary>
    public void Vehicle_ReloadAllAmmo()
    {
        if (_primaryWeapons.Length > 0)
        {
            foreach (VehWeapon element in _primaryWeapons)
            {
                if (element != null)
                {
                    element.Weapon_ReloadAmmo(true);
                }
            }
        }
        if (_secondaryWeapons.Length > 0)
        {
            foreach (VehWeapon element in _secondaryWeapons)
            {
                if (element != null)
                {
                    element.Weapon_ReloadAmmo(true);
                }
            }
        }

        if (_ship.GetShipAbility()!=null)
        {
            _shipAbilityUseCnt = _ship._shipAbilityUseCnt;
        }
    }

    public void Vehicle_SetOptimizeStatus(bool isOptimize)
    {
        _Optimize = isOptimize;
    }

    public void Activate()
    {
        _enableControl = true;
        RenderStatus(true);
    }

    public bool isAlive()
    {
        return true;
    }

    /// <summary>
    /// Frees the old ship, spawns the prefab under Aero, links it and applies upgrades for the
    /// global player. Remote and hangar copies lose the lens and push point, while the local flying
    /// ship loses its trails. Health and regeneration are set from the ship, and the secondary
    /// pylons are reloaded.
    /// </summary>
    public void Vehicle_ChangeShip(GameObject ship, string name)
    {
        Ship oldship = _ship;
        if (oldship != null)
        {
            _ship.Free();
            _ship = null;
        }

        GameObject shipGO = Instantiate(ship, transform.position, transform.rotation) as GameObject;

        if (Aero.transform != null)
        {
            shipGO.transform.parent = Aero.transform;
        }
        else
        {
            shipGO.transform.parent = transform;
        }                
        _ship = shipGO.GetComponent<Ship>();
        _ship.SetVehicle(this);

        if (_isGlobalPlayer)
        {
            Vehicle_UpdateUpgrade();
        }

        if (_ship.AnimationRoot != null)
        {
            _animationRoot = _ship.AnimationRoot.transform;
        }

        if (_ship.GetComponent<EffectStreak>() != null)
        {
            StreakCmp = _ship.GetComponent<EffectStreak>();
            Vehicle_UseStreakStage();

            if (!_isGlobalPlayer || isHangar)
            {
                StreakCmp.DestroyLens();
                _ship.DisablePushPoint();
            }
            else
            {
                _ship.DisableTrails();
            }

        }

        ShipMesh = shipGO;
        _fireable.SetHealth(_ship.prop_hpMax);
        _fireable.SetRegenSpeed(_ship.prop_hpRegen);

        UpdateChassingStateFast();
        


        foreach (VehWeapon obj in GetSecondaryWeapons())
        {
            if (obj != null)
            {
                obj.ReloadPilons();
            }
        }
    }

    /// <summary>
    /// Acts only in the main menu or when forced. The default Vector3 stands for no position given,
    /// so a real position of exactly (0, 0, 0) falls back to the customizer's default. The
    /// landing-gear height is added, and gear orientation too when changeRotate is set.
    /// </summary>
    private void UpdateChassingStateFast(bool force = false, Vector3 currentPosition = default(Vector3), bool changeRotate = true)
    {
        if (Utilities.IsMainMenu() || force)
        {
            ShipChassing chassing = _ship.GetComponent<ShipChassing>();
            if (chassing != null)
            {
                chassing.SetStateFast(true);
                transform.position = currentPosition == default(Vector3) ? BB_Customizer.instance.GetDefaultAircraftPosition() : currentPosition;
                transform.rotation = Quaternion.Euler(BB_Customizer.instance.GetDefaultAircraftRotation());

                if (_ship != null)
                {
                    transform.position += chassing.AircraftLandingGearHeight;
                    if (changeRotate)
                    {
                        transform.Rotate(chassing.AircraftLandingGearOrientation);
                    }
                }
                else
                {
                    Debug.LogError("ship is null");
                }
            }
            else
            {
                Debug.LogError("Chassing is null");
            }
        }
        else
        {
            Debug.LogError("Not menu");
        }
    }

    //WEAPONS
    public void Vehicle_ChangePrimaryWeapon(GameObject weapon, int num = 1)
    {
        VehWeapon weapmg = _primaryWeapons[num - 1];
        if (weapmg != null)
        {
            _primaryWeapons[num - 1].Free();
            _primaryWeapons[num - 1] = null;
        }

        GameObject weapGO = Instantiate(weapon, transform.position, transform.rotation) as GameObject;
        weapGO.GetComponent<VehWeapon>().Vehicle = this;
        if (Aero.transform != null)
        {
            weapGO.transform.parent = Aero.transform;
        }
        else
        {
            weapGO.transform.parent = transform;
        }
        _primaryWeapons[num - 1] = weapGO.GetComponent<VehWeapon>();
        if (_isGlobalPlayer)
        {
            Vehicle_UpdateGunUpgrade();
        }
        if (_ship != null)
        {
            _ship.OnShipWeaponPrimaryChanged();
        }
    }

    /// <summary>
    /// Same steps as for primaries. Upgrades go through Vehicle_UpdateMissilesUpgrade, which always
    /// reads secondary slot 0.
    /// </summary>
    public void Vehicle_ChangeSecondaryWeapon(GameObject weapon, int num = 1)
    {
        VehWeapon weapmg = _secondaryWeapons[num - 1];
        if (weapmg != null)
        {
            _secondaryWeapons[num - 1].Free();
            _secondaryWeapons[num - 1] = null;
        }

        GameObject weapGO = Instantiate(weapon, transform.position, transform.rotation) as GameObject;
        weapGO.GetComponent<VehWeapon>().Vehicle = this;
        if (Aero.transform != null)
        {
            weapGO.transform.parent = Aero.transform;
        }
        else
        {
            weapGO.transform.parent = transform;
        }
        _secondaryWeapons[num - 1] = weapGO.GetComponent<VehWeapon>();
        if (_isGlobalPlayer)
        {
            Vehicle_UpdateMissilesUpgrade();
        }
        if (_ship != null)
        {
            _ship.OnShipWeaponSecondaryChanged();
        }
    }

    public float GetVehicleAX()
    {
        return _orient.z;
    }

    /// <summary>
    /// Binds the main camera's CameraControl to this ship, with view object 0 as the follow target
    /// and Frontal as the frontal view.
    /// </summary>
    public void EnableCameraControl()
    {
        cameraControl = Camera.main.GetComponent<CameraControl>();
        cameraControl.enabled = true;
        cameraControl.ObjectPrefab = gameObject;
        cameraControl.Vehicle = this;
        cameraControl.TranslateTargetObject = _cameraViewObject[0];
        cameraControl.FrontalVeiwObject = Frontal.transform;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so new vehicles are
    /// tagged "Player".
    /// </summary>
    public void Reset()
    {
        gameObject.tag = "Player";
    }

    /// <summary>
    /// Hands the batched frags and money to BB_PlayerInfo. The counters are cleared even when no
    /// BB_PlayerInfo exists, in which case the batch is dropped.
    /// </summary>
    public void SaveReward()
    {
        if (FragIncrement > 0 || MoneyIncrement > 0)
        {
            if (BB_PlayerInfo.instance != null)
            {
                BB_PlayerInfo.instance.AddKillRewards(FragIncrement, MoneyIncrement);
            }
            FragIncrement = 0;
            MoneyIncrement = 0;
        }
    }

    public void RewardThisPlayer(PhotonPlayer player)
    {
        object[] args = { "" };
        gameObject.GetPhotonView().RPC("AddKill", player, args, string.Empty);
    }

    /// <summary>
    /// Same bookkeeping as AddKill for kills without a network sender. Only the first currency in
    /// the reward list is used, and with rewards present but no reward tracker an exception is
    /// thrown.
    /// </summary>
    public void OfflineKill(KillReward killReward, string weaponName)
    {
        OnPlayerDestoyTarget();

        if (_statTracker != null)
            _statTracker.AddStatisticValue("Kills", 1);

        if (_gameModeBase != null)
        {
            _gameModeBase.OnKIllObject();
        }

        CheckKillAchievements(weaponName);

        if (killReward != null)
        {
            List<CurrencyType> rewards = killReward.GetRewardCosts();
            if (rewards != null)
            {
                foreach (CurrencyType type in rewards)
                {
                    if (_rewardTracker != null)
                    {
                        var reward = _rewardTracker.AddReward(killReward._rewardName, killReward._level);
                        ObscuredInt rewVal = reward.GetRewardValue(type);
                        OnKIllEvent(rewVal);
                        break;
                    }
                    else throw new NullReferenceException("no statistic reward to add reward");
                }
            }
        }
    }

    /// <summary>
    /// Начисляем фраг
    /// </summary>
    [RPC]
    public void AddKill(object[] args, string s, PhotonMessageInfo info)
    {       
        OnPlayerDestoyTarget();

        if (_statTracker != null)
            _statTracker.AddStatisticValue("Kills", 1);

        if (_gameModeBase != null)
        {
            _gameModeBase.OnKIllObject();
        }

        string WeapNameStat;
        if (args != null)
        {
            WeapNameStat = args[0].ToString();
            CheckKillAchievements(WeapNameStat);
        }

        int lvl = 1;
        Hashtable ht = info.sender.customProperties;
        if (ht.ContainsKey(CustomProperties.PLAYER_RANK.ToString()))
        {
            lvl = Mathf.Clamp((int)ht[CustomProperties.PLAYER_RANK.ToString()], 1, 99);
            float moneyIncr = 1f;
            if (BB_PlayerInfo.instance != null)
            {
                moneyIncr = BB_PlayerInfo.instance._moneyFromKill;
            }
            int rew = (int)((lvl) * (1 * moneyIncr));

            if (BB_PlayerInfo.instance != null)
            {
                if (BB_PlayerInfo.instance.GetVIPStatus())
                {
                    rew = rew * 2;
                }

            }

            //save or zero
            FragIncrement++;
            MoneyIncrement += rew;
            if (FragIncrement > (FragIncrementMax - 1))
            {
                SaveReward();
            }
        }
        // _rewardTracker is found only for the global player in Start, so this handler must run on
        // the ship of the local human pilot.
        var reward = _rewardTracker.AddReward("Kill", lvl);
        ObscuredInt rewardVal = reward.GetRewardValue(CurrencyType.SOFT);

        OnKIllEvent(rewardVal);
    }

    /// <summary>
    /// Adds one frag and the reward to the published points, then plays the KILLED voice, logs
    /// analytics and shows the kill effect with the value.
    /// </summary>
    private void OnKIllEvent(int rewardValue)
    {
        Hashtable_AddValue(1, 0, rewardValue);

        // добавляем голос 
        if (_voiceComputer != null)
        {
            _voiceComputer.AddVoice(_voiceComputer.GetVoice(AircraftVoiceType.KILLED));
        }

        if (AnalyticsBehaviour.Instance != null)
        {
            Dictionary<string, object> define = new Dictionary<string, object>();
            define.Add("UsedShip", _ship._shipDisplayName);
            define.Add("EarnedMoney", rewardValue);
            AnalyticsBehaviour.Instance.AddEvent("Kill", define);
        }

        if (AircraftHud != null && AircraftHud._killEffect != null)
        {
            AircraftHud._killEffect.gameObject.SetActive(true);
            AircraftHud._killEffect.StartEffect(rewardValue.ToString());
        }
    }

    /// <summary>
    /// Finds the first loadout item named weaponName and counts a kill for its weapon class. The
    /// method returns after that first name match whether or not a statistic was recorded.
    /// </summary>
    private void CheckKillAchievements(string weaponName)
    {
        if (BB_LodoutData.instance != null)
        {
            GameObject[] items = BB_LodoutData.instance.Items;
            foreach (GameObject item in items)
            {
                BB_Item comp = item.GetComponent<BB_Item>();
                if (comp == null)
                {
                    continue;
                }
                if (comp.GetItemName() != weaponName)
                {
                    continue;
                }
                VehWeapon weap = comp.GetComponent<VehWeapon>();
                if (weap != null)
                {
                    string statname = string.Empty;
                    WeaponClassification weapStat = weap.Classification;
                    switch (weapStat)
                    {
                        case WeaponClassification.PRIMARY:
                            {
                                statname = "WeaponPrimaryKills";
                            }
                            break;
                        case WeaponClassification.SECONDARY:
                            {
                                statname = "WeaponSecondaryKills";
                            }
                            break;
                        case WeaponClassification.SHIPSPECIALWEAPON:
                            {
                                statname = "WeaponShipSpecialKills";
                            }
                            break;
                    }

                    if (!string.IsNullOrEmpty(statname))
                    {
                        if (_statTracker != null)
                            _statTracker.AddStatisticValue(statname, 1);

                        return;
                    }
                }
                return;
            }
        }
        return;
    }

    /// <summary>
    /// damageObject must carry a PhotonView. The arguments are damage, victim view ID, this ship's
    /// view ID and weapon name, sent through this ship's view to every client.
    /// </summary>
    public void NetworkDamageHim(GameObject damageObject, float dmg, string weaponName)
    {
        if (damageObject != null)
        {
            object[] args = { dmg, damageObject.GetPhotonView().viewID, gameObject.GetPhotonView().viewID, weaponName };
            gameObject.GetPhotonView().RPC("DamageMe", PhotonTargets.All, args, string.Empty);
        }
        else Debug.Log("NetworkDamageHim: null");
    }

    /// <summary>
    /// Runs on the attacker's ship on every client, but damage lands only on the client that drives
    /// the victim, where it is the global player or not a network player. Convert.ToInt32 rounds to
    /// the nearest even integer on ties, so 250.5 becomes 250.
    /// </summary>
    [RPC]
    public void DamageMe(object[] args, string s, PhotonMessageInfo info)
    {
        PhotonView photonView = PhotonView.Find(System.Convert.ToInt32(args[1]));

        if (photonView == null)
        {
            // With no view found for the victim ID, the damage is applied with no source to this
            // component's own FireableObjects.
            _fireable.AddDamage(null, System.Convert.ToInt32(args[0]));
            return;
        }
        GameObject goBy = photonView.gameObject;

        VehShip goBySH = goBy.GetComponent<VehShip>();
        if (goBySH == null)
        {
            return;
        }
        if (goBySH.Pilot != null)
        {
            if (goBySH._isGlobalPlayer || !goBySH.Pilot.IsNetPlayer)
            {
                GameObject vehicleObject = goBy;
                FireableObjects f = vehicleObject.GetComponent<FireableObjects>();
                // When AddDamage returns true and the attacker is someone else, the attacker is
                // paid once per life through RewardWasSended. The victim's killer camera is then
                // set and a kill message is broadcast.
                if (f.AddDamage(vehicleObject, System.Convert.ToInt32(args[0])))
                {
                    PhotonView attackerView = PhotonView.Find(System.Convert.ToInt32(args[2]));
                    GameObject attacker = attackerView != null ? attackerView.gameObject : null;

                    if (vehicleObject != attacker)
                    {
                        string WeapNameStat = args[3].ToString();

                        //random bug 1/10 timed
                        if (!f.RewardWasSended)
                        {
                            object[] kargs = { WeapNameStat };
                            info.photonView.RPC("AddKill", info.sender, kargs, string.Empty);
                            f.RewardWasSended = true;
                        }

                        if (attacker != null)
                        {
                            Debug.Log("Your Killer: " + attacker);
                            vehicleObject.GetComponent<VehShip>().SetKiller(attacker.GetPhotonView(), attacker.GetComponent<VehShip>());
                            KillMessage(info.sender.ID, PhotonNetwork.player.ID, WeapNameStat);
                        }

                    }
                    else
                    {
                        KillMessage(PhotonNetwork.player.ID, PhotonNetwork.player.ID, string.Empty);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the global player announces launches. Other clients receive the target's view ID, or -1
    /// when it has none, so their copy of this ship can fire the same secondary.
    /// </summary>
    public void OnWeaponLaunch(VehicelTargetibles target)
    {
        if (!_isGlobalPlayer)
        {
            return;
        }

        if (target == null || target.Target == null)
        {
            return;
        }

        int targetView = -1;
        PhotonView targetPhotonView = target.Target.gameObject.GetPhotonView();
        if (targetPhotonView)
        {
            targetView = targetPhotonView.viewID;
        }

        object[] args = { targetView };
        photonView.RPC("OnWeaponLaunchMP", PhotonTargets.Others, args, string.Empty);
    }

    /// <summary>
    /// Rebuilds a lock with zero delay from the view ID and force-launches secondary slot 0 at it.
    /// A -1 ID is ignored.
    /// </summary>
    [RPC]
    public void OnWeaponLaunchMP(object[] args, string s, PhotonMessageInfo info)
    {
        int photonViewId = (int)args[0];
        if (photonViewId == -1)
        {
            return;
        }

        PhotonView targetView = PhotonView.Find(photonViewId);
        GameObject go = targetView != null ? targetView.gameObject : null;

        if (go != null)
        {
            Debug.Log("Launched on: " + go.name);
            VehWeapon w = GetCurrentSecondaryWeapon();

            if (w == null)
            {
                return;
            }
            GameMode gm = GameMode.instance;
            VehicelTargetibles target = new VehicelTargetibles(this, gm.FindTargetByGameObject(go), 0f);
            w.Weapon_ForceLauch(target);
        }
        else
        {
            Debug.LogError("Target int photon!");
        }
    }

    /// <summary>
    /// Runs on every client. The ability is spawned as a child linked to this ship, and the delay
    /// is zeroed so the recharge restarts on all copies.
    /// </summary>
    [RPC]
    public void Vehicle_UseAbility_MP(string text, PhotonMessageInfo info)
    {
        if (_theAbility == null)
        {
            return;
        }

        GameObject ear = Instantiate(_theAbility, transform.position, transform.rotation) as GameObject;
        ear.transform.parent = transform;
        ear.GetComponent<BB_Ability_Base>()._abVehicle = this;
        _theAbilityDelay = 0f;
    }

    void Vehicle_UseAbility()
    {
        if (!IsAIPlayer())
        {
            photonView.RPC("Vehicle_UseAbility_MP", PhotonTargets.All, new object[] { string.Empty });
        }
        else
        {
            Vehicle_UseAbility_MP(string.Empty, null);
        }
    }

    void Vehicle_UseShipAbility()
    {
        if (!IsAIPlayer())
        {
            photonView.RPC("Vehicle_UseShipAbility_MP", PhotonTargets.All, new object[] { string.Empty });
        }
        else
        {
            Vehicle_UseShipAbility_MP(string.Empty, null);
        }
    }

    //ShipAbility
    public int GetShipAbilityCnt()
    {
        return _shipAbilityUseCnt;
    }

    /// <summary>
    /// Spawns the ship ability and marks it to send fire events. The delay is zeroed even when
    /// there is no ship.
    /// </summary>
    [RPC]
    public void Vehicle_UseShipAbility_MP(string text, PhotonMessageInfo info)
    {
        if (_ship != null)
        {
            GameObject spec = _ship.GetShipAbility();
            if (spec == null)
            {
                return;
            }

            GameObject ear = Instantiate(spec, transform.position, transform.rotation) as GameObject;
            ear.transform.parent = transform;
            BB_Ability_Base bab = ear.GetComponent<BB_Ability_Base>();

            bab._abVehicle = this;

            bab._sendFireAbilityEvents = true;
        }
        _shipAbilityDelay = 0f;

    }

    public void OnSpecialAbilityFire()
    {
        _ship.OnSpecialWeaponFired(1);
    }

    //process pub
    public float Vehicle_AbilityGetProcent()
    {
        return _theAbilityDelayProcent;
    }

    public float Vehicle_ConsumablesGetProcent()
    {
        return _theConsumablesDelayProcent;
    }

    //Consumables
    [RPC]
    public void Vehicle_UseConsumable_MP(int[] args, string s, PhotonMessageInfo info)
    {
        int consumablenum = args[0];
        GameObject ear = Instantiate(BB_LodoutData.instance.Consumables[consumablenum - 1], transform.position, transform.rotation) as GameObject;
        ear.transform.parent = transform;
        ear.GetComponent<BB_Consumable_Base>()._abVehicle = this;
        _theConsumablesDelay = 0f;
        _theConsumablesDelayMax = ear.GetComponent<BB_Consumable_Base>()._abTimer;
    }

    void Vehicle_UseConsumable(int num)
    {
        int[] args = { num };
        photonView.RPC("Vehicle_UseConsumable_MP", PhotonTargets.All, args, string.Empty);
    }

    //AnimationCorecction
    [RPC]
    void Vehicle_AeroRoll_MP(int state, PhotonMessageInfo info)
    {
        if (state == 0)
        {
            return;
        }
        if (!Aero.animation.isPlaying)
        {
            switch (state)
            {
                case 1:
                    {
                        Aero.animation.Play("RollLeft");
                        _aero_Roll = true;
                        Vehicle_SetCantHit();
                    }
                    break;
                case -1:
                    {
                        Aero.animation.Play("RollRight");
                        _aero_Roll = true;
                        Vehicle_SetCantHit();
                    }
                    break;
                case 2:
                    {
                        Aero.animation.Play("BackSide");
                        _aero_BackSide = true;

                        if (_isGlobalPlayer)
                        {
                            CameraControl.instance.ChangeBackToFrontal(100 - _forwardSpeed * _ship.prop_forwardMax - _forsageSpeed * _ship.prop_forsageMax);
                            _ship.UsePushPoint();
                        }
                    }
                    break;
            }
            if (_isGlobalPlayer && StreakCmp != null)
            {
                StreakCmp.ChangeStage(1, true);
                Vehicle_Sound_OverPower();
                CameraControl.instance.Shake(10f, 0f);

                Aero.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    float lastAeroRoll;

    /// <summary>
    /// Records the time first, because Vehicle_Control allows the next roll only two seconds later.
    /// </summary>
    void Vehicle_AeroRoll(int state)
    {
        lastAeroRoll = Time.time;

        if (!IsAIPlayer())
        {
            photonView.RPC("Vehicle_AeroRoll_MP", PhotonTargets.All, new object[] { state });
        }
        else
        {
            Vehicle_AeroRoll_MP(state, null);
        }
    }

    /// <summary>
    /// Отправить мне сообщение, что я нуждаюсь в перезагрузке
    /// </summary>
    public void Respawn()
    {
        if (!IsAIPlayer())
        {
            photonView.RPC("Respawn_MP", PhotonTargets.All, new object[] { });
        }
        else
        {
            Respawn_MP();
        }
    }

    /// <summary>
    /// Переспавн
    /// </summary>
    [RPC]
    public void Respawn_MP()
    {
        if (!_RespawnMode)
        {
            return;
        }


        RenderStatus(true);
        Vehicle_Death = false;
        if (_ship != null)
        {
            _ship.UseDistructionModel_SetDamage(0f, false);
        }

        var fire = gameObject.GetComponent<FireableObjects>();
        if (fire != null)
        {
            fire.RewardWasSended = false;
        }

        if (_isGlobalPlayer)
        {
            FreeKiller();

            if (fire != null)
            {
                fire.SetMaxHealth();
                //random bug 1/10 timed
                fire.RewardWasSended = false;
            }            

            if (_ship != null)
            {
                _ship.OnVehicleRespawn();
            }

            Vehicle_StreakFxEnable(true);

            if (Hud.instance != null)
            {
                Hud.instance.SetEnableDraw(true, true, false);
            }

            _vehicleCriticalStatus = false;

            if (cameraControl != null)
            {
                CameraControl.instance.SetEnableTranslate(true);
                bool shake = true;
                if (BB_Settings.instance != null)
                {
                    shake = BB_Settings.instance.GetShakeControlState();
                }
                CameraControl.instance.SetEnableShake(shake);
                if (CameraBright.instance != null)
                {
                    CameraBright.instance.BB_SetBright(1f, 0f, 150f, false);
                    CameraBright.instance.BB_SetDamageMin(0f);
                }
            }

            Vehicle_ReloadAbility();
            Vehicle_ReloadShipAbility();
            Vehicle_ReloadConsumable();
            Vehicle_ReloadAllAmmo();


            FreeLeaveProcess();

            Transform spawnPoint = GameMode.instance.GetRepawnPoint();

            transform.position = spawnPoint.position;
            _orient = spawnPoint.rotation.eulerAngles;
        }

        gameObject.collider.enabled = true;
    }

    /// <summary>
    /// Отправить сообщение, что я собираюсь умереть
    /// </summary>
    void Death()
    {
        if (!IsAIPlayer())
        {
            photonView.RPC("Death_MP", PhotonTargets.All, new object[] { string.Empty });
        }
        else
        {
            Death_MP(string.Empty, null);
        }
    }

    /// <summary>
    /// MultiPlayer death
    /// </summary>
    [RPC]
    public void Death_MP(string text, PhotonMessageInfo info)
    {        
        Vehicle_TargetControl_DeleteMeFromTargets();
        if (Vehicle_GetDeathStatus() == false)
        {
            _ship.UseDistructionModel_SetDamage(0f, false);

            Vehicle_Death = true;
            RenderStatus(false);
            Vehicle_DeathEffect();

            
            // If Ship possed chunk that should instantiate
            if (_ship.Chunk != null)
            {
                GameObject chunk = Instantiate(_ship.Chunk, transform.position, transform.rotation) as GameObject;
                // The wreck chunk gets random force and torque, with forward force growing with
                // the ship's speed values.
                chunk.GetComponent<Chunk>().Push(new Vector3(UnityEngine.Random.Range(-3000, 3000), UnityEngine.Random.Range(0, 3000), 500f * _ship.prop_forwardMax + 300f * _ship.prop_forsageMax), new Vector3(UnityEngine.Random.Range(-3000, 3000), UnityEngine.Random.Range(-3000, 3000), 2500f));
            }

            if (Pilot != null)
            {
                Pilot.OnDeath();
            }

            // The global player leaves any landing state, loses its collider, releases weapons,
            // switches HUD and camera to death mode and starts the respawn countdown. One death is
            // published and recorded.
            if (_isGlobalPlayer)
            {
                //drop landing if dead
                if (GetLandingProcess() || GetLandingComplete() || GetLandingUppinge())
                {
                    SetLandingProcess(null, false);
                }

                gameObject.collider.enabled = false;

                Vehicle_FlushWeapons();
                Vehicle_StreakFxEnable(true);
                if (Hud.instance != null)
                {
                    Hud.instance.SetEnableDraw(false, true, true);
                }

                if (Hud.instance != null)
                {
                    Hud.instance.SetKilledBy(this.name, string.Empty, string.Empty);
                }

                if (cameraControl != null)
                {
                    cameraControl.SetEnableShake(false);
                    cameraControl.Shake(0f, 0f);
                    cameraControl.SetTurnZ(0f, 50f);
                }

                _vehicle_Death_timer = Vehicle_RespawnTimer;

                //1)get statistic
                Hashtable_AddValue(0, 1, 0);
                if (_statTracker != null)
                    _statTracker.AddStatisticValue("Deaths", 1);

                if (AnalyticsBehaviour.Instance != null)
                {
                    Dictionary<string, object> define = new Dictionary<string, object>();
                    define.Add("UsedShip", _ship._shipDisplayName);
                    AnalyticsBehaviour.Instance.AddEvent("Death", define);
                }
            }
            else
            {
                // A copy that is not the global player is destroyed when its pilot is not a
                // network player, as with AI ships.
                if (Pilot == null) return;
                if (!Pilot.IsNetPlayer) Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Действия при смерти
    /// </summary>
    void Vehicle_DeathEffect()
    {
        if (EffectDeath != null)
        {
            Instantiate(EffectDeath, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Обработчик смерти
    /// </summary>
    void Vehicle_UpdateDeath()
    {
        if (Vehicle_Death)
        {
            if (_vehicle_Death_timer > 0f)
            {
                _vehicle_Death_timer -= Time.deltaTime;
            }
            else
            {
                switch (Utilities.GetRounType())
                {
                    case RoundType.BB_DEATHMATCH:
                    case RoundType.BB_TEAMDEATHMATCH:
                        Respawn();
                        break;
                    case RoundType.BB_MISSION:
                    case RoundType.BB_SURVIVAL:
                        PlayerFailedMissionOrSurvival();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Throws when the scene has no LeaveBattleBehaviour to end the game with.
    /// </summary>
    private void PlayerFailedMissionOrSurvival()
    {
        Debug.LogError("Player is failed");
        LeaveBattleBehaviour lbb = FindObjectOfType<LeaveBattleBehaviour>();
        if (lbb != null)
        {
            lbb.LeaveGame();
        }
        else
        {
            throw new NullReferenceException("No leave behaviour!");
        }
    }

    //Collider Mesh
    void OnTriggerEnter(Collider me)
    {
        if (!_isGlobalPlayer)
        {
            return;
        }

        if (GetLanding())
        {
            return;
        }

        if (me.name == "MapTrigger")
        {
            CheckTrigger(me.name);
        }
        else if (_vehicleSearchCollider)
        {
            ShipCollide();
        }
    }

    /// <summary>
    /// Raycasts forward with no length limit, and without a hit no damage is done. The crash damage
    /// follows the same formula as the raycast variant.
    /// </summary>
    void ShipCollide()
    {
        Ray ray = new Ray(transform.position, transform.forward);
        RaycastHit hit = new RaycastHit();

        if (!Physics.Raycast(ray, out hit))
        {
            return;
        }

        _orient.x = Quaternion.FromToRotation(Vector3.up, hit.normal).x - 90;
        _orient.y = Quaternion.FromToRotation(Vector3.up, hit.normal).y;
        _orient.z = Quaternion.FromToRotation(Vector3.up, hit.normal).z;

        float mod = 1f;

        if (mod > 0f)
        {

            NetworkDamageHim(gameObject, _fireable.GetHealthMax() * ((_forwardSpeed / 2) + (_forsageSpeed / 2)) / 2 * mod, "KAMIKADZE STRIKE");
        }

        if (EffectImpact == null)
        {
            return;
        }
        GameObject coll = Instantiate(EffectImpact, transform.position, transform.rotation) as GameObject;
        if (coll != null)
        {
            coll.transform.parent = gameObject.transform;
        }
    }

    void OnTriggerExit(Collider me)
    {
        if (GetLanding())
        {
            return;
        }

        CheckTrigger(me.name, true);
    }

    void CheckTrigger(string name, bool leave = false)
    {
        if (_isGlobalPlayer)
        {
            if (name == "MapTrigger")
            {
            }
        }
    }

    //Leave Label Process
    bool mapLeaveProcess = false;
    public float LeaveMapTimer = 10;
    float _leaveMapTimer;

    /// <summary>
    /// Every state change also refills the timer, so leaving and re-entering restarts the
    /// countdown.
    /// </summary>
    void ChangeLeaveProcess(bool state)
    {
        mapLeaveProcess = state;
        if (Hud.instance != null)
        {
            Hud.instance.ActivateAutodistruct(mapLeaveProcess);
        }
        ReloadLeaveTimer();
    }

    void Vehicle_UpdateLeaveProcess()
    {
        if (mapLeaveProcess)
        {
            if (!Vehicle_GetDeathStatus())
            {
                _leaveMapTimer -= Time.deltaTime;
                if (_leaveMapTimer <= 0f)
                {
                    // After the forced death the process is reset and the timer refilled before
                    // the HUD line runs, so the HUD shows the full time again.
                    Death();
                    FreeLeaveProcess();
                }
                if (Hud.instance != null)
                {
                    // Convert.ToInt16 rounds to the nearest even integer on ties, so 3.5 shows 4
                    // and 2.5 shows 2.
                    Hud.instance.SetAutodistructTime(Convert.ToInt16(_leaveMapTimer));
                }
            }
        }
    }


    void ReloadLeaveTimer()
    {
        _leaveMapTimer = LeaveMapTimer;
    }

    void FreeLeaveProcess()
    {
        ReloadLeaveTimer();
        ChangeLeaveProcess(false);
    }

    /// <summary>
    /// Обновляет параметры корабля из базы сохранений
    /// </summary>
    public void Vehicle_UpdateUpgrade()
    {
        if (BB_PlayerInfo.instance == null)
        {
            Debug.Log("Upgrades is skipped");
            return;

        }

        _ship.UseUpgradeLevel(BB_PlayerInfo.instance.FindBuyedItem(_ship.GetComponent<BB_Item>().GetDBidx()));
    }

    public void Vehicle_UpdateGunUpgrade()
    {
        if (BB_PlayerInfo.instance == null)
        {
            Debug.Log("Upgrades is skipped");
            return;

        }

        _primaryWeapons[0].UseUpgradeLevelGun(BB_PlayerInfo.instance.FindBuyedItem(_primaryWeapons[0].GetComponent<BB_Item>().GetDBidx()));
    }

    public void Vehicle_UpdateMissilesUpgrade()
    {
        if (BB_PlayerInfo.instance == null)
        {
            Debug.Log("Upgrades is skipped");
            return;

        }

        _secondaryWeapons[0].UseUpgradeLevelMissiles(BB_PlayerInfo.instance.FindBuyedItem(_secondaryWeapons[0].GetComponent<BB_Item>().GetDBidx()));
    }

    /// <summary>
    /// Меняем параметры корабля из менеджера кастомизации на других игроков
    /// </summary>
    [RPC]
    public void Vehicle_SetShip_MP(string Weapons, PhotonMessageInfo info)
    {
        // must customized only local user
        // Поиск и создания объекта. В дальнейшем назначается в аппарат
        // Имя объекта ищется в пользовательском инструменте BB_Customizer из списка объектов
        if (_ship == null)
        {
            GameObject weaponObj = Instantiate(BB_Customizer.instance.GetItemFromClass(Weapons), transform.position, transform.rotation) as GameObject;
            if (Aero.transform != null)
            {
                weaponObj.transform.parent = Aero.transform;
            }
            else
            {
                weaponObj.transform.parent = transform;
            }
            _ship = weaponObj.GetComponent<Ship>();
            _ship.SetVehicle(this);
            if (_isGlobalPlayer)
            {
                Vehicle_UpdateUpgrade();
            }
            ShipMesh = weaponObj.gameObject;
            if (_ship.AnimationRoot != null)
            {
                _animationRoot = _ship.AnimationRoot.transform;
            }

            if (_ship.GetComponent<EffectStreak>() != null)
            {
                StreakCmp = _ship.GetComponent<EffectStreak>();

                if (!_isGlobalPlayer || isHangar)
                {
                    StreakCmp.DestroyLens();
                    _ship.DisablePushPoint();
                }
                else
                {
                    _ship.DisableTrails();
                }
            }

            if (_fireable != null)
            {
                _fireable.SetHealth(_ship.prop_hpMax);
                _fireable.SetRegenSpeed(_ship.prop_hpRegen);
            }
            _ship.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }
    }

    /// <summary>
    /// Изменить основное орудие. Мульти версия
    /// </summary>
    [RPC]
    public void Vehicle_WeaponSetPrimary_MP(string Weapons, PhotonMessageInfo info)
    {
        if (_primaryWeapons[0] == null)
        {
            GameObject weaponObj = Instantiate(BB_Customizer.instance.GetItemFromClass(Weapons), transform.position, transform.rotation) as GameObject;
            weaponObj.GetComponent<VehWeapon>().Vehicle = this;
            if (Aero.transform != null)
            {
                weaponObj.transform.parent = Aero.transform;
            }
            else
            {
                weaponObj.transform.parent = transform;
            }
            weaponObj.transform.localRotation = Quaternion.Euler(90, 0, 0);
            _primaryWeapons[0] = weaponObj.GetComponent<VehWeapon>();
            if (_isGlobalPlayer)
            {
                Vehicle_UpdateGunUpgrade();
            }
        }
    }

    /// <summary>
    /// Изменить вторичное оружие. Мульти версия
    /// </summary>
    [RPC]
    public void Vehicle_WeaponSetSecondary_MP(string Weapons, PhotonMessageInfo info)
    {
        if (_secondaryWeapons[0] == null)
        {
            GameObject weaponObj = Instantiate(BB_Customizer.instance.GetItemFromClass(Weapons),transform.position, transform.rotation) as GameObject;
            weaponObj.GetComponent<VehWeapon>().Vehicle = this;
            if (Aero.transform != null)
            {
                weaponObj.transform.parent = Aero.transform;
            }
            else
            {
                weaponObj.transform.parent = transform;
            }
            weaponObj.transform.localRotation = Quaternion.Euler(90, 0, 0);
            _secondaryWeapons[0] = weaponObj.GetComponent<VehWeapon>();
            if (_isGlobalPlayer)
            {
                Vehicle_UpdateMissilesUpgrade();
            }
        }
    }

    /// <summary>
    /// Меняем материал корпуса на мульти
    /// </summary>
    [RPC]
    public void Vehicle_ChangeMaterial_MP(string camouflage, PhotonMessageInfo info)
    {
        GameObject obj = BB_LodoutData.instance.GetItemById(camouflage);
        if (obj == null)
        {
            return;
        }
        ShipCamo camo = _ship.GetComponent<ShipCamo>();
        if (camo != null)
        {
            camo.Camouflage = obj.GetComponent<ItemShipCamouflage>().Camouflage;
        }
    }

    //Material Changer
    void ChangeInChilderen(Transform root, Material m)
    {
        foreach (Transform go in root)
        {
            ChangeInChilderen(go, m);
            if (go.name == "Glass" || go.tag=="SkipMaterial")
            {
                continue;
            }
            if (go.GetComponent<MeshRenderer>() != null)
            {
                go.GetComponent<MeshRenderer>().material = m;
            }
        }
    }

    /// <summary>
    /// Меняем ability на мульти
    /// </summary>
    [RPC]
    public void Vehicle_ChangeAbility_MP(string ability, PhotonMessageInfo info)
    {
        _theAbility = BB_Customizer.instance.GetItemFromClass(ability);
        if (_theAbility != null)
        {
            _abilityUseCnt = _theAbility.GetComponent<BB_Ability_Base>().GetAbilityUseMax();
            _theAbilityDelayMax = _theAbility.GetComponent<BB_Ability_Base>()._abTimer;
            Vehicle_ReloadAbility();
        }
    }

    public int GetAbilityCnt()
    {
        return _abilityUseCnt;
    }

    /// <summary>
    /// Only the copy that is the global player acts, so the RPC reaching other clients changes
    /// nothing there. Its loadout comes from BB_LodoutData when present, which also needs
    /// BB_Customizer; otherwise it comes from BB_Customizer directly.
    /// </summary>
    [RPC]
    public void InitialtemsMpSendEvent_MP(string temp, PhotonMessageInfo info)
    {
        if (!_isGlobalPlayer)
        {
            return;
        }


        if (BB_LodoutData.instance == null)
        {
            Vehicle_SetPlayerItems(BB_Customizer.instance.Ship.gameObject,
                        BB_Customizer.instance.PrimaryWeapon.gameObject,
                        BB_Customizer.instance.SecondaryWeapon.gameObject,
                        BB_Customizer.instance.ShipMaterial.gameObject,
                        BB_Customizer.instance.Ability.gameObject);
        }
        else
        {
            if (BB_Customizer.instance != null)
            {
                Vehicle_SetPlayerItems(BB_LodoutData.instance.GetShip(),
                       BB_LodoutData.instance.GetPrimaryWeapon(),
                       BB_LodoutData.instance.GetSecondaryWeapon(),
                       BB_LodoutData.instance.GetMaterial(),
                       BB_LodoutData.instance.GetAbility());
            }
        }
    }

    public void InitialtemsMpSendEvent()
    {
        if (!isHangar)
        {
            if (photonView != null)
            {
                photonView.RPC("InitialtemsMpSendEvent_MP", PhotonTargets.All, new object[] { string.Empty });
            }
        }
        else
        {
            InitialtemsMpSendEvent_MP(string.Empty, null);
        }
    }

    /// <summary>
    /// Устанавливает итемы для плейера
    /// </summary>
    public void Vehicle_SetPlayerItems(GameObject Ship, GameObject Weapons, GameObject Missiles, GameObject Material, GameObject Ability)
    {
        if (!isHangar)
        {

            photonView.RPC("Vehicle_SetShip_MP", PhotonTargets.All, new object[] { Ship.name });
            photonView.RPC("Vehicle_WeaponSetPrimary_MP", PhotonTargets.All, new object[] { Weapons.name });
            photonView.RPC("Vehicle_WeaponSetSecondary_MP", PhotonTargets.All, new object[] { Missiles.name });

            if (Material != null)
            {
                photonView.RPC("Vehicle_ChangeMaterial_MP", PhotonTargets.All, new object[] { Material.GetComponent<BB_Item>().GetDBidx() });
            }
            photonView.RPC("Vehicle_ChangeAbility_MP", PhotonTargets.All, new object[] { Ability.name });

        }
        else
        {

            Debug.Log("Vehicle_WeaponSetPrimary(): Not hangar");
            Vehicle_SetShip_MP(Ship.name, null);
            Vehicle_WeaponSetPrimary_MP(Weapons.name, null);
            Vehicle_WeaponSetSecondary_MP(Missiles.name, null);

            if (Material != null)
            {
                Vehicle_ChangeMaterial_MP(Material.GetComponent<BB_Item>().GetDBidx(), null);
            }
            Vehicle_ChangeAbility_MP(Ability.name, null);
        }
    }

    public GameObject GetKillDir()
    {
        return KillRoot;
    }

    /// <summary>
    /// The three values travel packed into a single object array, which KillMessage_MP unpacks as
    /// IDs and weapon name.
    /// </summary>
    void KillMessage(int name, int killer, string weapon)
    {
        object[] args = { name, killer, weapon };
        photonView.RPC("KillMessage_MP", PhotonTargets.All, new object[] { args, string.Empty });
    }

    [RPC]
    public void KillMessage_MP(object[] args, string s, PhotonMessageInfo info)
    {
        if (_killLog != null)
            _killLog.LogKill(PhotonPlayer.Find((int)args[0]), PhotonPlayer.Find((int)args[1]), args[2].ToString());
    }

    /// <summary>
    /// SERVICE
    /// </summary>
    public void HitHighlight(GameObject damagedObject, float damage = 0f)
    {
        if (damagedObject != null)
        {

        }

        if (Hud.instance != null)
        {
            Hud.instance.HitTarget();
        }

        if (AircraftHud != null)
        {
            AircraftHud.OnHitTarget();
        }
    }

    public void ToogleHud()
    {
        if (!GetCameraOrientationMode() && Hud.instance != null)
        {
            Hud.instance.ToogleHudActive();
        }
    }

    #endregion


    /// <summary>
    /// A flying global player hands its pending kill rewards to BB_PlayerInfo when destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (_isGlobalPlayer)
        {
            if (!isHangar)
            {
                SaveReward();
            }
        }
    }

    public void SetChatBlock(bool isTrue)
    {
        control_chatBlock = isTrue;
    }

    public void ToogleChassing()
    {
        if (_ship != null)
        {
            _ship.LandingGear(!_ship.GetLandingGearStatus());
        }
    }

    /// <summary>
    /// Rebuilds both slot arrays from the VehWeapon components on the public weapon objects, for
    /// weapons placed on the prefab rather than spawned.
    /// </summary>
    public void SetupWeaponFromPublicList()
    {
        _primaryWeapons = new VehWeapon[PrimaryWeapons.Length];
        for (int z = 0; z < PrimaryWeapons.Length; z++)
        {
            _primaryWeapons[z] = PrimaryWeapons[z].GetComponent<VehWeapon>();
        }

        _secondaryWeapons = new VehWeapon[SecondaryWeapons.Length];
        for (int z = 0; z < SecondaryWeapons.Length; z++)
        {
            _secondaryWeapons[z] = SecondaryWeapons[z].GetComponent<VehWeapon>();
        }
    }

    public VehWeapon[] GetPrimaryWeapons()
    {
        return this._primaryWeapons;
    }

    public VehWeapon[] GetSecondaryWeapons()
    {
        return this._secondaryWeapons;
    }

    /// <summary>
    /// Passed to every primary Weapon_Fire call; null leaves the weapons on their own fire points.
    /// </summary>
    public void OverridePrimaryWeaponFirePosition(List<Transform> newPosition)
    {
        _overridePrimaryWeaponFirePosition = newPosition;
    }

    public bool CanDrawHud()
    {
        return !Vehicle_GetDeathStatus();
    }

    /// <summary>
    /// Mixes 70 percent boost and 30 percent throttle. For example, boost 1 and throttle 0.5 with a
    /// ship maximum of 1200 give 1020.
    /// </summary>
    public int GetVehicleSpeedInMetrics()
    {
        return (int)(((_forsageSpeed * 0.7f) + (_forwardSpeed * 0.3f)) * _ship._shipMetricsSpeedMax);
    }

    public float GetVehcileHeight()
    {
        float retVal = transform.position.y;
        if (_sceneBehaviour != null)
        {
            retVal += _sceneBehaviour.GetSceneHeightError();
        }
        return retVal;
    }

    /// <summary>
    /// Returns zero once landed. Otherwise it is the same units-per-second sum Vehicle_Forces moves
    /// by.
    /// </summary>
    public int GetSpeed()
    {
        return !landingComplete ? (int)(((this._forwardSpeed * this._ship.prop_forwardMax) + (this._forsageSpeed * this._ship.prop_forsageMax))) : 0;
    }

    Vector3 lastRealPosition = Vector3.zero;
    /// <summary>
    /// Owned or offline ships compute speed from their values. Other copies return ten times the
    /// distance moved since the previous call, so the result depends on call frequency, and the
    /// first call measures from the origin.
    /// </summary>
    public float GetRealSpeed()
    {
        if (photonView == null || photonView.isMine)
        {
            if (_ship == null)
            {
                return 0;
            }
            return _forwardSpeed * _ship.prop_forwardMax + (_controlMoveForsage == 1 ? _forsageSpeed * _ship.prop_forsageMax : 0.0f);
        }

        float distance = Vector3.Distance(transform.position, lastRealPosition) * 10f;
        lastRealPosition = transform.position;

        return distance;
    }

    #region Landing

    /// <summary>
    /// Clears landed and take-off flags, restores full landing engine, detaches from the mothership
    /// and resets Aero pitch to its default of 270 degrees.
    /// </summary>
    void ResetLanding()
    {
        landingComplete = false;
        landingUpping = false;
        LandingEngine = 1;

        transform.parent = null;

        Aero.transform.localRotation = Quaternion.Euler(LandingOrientDefaultX, 0, 0);
    }

    public void ReloadCamera()
    {
        if (cameraControl != null)
        {
            cameraControl.Shake(0, 0);
            cameraControl.SetTurnZ(0, 50);
        }
    }

    void OnLandingStart()
    {
        if (_ship.Chassing != null)
        {
            _ship.Chassing.Chassing = true;
        }
        if (_tileControl != null)
        {
            _tileControl.EnableTile = false;
        }
        if (_cameraAnimationControl != null)
        {
            _cameraAnimationControl.OnLandingStart();
        }
        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(false);
        }
    }

    void OnLandingEnd()
    {
        if (_ship.Chassing != null)
        {
            _ship.Chassing.Chassing = false;
        }
        if (_tileControl != null)
        {
            _tileControl.EnableTile = true;
        }
        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(true);
        }
    }

    /// <summary>
    /// Status true needs a mother with a landing way, since the aim point is its last waypoint and
    /// the approach point its first. cameraControl must be set. The old mothership's slot is freed
    /// before the new one is claimed. FOV drops to the default divided by 1.5, so 60 becomes 40.
    /// </summary>
    public void SetLandingProcess(Mothership mother, bool status = true)
    {
        Debug.Log("Call Landing: " + status);

        if (status)
        {
            OnLandingStart();
        }
        else
        {
            OnLandingEnd();
        }

        ReloadCamera();

        landingProcess = status;

        ResetLanding();

        if (LandingMothership != null)
        {
            LandingMothership.ClearMyLandedShip(this);
        }
        if (mother != null)
        {
            mother.SetLandingShip(!status ? null : this);
        }

        LandingMothership = mother;

        if (landingProcess)
        {
        }

        LandingTargetAim = !landingProcess ? null : mother.LandingWay.Last();
        LandingTargetTranslate = !landingProcess ? null : mother.LandingWay.First();

        cameraControl.FOvSet(!landingProcess ? cameraControl.GetFOvDef() : cameraControl.GetFOvDef() / 1.5f);
        cameraControl.Shake(10f, 0f);
        if (DogfightEnterSnd != null && landingProcess)
        {
            BB_AudioSys.instance.Play(DogfightEnterSnd, Camera.main.transform, 1f, 1f, true, false);
        }
        DepthOfField34 dof = Camera.main.GetComponent<DepthOfField34>();

        if (dof != null)
        {
            dof.enabled = landingProcess;
            dof.objectFocus = !landingProcess ? null : mother.transform;
        }

        if (_ship != null)
        {
            _ship.UsePushPoint();
        }

        if (StreakCmp != null)
        {
            StreakCmp.UseOverheavy();
        }
    }

    public float GetLandingSpeedOptimal()
    {
        return LandingSpeedOptimal;
    }

    private Vector3 landingTargetTranslateRef = Vector3.zero;
    float LandingOrientDefaultX = 270f;
    /// <summary>
    /// First the ship is smoothed toward the first waypoint until within 15 units, while turning
    /// toward the last. Then it flies forward under LandingEngine until within one unit of the
    /// last, where it parents to the mothership. Aero pitch eases from 250 at 100 or more units to
    /// 270 at contact; 50 units gives 260.
    /// </summary>
    public void UpdateLanding()
    {
        if (LandingTargetAim != null)
        {
            if (!landingComplete)
            {
                Quaternion landingRotation = Quaternion.LookRotation((LandingTargetAim.position) - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, landingRotation, Time.deltaTime * 1.5f);
                float landingDistance = Vector3.Distance(LandingTargetAim.position, transform.position);
                if (Aero != null)
                {
                    float o = Mathf.Clamp(landingDistance, 0, 100) / 100;
                    Aero.transform.localRotation = Quaternion.Euler(LandingOrientDefaultX - (20f * o), 0, 0);
                }
                if (landingDistance <= 1f)
                {
                    Debug.Log("Landed!");
                    if (GetSpeed() > LandingSpeedOptimal)
                    {
                    }
                    landingComplete = true;

                    if (LandingMothership != null)
                    {
                        _orient = LandingMothership.transform.rotation.eulerAngles;
                        transform.rotation = LandingMothership.transform.rotation;
                        transform.parent = LandingMothership.transform;
                        LandingMothership.SetLandedShip(this);
                    }

                    if (LandingCompleteSnd != null)
                    {
                        BB_AudioSys.instance.Play(LandingCompleteSnd, Camera.main.transform, 0.5f, 1f, true, false);
                    }
                    OnLandingComplete();
                }
            }
            else
            {
                // Once landed, Space, boost or forward starts the take-off once.
                if (Input.GetKeyDown((KeyCode.Space)) || this._controlMoveForsage == 1 || _controlMoveForward == 1)
                {
                    if (!landingUpping)
                    {
                        landingUpping = true;
                        OnLandingUp();
                    }
                }
                if (landingUpping)
                {
                    if (Aero != null)
                    {
                        float o = Mathf.Clamp(Vector3.Distance(LandingTargetAim.position, transform.position), 0, 100) / 100;
                        Aero.transform.localRotation = Quaternion.Euler(LandingOrientDefaultX - (20f * o), 0, 0);
                    }
                }
            }
        }

        if (LandingTargetTranslate != null)
        {
            transform.position = Vector3.SmoothDamp(transform.position, LandingTargetTranslate.position, ref landingTargetTranslateRef, LandingSmoothTranslateToFirts, 999f, Time.deltaTime);
        }
        else
        {
            //accurate if alredy in landing
            if (landingComplete)
            {
                // Landed, the engine factor falls to 0 at LandingSmoothEngineDown per second,
                // about 3.3 seconds at 0.3. During take-off it rises back to 1.
                LandingEngine = !landingUpping ?
                    Mathf.MoveTowards(LandingEngine, 0f, LandingSmoothEngineDown * Time.deltaTime) :
                    Mathf.MoveTowards(LandingEngine, 1f, LandingSmoothEngineDown * Time.deltaTime);
            }
            if (LandingEngine > 0f)
            {
                //move front speed
                float speed = Mathf.Abs(_ship.prop_forwardMax * _forwardSpeed + _ship.prop_forwardMax * _forsageSpeed);
                transform.position += transform.forward * (Mathf.Clamp(speed, _ship.prop_forwardMax, 99) * LandingEngine) * Time.deltaTime;
            }
        }

        // Pressing C during the approach aborts it and blocks new landings for two seconds.
        if (GetLandingProcess() && !GetLandingComplete() && !GetLandingUppinge())
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                SetLandingProcess(LandingMothership, false);
                SetLandingTimeBlock();
            }
        }

        if (LandingTargetTranslate == null)
        {
            return;
        }
        float landingDistance1 = Vector3.Distance(LandingTargetTranslate.position, transform.position);
        if (landingDistance1 < 15f)
        {
            Debug.Log("Attaching complete");
            LandingTargetTranslate = null;
        }
    }

    /// <summary>
    /// Restores move effects and turns off the orbit camera. ReleaseLanding runs six seconds later.
    /// </summary>
    void OnLandingUp()
    {
        //show effect

        cameraControl.FOvSet(cameraControl.GetFOvDef() / 1.5f);
        cameraControl.Shake(10f, 0f);
        if (DogfightEnterSnd != null && landingProcess)
        {
            BB_AudioSys.instance.Play(DogfightEnterSnd, Camera.main.transform, 1f, 1f, true, false);
        }
        DepthOfField34 dof = Camera.main.GetComponent<DepthOfField34>();
        if (dof != null)
        {
            dof.enabled = false;
            dof.objectFocus = null;
        }
        if (StreakCmp != null)
        {
            StreakCmp.UseOverheavy();
        }
        Invoke("ReleaseLanding", 6f);
        cameraControl.StateOrbitCamera(transform, false);
        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(true);
        }
    }

    /// <summary>
    /// The local rotation is read before SetLandingProcess detaches the ship, and becomes the new
    /// _orient. The radar is turned back on.
    /// </summary>
    void ReleaseLanding()
    {

        Quaternion airplaneOrientation = transform.localRotation;

        SetLandingProcess(null, false);
        Vector3 eulerAngles = Quaternion.identity.eulerAngles;
        if (LandingMothership != null)
        {
            eulerAngles = LandingMothership.transform.rotation.eulerAngles;
        }
        else
        {
            Debug.LogError("Mother is null");
        }
        _orient = airplaneOrientation.eulerAngles;
        OnLandingEnd();
        if (_radarSystem != null)
        {
            _radarSystem.enabled = true;
        }
    }

    /// <summary>
    /// Landing repairs to full health, reloads ammo and abilities, grants the "Landing" reward and
    /// switches off the radar. FOV widens to 1.4 times the default because landingProcess is still
    /// set.
    /// </summary>
    void OnLandingComplete()
    {
        if (cameraControl != null)
        {
            if (_cameraAnimationControl != null)
            {
                _cameraAnimationControl.OnLandingEnd();
            }
            DepthOfField34 dof = cameraControl.GetComponent<DepthOfField34>();
            if (dof != null)
            {
                dof.enabled = false;
                dof.objectFocus = null;
            }
            cameraControl.AssignLook(transform);
            cameraControl.FOvSet(!landingProcess ? cameraControl.GetFOvDef() : cameraControl.GetFOvDef() * 1.4f);
        }

        if (_fireable != null)
        {
            _fireable.Repair((int)_fireable.GetHealthMax());
        }
        Vehicle_ReloadAllAmmo();
        Vehicle_ReloadAbility();
        Vehicle_ReloadShipAbility();
        cameraControl.Shake(10f, 0f);
        if (_rewardTracker != null)
        {
            _rewardTracker.AddReward("Landing", 1);
        }
        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(false);
        }
        if (_radarSystem != null)
        {
            _radarSystem.enabled = false;
        }
    }

    /// <summary>
    /// A mothership is offered for landing within 100 units of its first waypoint, unless a landing
    /// is already running or blocked or a roll is requested. _landingDetected ends up holding the
    /// result for the last mothership. _landingPresed is a one-shot request cleared after the loop.
    /// </summary>
    void CheckMotherships()
    {
        if (!theMothership.Any())
        {
            return;
        }
        foreach (Mothership mot in theMothership)
        {

            _landingDetected = Vector3.Distance(mot.LandingWay.First().transform.position, transform.position) < 100f && !GetLandingProcess() && !landingBlock && _controlRollStates == 0;
            mot.SetLandingDetected(!_landingDetected ? null : this);

            if (!_landingDetected)
            {
                continue;
            }

            if (Input.GetKeyDown(KeyCode.C) || _landingPresed)
            {
                SetLandingProcess(mot);
            }
        }
        if (_landingPresed)
        {
            _landingPresed = false;
        }
    }

    /// <summary>
    /// Skips the approach: marks the ship as landed on the mothership, snaps it to point and
    /// parents it. cameraControl must be set, since StateOrbitCamera is called before the null
    /// check.
    /// </summary>
    public void FastLandingToMothership(Mothership mothership, Transform point, bool enableOrbitCamera = true)
    {
        LandingMothership = mothership;
        LandingTargetAim = LandingMothership.LandingWay.Last();
        landingProcess = true;
        landingComplete = true;

        UpdateChassingStateFast(true, LandingTargetAim.position, false);

        transform.position = point.position;
        transform.rotation = point.rotation;

        transform.parent = mothership.transform;

        if(enableOrbitCamera)
            cameraControl.StateOrbitCamera(transform, true);

        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(false);
        }
        if (_radarSystem != null)
        {
            _radarSystem.enabled = false;
        }
    }

    [Range(1f, 100f)]
    public float LandingSpeedOptimal = 30f;
    [HideInInspector]
    public Mothership LandingMothership;
    public AudioClip DogfightEnterSnd;
    public AudioClip LandingCompleteSnd;
    [HideInInspector]
    public Transform LandingTargetAim;
    [HideInInspector]
    public Transform LandingTargetTranslate;

    /// <summary>
    /// landingProcess covers both the approach and time on deck. landingComplete marks contact,
    /// landingUpping marks take-off, and landingBlock stops CheckMotherships from starting a
    /// landing.
    /// </summary>
    bool landingProcess;
    bool landingBlock;
    bool landingComplete;
    bool landingUpping;

    public bool GetLandingComplete()
    {
        return landingComplete;
    }

    public bool GetLandingUppinge()
    {
        return landingUpping;
    }

    public bool GetLanding()
    {
        return GetLandingProcess() || GetLandingUppinge() || GetLandingComplete();
    }

    /// <summary>
    /// With useTime false the block stays until UnlockLandingBlock is called.
    /// </summary>
    public void SetLandingTimeBlock(bool useTime = true)
    {
        landingBlock = true;
        // if sets false it lock changed
        if (useTime)
        {
            Invoke("UnlockLandingBlock", 2f);
        }
    }

    public void UnlockLandingBlock()
    {
        landingBlock = false;
    }

    public bool GetLandinBlock()
    {
        return landingBlock;
    }

    public bool GetLandingProcess()
    {
        return this.landingProcess;
    }

    [HideInInspector]
    public List<Mothership> theMothership;
    [Range(0.1f, 1f)]
    public float LandingSmoothTranslateToFirts = 0.35f;
    [Range(0.1f, 1f)]
    public float LandingSmoothEngineDown = 0.3f;
    /// <summary>
    /// Multiplier from 0 to 1 on forward motion during landing. ResetLanding sets it to 1.
    /// </summary>
    float LandingEngine = 1;
    [HideInInspector]
    public bool _landingPresed;
    [HideInInspector]
    public bool _landingDetected;

    #endregion

    /// <summary>
    /// True while primary fire is held and primary slot 1 is not overheated.
    /// </summary>
    public bool IsFiring()
    {
        return _controlFirePrimary && !Vehicle_GetPrimaryOverheatState();
    }

    bool _isObserver;
    /// <summary>
    /// Inside a room and outside the main menu, the getter reloads the cached value from the
    /// owner's "observer" property whenever that key exists. Update and Vehicle_WeaponControl read
    /// it every frame. The setter stores the value and starts the observer switch.
    /// </summary>
    public bool IsObserver
    {
        get
        {
            if (PhotonNetwork.room != null && !Utilities.IsMainMenu())
            {
                bool result = _isObserver;
                if (photonView != null && photonView.owner != null && photonView.owner.customProperties.ContainsKey("observer"))
                {
                    result = (bool)photonView.owner.customProperties["observer"];
                    _isObserver = result;
                }
            }

            return _isObserver;
        }
        set
        {
            _isObserver = value;
            
            OnObserveChanged();
        }
    }

    /// <summary>
    /// The global player cannot enter or leave observer mode unless an ObserverBehaviour can start
    /// a kill camera. In that case a message is shown and the cache is reset to false. Otherwise
    /// ChangeObserver runs on all clients.
    /// </summary>
    void OnObserveChanged()
    {
        if (_isGlobalPlayer)
        {
            ObserverBehaviour obs = FindObjectOfType<ObserverBehaviour>();
            if (obs == null || !obs.CanStartKillCam())
            {
                MainMenuUiMessageBox mb = FindObjectOfType<MainMenuUiMessageBox>();
                if (mb != null)
                {
                    mb.ShowMessageBox(ScriptLocalization.Get("WARNING"), "Cant start observer, playes list is empty", MainMenuUiMessageBoxType.Message);
                }

                _isObserver = false;
                return;
            }
        }

        gameObject.GetPhotonView().RPC("ChangeObserver", PhotonTargets.All);
    }

    /// <summary>
    /// Every client hides or shows the ship. The global player's copy also ends any landing,
    /// switches its collider, weapons, effects, HUD and camera, and starts or stops observing. It
    /// then publishes "observer" through networkHash so other clients' getters pick it up;
    /// networkHash must be set by Hashtable_Init.
    /// </summary>
    [RPC]
    void ChangeObserver()
    {
        ObserverBehaviour obs = FindObjectOfType<ObserverBehaviour>();
        Vehicle_TargetControl_DeleteMeFromTargets();
        RenderStatus(!IsObserver);

        if (_isGlobalPlayer)
        {
            //drop landing if observer
            if (GetLandingProcess() || GetLandingComplete() || GetLandingUppinge())
            {
                SetLandingProcess(null, !IsObserver);
            }
            gameObject.collider.enabled = !IsObserver;

            Vehicle_FlushWeapons();
            Vehicle_StreakFxEnable(!IsObserver);
            if (Hud.instance != null)
            {
                Hud.instance.SetEnableDraw(IsObserver, IsObserver, false);
            }
            if (CameraControl.instance != null)
            {
                CameraControl.instance.gameObject.SetActive(!IsObserver);
            }
            if (obs != null)
            {
                if (IsObserver)
                {
                    obs.NextPlayerObserver();
                }
                else
                {
                    obs.StopObserve();
                }
            }
            HudSystem.IsObserver = IsObserver;
            if (!networkHash.ContainsKey("observer"))
            {
                networkHash.Add("observer", IsObserver);
            }
            else
            {
                networkHash["observer"] = IsObserver;
            }
            PhotonNetwork.player.SetCustomProperties(networkHash);
        }
    }

    public void BlockFire()
    {
        BlockingFire(true);
    }

    public void UnBlockFire()
    {
        BlockingFire(false);
    }

    /// <summary>
    /// Reads the room-wide "block" property, so a block stops firing for every client in the room.
    /// Outside a room, or with no key, firing is allowed.
    /// </summary>
    public bool IsBlockedFire()
    {
        if (PhotonNetwork.room != null)
        {
            Hashtable ht = PhotonNetwork.room.customProperties;
            if (ht.ContainsKey("block"))
            {
                bool value = (bool)ht["block"];
                return value;
            }
        }

        return false;
    }

    /// <summary>
    /// Needs to be in a room, since the room's properties are read and written without a check. The
    /// flag is added on first use and updated after that.
    /// </summary>
    public void BlockingFire(bool block = true)
    {
        Hashtable ht = PhotonNetwork.room.customProperties;
        if (ht.ContainsKey("block"))
        {
            ht["block"] = block;
        }
        else
        {
            ht.Add("block", block);
        }
        PhotonNetwork.room.SetCustomProperties(ht);
    }
}
