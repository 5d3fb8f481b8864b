/*
 * Moves a fired projectile each frame, steers it toward a target when guidance is on, detects hits
 * with short raycasts, and applies damage and effects when its lifetime ends. The launcher calls
 * SetProjectileInfo to hand over shooter, weapon, targets and damage range. Start then orients the
 * shot, optionally toward a computed intercept point, and drop-down launches fall attached to the
 * vehicle until an activation delay passes. Hit and Detonate never apply damage themselves: they
 * record what was struck and force _timeToLive negative. The next FixedUpdate then handles damage,
 * end effects, radius damage, spewer spawning and destruction in one place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Black Bird/Game/Bullet")]
public class WeapBullet : MonoBehaviour
{
    /// <summary>
    /// VERTICALLY makes guided shots pitch away for a computed delay before they turn toward the
    /// target (see CalculateDistanceForVerticallyWeapon and Update).
    /// </summary>
    public ProjectileFlyBehaviour FlyBehaviour;

    [Header("Launch type: forward - launch forward, drop down - missile stealth")]
    public ProjectilLaunchType LaunchType;

    [Header("Spewer effect")] 
    public GameObject SpewerBullet;
	[Range(0, 20)] public int SpewerCount;
    public bool AutoCalculateSpewerDamage = true;

	[Header("TV Camera (Need link it)")]
	public WeapBulletTVCamera _tvCamera;

    /// <summary>
    /// Weapon and Vehicle are set by SetProjectileInfo; a null Vehicle is treated as a shot without
    /// a player vehicle, which changes how damage is routed in FixedUpdate.
    /// </summary>
    public VehWeapon Weapon;
    public VehShip Vehicle;
    
    public GameObject EngineFlare;
    public GameObject Trail;
    public GameObject _BulletEndEffect;
    public GameObject _BulletWaterEndEffect;
    public GameObject _BulletScorch;

    [Range(0f, 1000f)] public float RadiusDamageDistance; //Модификатор радиуса взрыва
    public float _lauchSpear; //Рандомный угол по вертикали и горизонтали
    /// <summary>
    /// Only entries 0 and 1 are read, and Random.Range between them is rolled for each damage
    /// event; SetProjectileInfo overwrites both.
    /// </summary>
    public float[] _bulletDamage = {20.0f, 20.0f}; //Рандомный урон (мин, макс)
    public float _activateTime = 1.2f; //Время до полной активации ракеты. оставить 0 для мгновенной активации
    public float _bulletSpeed = 40f;
    public float _bulletRadius = 1f;
    /// <summary>
    /// Counts down in FixedUpdate, and any negative value triggers the expiry path, which is why
    /// Detonate sets it to -1.
    /// </summary>
    public float _timeToLive = 30f;
    public float _trailDestroyDelay = 3f;
    public float _scorchDestroyDelay = 10f;
    /// <summary>
    /// Ramps from 0 toward 3 at 3 per second once a target point exists, so steering starts weak
    /// and reaches full strength after about a second.
    /// </summary>
    private float _bulletGuidanceMlt = 0.0f;

    [Header("Use with Forward shoot - 1 = 100%, 0 - 0% accuracy")] 
    public float _interceptPointFactor =1f;
    public float _bulletSpiralRamp = 8f;
    public bool BulletSkipAero = false; //Не производить расчет столкновений с самолетами
    public bool _bulletGuidance = false; //Самоведение - true
    public bool _forvardShoot = false; //Использовать упреждение залпа при запуске
    public bool _bulletGuidanceOnInit = false; //Самонаведение сразу после запуска
    public bool RandomRotateOnStart = true; //Случайный поворот направления полета при запуске
    public bool _bulletSpiral = false;

    public bool _bulletAutodetonate = false; //Автоподрыв при потере цели во время наведении
    public bool _bulletDistanceDetonate = false; //Автоподрыв при приближении к цели
    public float _bulletDistanceDetonateRadius = 10f; //Радиус автоподрыва при приближении к цели
    public bool _bulletDetonateOnExpired = false; //Автоподрыв по истечении времени жизни снаряда

    /// <summary>
    /// Hit state is written by Hit and Detonate and read only when the lifetime expires.
    /// </summary>
    private bool _Hit = false;
    private FireableObjects _hitedObject;
    private GameObject _hitedGameObject;

    public VehicelTargetibles Targetibles;
     private VehShip _targetingVehicle;
	/// <summary>
	/// Fallback aim point when there is no target; it stays Vector3.zero if the launch raycast hits
	/// nothing, and Update treats a zero point as no target.
	/// </summary>
	private Vector3 _verticallyGuidancePoint = Vector3.zero;
    /// <summary>
    /// Seconds of pitching before VERTICALLY guidance starts steering; keeps its default of 1 when
    /// no distance could be measured.
    /// </summary>
    private float _verticallyDelay = 1f;

    private float _fireRange;
    private PhotonPlayer playerHited;

    private Vector3 last_trgpos = new Vector3();
    private string weaponName;

    /// <summary>
    /// Cleared by Hit when the struck fireable can't be hit, which stops steering for the rest of
    /// the flight.
    /// </summary>
    private bool _bulletGuidanceActivated = true;
    public float _bulletGuidanceSpeed = 0.1f;
    private float _gravityVelocity;
	private bool _isActivated = true;
	public bool _optimized = true;
	
	/// <summary>
	/// The setter always runs OnActivateUpdated, so visuals and parenting follow the flag; assign
	/// through the property, not the field.
	/// </summary>
	private bool IsActivated
	{
		get { return _isActivated; }
		set
		{
			_isActivated = value;
			OnActivateUpdated(_isActivated);
		}
	}

    void Awake()
    {
        Projectile_CalculateFireRange();
    }

    // Use this for initialization
    void Start()
    {
        if (Trail != null)
        {
            // The trail is instanced only for unoptimized vehicles, unoptimized bullets or guided
            // shots; otherwise the prefab reference is cleared so OnActivateUpdated and expiry see
            // no trail.
            if ((Vehicle != null && !Vehicle._Optimize) || !_optimized || _bulletGuidance)
            {
                // The prefab reference is replaced by its instance, parented so it follows the
                // projectile.
                Trail = Instantiate(Trail, transform.position, transform.rotation) as GameObject;
                if (Trail != null)
                    Trail.transform.parent = transform;
            }
            else
            {
                Trail = null;
            }
        }

	    switch (LaunchType)
		{
			case ProjectilLaunchType.DROPDOWN:
				// Drop-down launches start inactive, parented to the vehicle with trail and flare
				// hidden, until the Acivate coroutine finishes.
				PrepareActivated();
				break;
			default:
				break;
		}

        //Если ракета с самонаведением, выпущена без предварительного позиционирования
        if (Vehicle != null && Targetibles != null && Targetibles.Target != null && _bulletGuidanceOnInit) //Самонаведение
        {
            Vector3 targetdir = Vector3.zero;
            //Простой метод наведения выпуска у самолетов
            if (_forvardShoot) //Испльзовать точку перехвата при наведении
            {
                targetdir = Targetibles.Target.transform.position;

	            var targetP = Targetibles.Target.transform.position;
	            var shooterP = Vehicle.transform.position;
	            // Target velocity is taken as its forward direction times its reported speed; a
	            // target without VehShip counts as stationary, so the intercept equals its current
	            // position.
	            var targetV = Targetibles.Target.transform.forward *
	                          (!Targetibles.Target.GetComponent<VehShip>()
		                          ? 0
		                          : Targetibles.Target.GetComponent<VehShip>().GetRealSpeed());
	            // The projectile inherits no speed from the launcher, so the meeting point is reckoned
	            // without the shooter's velocity.
	            var shooterV = Vector3.zero;
	            // Example: target 100 units ahead crossing at 30 units per second, bullet speed
	            // 40, factor 1; the intercept time is about 3.78 s, so the aim point lies about
	            // 113 units to the side of the target.
	            var intercept = FirstOrderIntercept(shooterP, shooterV, _bulletSpeed, targetP, targetV, _interceptPointFactor);
	            
	            targetdir = intercept;

            }
            else
                targetdir = Targetibles.Target.transform.position;

            // Aiming happens before the random rotation below, so spread is applied on top of the
            // aimed direction.
            transform.LookAt(targetdir);
        }

        //Случайный поворот при запуске
        if (RandomRotateOnStart)
            transform.Rotate(Random.Range(-_lauchSpear, _lauchSpear), Random.Range(-_lauchSpear, _lauchSpear),
                Random.Range(-180f, 180f));

		// Runs after orientation because the no-target fallback raycasts along the final forward
		// direction.
		CalculateDistanceForVerticallyWeapon();
    }

	private void PrepareActivated()
	{
		IsActivated = false;
		StartCoroutine(Acivate());
	}

	private void OnActivateUpdated(bool activated)
	{
		if (Trail != null)
			Trail.gameObject.SetActive(activated);

		if (EngineFlare != null)
			EngineFlare.gameObject.SetActive(activated);

		// While inactive the projectile rides as a child of the vehicle; on activation it is
		// unparented so Update moves it in world space.
		if (Vehicle != null)
			transform.SetParent(activated ? null : Vehicle.transform);
	}
	
	private IEnumerator Acivate()
	{
		yield return new WaitForSeconds(_activateTime);
		IsActivated = true;
	}

	private void CalculateDistanceForVerticallyWeapon()
	{
		switch (FlyBehaviour)
		{
			case ProjectileFlyBehaviour.VERTICALLY:
				Vector3 maxDist = Vector3.zero;
				if (Targetibles != null && Targetibles.Target != null)
				{
					maxDist = Targetibles.Target.transform.position;
				}
				else
				{
					Vector3 fwd = transform.TransformDirection(Vector3.forward);
					RaycastHit hit;
					if (Physics.Raycast(transform.position, fwd, out hit))
						if (hit.collider != null)
						{
							_verticallyGuidancePoint = hit.point;
							maxDist = _verticallyGuidancePoint;
						}
				}

				// A zero point means neither a target nor a raycast hit was found.
				if (maxDist != Vector3.zero)
				{
					var dist = Vector3.Distance(maxDist, transform.position);

					if (_bulletSpeed > 0)
						_verticallyDelay = dist/_bulletSpeed/3;
				}

				break;
			default:
				break;
		}
	}

	private void UpdateNotActivated()
	{
		// The fall speed grows by 2.4 units per second each second and moves localPosition, so the
		// drop is relative to the vehicle it is parented to.
		_gravityVelocity += 2.4f * Time.deltaTime;
		
		transform.localPosition += new Vector3(0, -_gravityVelocity, 0) * Time.deltaTime;
	}


    // Update is called once per frame
    void Update()
    {
	    if (!IsActivated)
	    {
		    UpdateNotActivated();
		    // Returning here skips guidance and forward motion, so an inactive projectile only
		    // drops.
		    return;
	    }
	    
        if (_bulletGuidance && _bulletGuidanceActivated)
        {
            // A per-frame Slerp fraction; it is zero while _bulletGuidanceMlt is still 0, so the
            // first steering frame turns nothing.
            float guidance_speed = Time.deltaTime * _bulletGuidanceSpeed * _bulletGuidanceMlt;
            bool update_position = true;
	        switch (FlyBehaviour)
	        {
		        case ProjectileFlyBehaviour.VERTICALLY:
			        if (_verticallyDelay > 0)
			        {
				        update_position = false;
				        _verticallyDelay -= Time.deltaTime;
				        // Rotates about the local x-axis at 25 degrees per second, and no target
				        // tracking happens until the delay runs out.
				        this.transform.Rotate(-Vector3.right * Time.deltaTime * 25);
			        }
			        break;
		        default:
			        break;
	        }


            if (update_position)
            {
                Vector3 targDirection = _verticallyGuidancePoint;

                if (Targetibles != null && Targetibles.Target != null)
                {
                    // A live target overrides the fallback point every frame.
                    targDirection = Targetibles.Target.transform.position;
                }


                if (targDirection == Vector3.zero)
                {
                    // Detonate marks a hit without recording an object, so expiry applies no
                    // direct damage and plays no hit effect.
                    if (_bulletAutodetonate)
                        Detonate();
                }
                else
                {
                    if (_bulletGuidanceMlt < 3f)
                        _bulletGuidanceMlt += Time.deltaTime * 3f;
                    // At 60 fps with speed 0.1 and multiplier 3, each frame closes about 0.5% of
                    // the remaining angle, giving a gradual turn.
                    this.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targDirection - transform.position),
                        guidance_speed);
                }
            }
        }

        if (_bulletSpiral)
        {
            // The offset uses the global Time.time, so all spiralling projectiles share phase;
            // with ramp 8 the sideways speed peaks at 7.5 units per second.
            transform.position += transform.up * (Mathf.Sin(Time.time) / _bulletSpiralRamp * 60f * Time.deltaTime);
            transform.position += transform.right * (Mathf.Cos(Time.time) / _bulletSpiralRamp * 60f * Time.deltaTime);
        }

        // Forward motion comes after guidance, so it uses the rotation just updated.
        transform.position += transform.forward*_bulletSpeed*Time.deltaTime;
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate Time.deltaTime returns the fixed step, so lifetime counts in physics
        // time.
        _timeToLive -= Time.deltaTime;


        if (_timeToLive < 0)
        {
            //ЭФФЕКТ ПОПАДАНИЯ и повреждение
            if (_Hit)
            {
                // Suppresses the generic end effect when the local player's own object was hit.
                bool isGlobalPlayerHit = false;
                if(_hitedObject != null)
                if(_hitedGameObject != null && GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
                    isGlobalPlayerHit = _hitedGameObject == GameMode.instance.GlobalPlayer.gameObject;

                // Damage is applied only when there is no vehicle, the vehicle is the local
                // player, or it isn't a network player; otherwise this instance only plays
                // effects.
                if (Vehicle == null || Vehicle != null && Vehicle._isGlobalPlayer || (Vehicle != null && !Vehicle._isNetPlayer))
                {
                    if (_hitedObject != null)
                    {
                        float damage = Random.Range(_bulletDamage[0], _bulletDamage[1]);
                        // Objects with a PhotonView take damage through VehShip calls; others
                        // receive an AddDamage message.
                        if (_hitedGameObject.GetComponent<PhotonView>() != null) //Цель AI или игрок
                        {
                            if (Vehicle == null) //AI - стреляет по камазам или машинам в login room
                            {
                                // Without a shooter vehicle, damage reaches only a local or
                                // non-network VehShip.
                                var veh = _hitedGameObject.GetComponent<VehShip>();

                                if (veh != null && (veh._isGlobalPlayer || !veh._isNetPlayer))
                                    veh.NetworkDamageHim(_hitedGameObject, damage, weaponName);
                            }
                            else if (Vehicle.IsAIPlayer())
                            {
                                // AI shooters apply damage directly through DamageMe with a
                                // four-entry array: damage, two zeros and the weapon name.
                                object[] obj = new object[4];
                                obj[0] = damage;
                                obj[1] = 0;
                                obj[2] = 0;
                                obj[3] = weaponName;

                                VehShip veh = _hitedGameObject.GetComponent<VehShip>();
                                if (veh != null)
                                    veh.DamageMe(obj, string.Empty, null);
                            }
                            else
                            {
                                Vehicle.NetworkDamageHim(_hitedGameObject, damage, weaponName); //Сообщение через сервер RPC
                                Vehicle.HitHighlight(_hitedGameObject, damage);
                            }

                            
                        }
                        else
                            _hitedObject.SendMessage("AddDamage", damage);
                        
                    }
                }

                if (_hitedGameObject != null)
                {
                    // Water hits spawn the water effect rotated -90 degrees about x; other hits
                    // use the generic effect in the projectile's rotation.
                    switch (_hitedGameObject.tag)
                    {
                        case "Water":
                            if (_BulletWaterEndEffect != null)
                                Instantiate(_BulletWaterEndEffect, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                            break;
                        default:
                            if (_BulletEndEffect != null && !isGlobalPlayerHit)
                                Instantiate(_BulletEndEffect, transform.position, transform.rotation);
                            break;
                    }
                }
                 
            }
            else
            {
                // An expiry without a hit shows an explosion only when _bulletDetonateOnExpired is
                // set.
                if(_bulletDetonateOnExpired && _BulletEndEffect != null)
					Instantiate(_BulletEndEffect, transform.position, transform.rotation);
            }

            // Radius damage is checked on every expiry, hit or not.
            CheckRadiusDamage();

            //ЭФФЕКТ ДРОБОВОГО ВЗРЫВА
            if (SpewerBullet != null && SpewerCount > 0)
            {
                for (int i = 0; i < SpewerCount; i++)
                {
                    GameObject go = Instantiate(SpewerBullet, transform.position, transform.rotation) as GameObject;
                    WeapBullet bullet = go.GetComponent<WeapBullet>();
                    if (bullet != null && Weapon != null)
                    {
                        BB_Item bbItem = Weapon.GetComponent<BB_Item>();
                        // With auto damage the parent's range is split evenly: 20 to 40 with 4
                        // spewers gives each 5 to 10.
                        float _dmg1 = AutoCalculateSpewerDamage ? _bulletDamage[0] / SpewerCount : bullet._bulletDamage[0];
                        float _dmg2 = AutoCalculateSpewerDamage ? _bulletDamage[1] / SpewerCount : bullet._bulletDamage[1];
                        // Spawned pieces inherit shooter, weapon and targets; passing false turns
                        // off launch-time aiming for them when the shooter is the local player.
                        bullet.SetProjectileInfo(Vehicle, Weapon, Targetibles, _dmg1, _dmg2, bbItem.GetItemName(), false);
                    }
                }
            }

            
            
            if (Trail != null)
            {
                if(Trail.activeInHierarchy)
                {
                    // Detaching the trail before the projectile is destroyed lets it linger for
                    // _trailDestroyDelay seconds.
                    Trail.transform.SetParent(null);
                    Destroy(Trail, _trailDestroyDelay);
                }
            }

            Destroy(gameObject);
        }
        else
        {
            //Если ведущая ракета с автоподрывом
            if (Vehicle != null && _bulletDistanceDetonate)
                if (Vehicle._isGlobalPlayer || _bulletGuidance)
                    if (Targetibles != null && Targetibles.Target != null &&
                        Vector3.Distance(Targetibles.Target.transform.position, transform.position) < _bulletDistanceDetonateRadius)
                    {
                        // Proximity fuse: within _bulletDistanceDetonateRadius of the target, Hit
                        // runs as if the target were struck, with an empty RaycastHit.
                        FireableObjects fireable = Targetibles.Target.GetComponent<FireableObjects>();
                        Hit(fireable, Targetibles.Target.gameObject, new RaycastHit());
                    }

            //Creating a raytrace, bullets visualization

            if (Vehicle == null || (Vehicle != null && !Vehicle._Optimize))
            {
                RaycastHit hit = new RaycastHit();
                // The ray reaches _bulletSpeed/20 ahead, the distance covered in 0.05 s; at speed
                // 40 that is 2 units.
                if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, _bulletSpeed/20f))
                {
                    Hit(hit.collider.gameObject.GetComponent<FireableObjects>(), hit.collider.gameObject, hit);
                }
            }
        }
    }

    /// <summary>
    /// Only the local player's shots deal radius damage. Every Player except this object is
    /// scanned, and dead or non-VehShip ones are skipped, as are those beyond the radius, teammates
    /// and those whose line of sight is blocked.
    /// </summary>
    private void CheckRadiusDamage()
    {
        //Radius damage
        if (RadiusDamageDistance > 0 && Vehicle != null && Vehicle._isGlobalPlayer)
        {
            {


                Player[] players = FindObjectsOfType(typeof (Player)) as Player[];

                if (players != null)
                {
                    foreach (Player plyer in players)
                    {
                        if (plyer.gameObject != gameObject)
                        {
                            VehShip vehship = plyer.gameObject.GetComponent<VehShip>();
                            if (vehship == null || vehship.Vehicle_GetDeathStatus())
                                continue;

                            float Dist = Vector3.Distance(transform.position, plyer.transform.position);
                            if (Dist > RadiusDamageDistance)
                                continue;
                            PhotonView photonView = plyer.gameObject.GetPhotonView();
	                        if (photonView != null)
                            {
                                PhotonPlayer PlrOwner = PhotonPlayer.Find(photonView.ownerId);
                                // Teammates are recognised by the owner's "team" custom property
                                // matching the shooter pilot's team.
                                if (PlrOwner != null && PlrOwner.customProperties.ContainsKey("team") &&
                                    (int) PlrOwner.customProperties["team"] == Vehicle.Pilot.Plyer_GetTeam())
                                    continue;
                            }

                            RaycastHit hit = new RaycastHit();

                            // The ray has no length limit; if something else is hit first the
                            // player is shielded, and if nothing is hit damage still applies.
                            if (Physics.Raycast(new Ray(transform.position, plyer.transform.position - transform.position),
                                out hit))
                            {
                                if (hit.collider.gameObject != plyer.gameObject)
                                    continue;
                            }

                            // Damage falls linearly with distance: radius 50 and distance 10 give
                            // 0.8 of a rolled value, then halved if the target can't be hit.
                            float damage = Mathf.Abs(1 - (1/RadiusDamageDistance)*Dist)*
                                           Random.Range(_bulletDamage[0], _bulletDamage[1]);
                            if (vehship._fireable != null && vehship._fireable.GetCantHit())
                                damage *= 0.5f;

	                        Vehicle.NetworkDamageHim(plyer.gameObject, damage, weaponName);
	                        Vehicle.HitHighlight(plyer.gameObject, damage);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Must run before Start for targets and guidance settings to affect launch aim; calling it
    /// right after Instantiate, as the spewer loop does, achieves that.
    /// </summary>
    public void SetProjectileInfo(VehShip _Vehicle = null, VehWeapon _Weapon = null, VehicelTargetibles targ = null,
        float dmg1 = 0f, float dmg2 = 0f, string weaponN = "", bool guidanceOnInit = true)
    {
        Weapon = _Weapon;
        Vehicle = _Vehicle;
        Targetibles = targ;

        if (Targetibles != null && Targetibles.Target != null)
            _targetingVehicle = Targetibles.Target.GetComponent<VehShip>();

        // Guided shots register with the target's alert detector.
        if (_bulletGuidance && _targetingVehicle != null)
        {
            AircraftAlertDetector alertDetector = _targetingVehicle._alertDetector;
            if (alertDetector != null)
                alertDetector.AddAlert(this);
        }

        // The inspector damage range is overwritten even by the default zeros, so callers need to
        // pass damage.
        _bulletDamage[0] = dmg1;
        _bulletDamage[1] = dmg2;
        weaponName = weaponN;
        
        // Only the local player's shots take guidanceOnInit; others keep the prefab setting.
        if (Vehicle != null && Vehicle._isGlobalPlayer)
            _bulletGuidanceOnInit = guidanceOnInit;

        if (_tvCamera != null && _Vehicle != null && _Vehicle._isGlobalPlayer) {
			_tvCamera.Initialize ();
        }
    }


    private void Projectile_CalculateFireRange()
    {
    }


    public float Projectile_GetFirePower()
    {
        // Mean of the damage range, e.g. 20 and 40 give 30.
        return (_bulletDamage[0] + _bulletDamage[1]) / 2f;
    }

    public float Projectile_GetFireRange()
    {
        // Straight-line range from remaining lifetime: 30 s at speed 40 gives 1200 units, ignoring
        // spiral and steering.
        return _timeToLive * _bulletSpeed;
    }

    void ActivateGuidance(bool state = true)
    {
        _bulletGuidanceActivated = state;
    }

    //Подрыв
    private void Detonate(bool hit = true)
    {
        // A negative lifetime makes the next FixedUpdate take the expiry path.
        _timeToLive = -1;

        _Hit = hit;
    }

    private void Hit(FireableObjects c, GameObject g, RaycastHit hit)
    {
        if (c != null)
        {
            // Objects that can be hit, or any fireable when BulletSkipAero is set, detonate the
            // projectile; one that can't be hit (a rolling aircraft) only stops guidance.
            if (!c.GetCantHit() || BulletSkipAero)
            {
                // The shooter's own vehicle is ignored so a shot can't detonate on it.
                if (Vehicle == null || (Vehicle != null && g != Vehicle.gameObject))
                {
                    _hitedObject = c;
                    _hitedGameObject = g;
                    Detonate();
                }
            }
            else
            {
                ActivateGuidance(false);
            }
        }
        else if (g != null)
        {
            // Plain scenery detonates at once; a scorch decal is placed only off water, for
            // unoptimized vehicles with effects enabled, aligned to the surface normal.
            Detonate();
            bool _fxState = true;
            if (BB_Settings.instance != null)
                _fxState = BB_Settings.instance.GetFxState();

            bool _isNotWater = true;

            switch (g.tag)
            {
                case "Water":
                    _isNotWater = false;
                    break;
                default:
                    break;
            }
            
            if (_isNotWater && _BulletScorch != null && Vehicle != null && !Vehicle._Optimize)
            {
                if (_fxState)
                {
                    GameObject buller_decal = Instantiate(_BulletScorch, hit.point - hit.point * 0.001f,
                        Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
                    Destroy(buller_decal, _scorchDestroyDelay);
                    if (buller_decal != null)
                        buller_decal.transform.parent = g.transform;
                }
            }

            // Recorded so expiry picks the water or generic end effect; _hitedObject stays null,
            // so no direct damage is applied.
            _hitedGameObject = g;
        }
    }


	/// <summary>
	/// Intecept first order.
	/// </summary>
	/// <param name="shooterPosition">Shooter position.</param>
	/// <param name="shooterVelocity">Shooter velocity.</param>
	/// <param name="shotSpeed">Shot speed.</param>
	/// <param name="targetPosition">Target position.</param>
	/// <param name="targetVelocity">Target velocity.</param>
	/// <param name="interceptFactor">Intecept factor.</param>
	public static Vector3 FirstOrderIntercept
	(
		Vector3 shooterPosition,
		Vector3 shooterVelocity,
		float shotSpeed,
		Vector3 targetPosition,
		Vector3 targetVelocity,
		float interceptFactor
	)
	{
		// Returns the target's position moved along its relative velocity for the intercept time
		// times interceptFactor; a zero time gives its current position.
		Vector3 targetRelativeVelocity = targetVelocity - shooterVelocity;
		float t = FirstOrderInterceptTime
		(
			shotSpeed,
			targetPosition - shooterPosition,
			targetRelativeVelocity
		);
		return targetPosition + t*(targetRelativeVelocity)*interceptFactor;
	}

	/// <summary>
	/// First order intercept using relative target position and velocity
	/// </summary>
	/// <returns>Time to intercept.</returns>
	/// <param name="shotSpeed">Shot speed.</param>
	/// <param name="targetRelativePosition">Target relative position</param>
	/// <param name="targetRelativeVelocity">Target relative velocity.</param>
	public static float FirstOrderInterceptTime
	(
		float shotSpeed,
		Vector3 targetRelativePosition,
		Vector3 targetRelativeVelocity
	)
	{
		float velocitySquared = targetRelativeVelocity.sqrMagnitude;
		// Near-zero relative velocity is treated as a stationary target, so no lead is applied.
		if(velocitySquared < 0.001f)
			return 0f;
		
		// The time solves |P + V t| = s t, i.e. (|V|² − s²)t² + 2(V·P)t + |P|² = 0.
		float a = velocitySquared - shotSpeed * shotSpeed;

		//handle similar velocities
		if (Mathf.Abs(a) < 0.001f)
		{
			// With a near zero the equation becomes linear, so t = −c / b.
			float t = -targetRelativePosition.sqrMagnitude/
				(
					2f*Vector3.Dot
					(
						targetRelativeVelocity,
						targetRelativePosition
					)
				);
			return Mathf.Max(t, 0f); //don't shoot back in time
		}

		float b = 2f*Vector3.Dot(targetRelativeVelocity, targetRelativePosition);
		float c = targetRelativePosition.sqrMagnitude;
		float determinant = b*b - 4f*a*c;

		// Example: P = (0,0,100), V = (30,0,0), speed 40 give a = −700, b = 0, determinant
		// 28,000,000; t1 ≈ −3.78 and t2 ≈ 3.78, so 3.78 is returned.
		if (determinant > 0f) { //determinant > 0; two intercept paths (most common)
			float t1 = (-b + Mathf.Sqrt(determinant))/(2f*a),
		    t2 = (-b - Mathf.Sqrt(determinant))/(2f*a);
			if (t1 > 0f) {
				if (t2 > 0f)
					return Mathf.Min(t1, t2); //both are positive
				else
					return t1; //only t1 is positive
			} else
				return Mathf.Max(t2, 0f); //don't shoot back in time
		} else if (determinant < 0f) //determinant < 0; no intercept path

			return 0f;
		else //determinant = 0; one intercept path, pretty much never happens
			return Mathf.Max(-b/(2f*a), 0f); //don't shoot back in time
	}
}
