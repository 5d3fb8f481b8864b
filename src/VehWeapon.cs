/*
 * Spawns projectiles for a vehicle weapon, with ammo, reload, volley timing, overheat, target
 * choice and fire sounds. ReloadPilons clones a pilon prefab onto each pilon point of the ship,
 * and the clones become the fire points, loaded from the shared _ammo count. Weapon_Fire sets the
 * fire flag and the target list. FixedUpdate then checks the active flag, ammo, overheat and the
 * reload timer, and starts a fire process that calls Weapon_Lauch once per volley until _lauchCnt
 * volleys are out. Overheat only builds up and blocks firing for the global player's weapon, and
 * that weapon alone gets fire sounds and camera shake. Start must run ReloadPilons before
 * Weapon_ReloadAmmo so that the pilons exist when the ammo is shared out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Black Bird/Game/Weapon")]
public class VehWeapon: MonoBehaviour {

    /// <summary>
    /// SINGLE plays a one-shot clip through BB_AudioSys once per volley, while LOOP plays a looping
    /// AudioSource on this object that UpdateSound starts and stops.
    /// </summary>
    public enum FireSoundType
    {
        SINGLE,
        LOOP
    }
    /// <summary>
    /// Как работает  выбор таргета при пуске данного оружия
    /// SIMPLE - указанный одиночный таргет
    /// MULTIPLY - выбор из нескольких таргестов - либо все по одному либо рандом
    /// </summary>
    public enum TargetibleModeType
    {
        SIMPLE,
        MULTIPLY
    }

    public enum TargetibleSimultaneouslyMode
    {
        ORDERED,
        ALL
    } 


    /// <summary>
    /// Of these modes only MULTIPLY is tested here: in Weapon_Lauch it makes Vehicle.OnWeaponLaunch
    /// run once for each projectile with the chosen target.
    /// </summary>
    public TargetibleModeType TargetibleMode;
    public TargetibleSimultaneouslyMode TargetibleSimultaneously;

    /// <summary>
    /// TargetCountMax and TargetingDelay are read back only through GetTargetMultiplyCount and
    /// GetTargetingDelay; the Range attributes only limit the values in the inspector.
    /// </summary>
    [Header("Params")]
    [Range(0f, 12f)]
    public int TargetCountMax = 1;
    [Range(0f, 3f)]
    public float TargetingDelay = 1f;

    [Header("Text")]
    public string DispnayName;

    [Header("Icon")]
    public Sprite Icon;

    [Header("Weapon Classification")]
    /// <summary>
    /// BALLISTIC,
    /// SELFLEADEDMISSILE,
    /// LASERLEADED
    /// </summary>
    public WeaponClassification Classification;

    [Header("Root of weapon render")]
    /// <summary>
    /// null if not Pilonbase
    /// </summary>
    public GameObject WeaponMeshRendederRoot;

    /// <summary>
    /// Pilon model
    /// </summary>
    public GameObject Pilon;

    /// <summary>
    /// In ReloadPilons any value of 0 or below means no cap, and a positive value stops the loop
    /// after that many ship pilon points, counting points whose Pilon is null as well.
    /// </summary>
    [Header("Maxumim number of this weapon on aircraft pilon, -1 - All pilons")]
    /// <summary>
    /// -1 - Все возможные резаки
    /// 1 - Для включения просто тупо ставим на один пилон
    /// </summary>
    public int MaximumOnPilons = -1;

    /// <summary>
    /// Количество заряженых патронов на пилонах - в зависимости от патронов на каждом пилоне
    /// </summary>
    private int projectileOnPilons;
    /// <summary>
    /// When pilons exist the setter ignores the assigned value and recounts the projectiles on all
    /// MainPilons that are not yet launched; for example, pilons holding 3 and 2 unlaunched
    /// projectiles give 5. With no pilons the value is stored as given.
    /// </summary>
    public int ProjectilesOnPilons
    {
        get
        {
            return this.projectileOnPilons;
        }
        set
        {
            if (MainPilons.Count > 0)
            {
                this.projectileOnPilons = 0;
                foreach (var p in MainPilons.SelectMany(p => p.WeapoonPilonProjectile.Where(pjl => !pjl.IsLaunched), (p, pjl) => p)) {
                    projectileOnPilons++;
                }
            }
            else
            {
                this.projectileOnPilons = value;
            }
        }
    }

    /// <summary>
    /// Filled at runtime by ReloadPilons; the position of each pilon in this list is the same index
    /// used for FirePoints.
    /// </summary>
    [System.NonSerialized]
    public List<WeaponPilon> MainPilons = new List<WeaponPilon>();
    public VehShip Vehicle;
    private bool _isGlobalPlayer;

    private bool _isSomeDisabled = false;
    public GameObject WeaponBullet;
    public GameObject _WeaponFireEffect;
    public GameObject _WeaponCaseEffect;
    public GameObject _WeaponOverheatEffect;

    /// <summary>
    /// Set by Weapon_Fire; when it is non-empty, Weapon_Lauch cycles through these transforms in
    /// place of FirePoints and does not call Fire on any pilon.
    /// </summary>
    private List<Transform> _overridedFirePosition;

    public Transform[] FirePoints = null;

    public bool _openFire;
    public bool _onlyFoTarget = false;

    private int _firePointsCount;
    /// <summary>
    /// Index into FirePoints and MainPilons of the point used for the current projectile.
    /// </summary>
    private int _fireCurrentWeapon;
    /// <summary>
    /// Volleys fired in the current fire process; it is compared with _lauchCnt and reset by
    /// Weapon_LauchStop.
    /// </summary>
    private int _lauchCurrentCnt;

    private bool _isActive = true;

    /// <summary>
    /// The two entries go to SetProjectileInfo as separate damage arguments, and their average
    /// feeds the fire power, so the array needs at least two entries.
    /// </summary>
    public float[] _bulletDamage = new float[]{20f,20f};
    /// <summary>
    /// _lauchCnt is the number of volleys in one fire process, _lauchBurstCnt the number of
    /// projectiles in each volley, and _lauchDelayMax the seconds between volleys.
    /// </summary>
    public int _lauchCnt = 1;
    public int _lauchBurstCnt = 1;
    public float _lauchDelayMax;
    private float _lauchDelay;
    /// <summary>
    /// A new fire process may start only once _reloadTime has grown past this value;
    /// Weapon_LauchStop sets _reloadTime back to zero.
    /// </summary>
    public float _reloadTimeMax = 0.2f;
    private float _reloadTime;
    private float _reloadPrecent;
    /// <summary>
    /// With _ammoUse false, Weapon_AmmoSet reports ammo as present whatever _ammo holds, though
    /// each projectile still subtracts from it.
    /// </summary>
    public bool _ammoUse;
    [System.NonSerialized]
    public int _ammo;
    public int _ammoMax = 100;
    public int _ammoSpendMultiply = 1;
    public bool _overheatUse;
    /// <summary>
    /// Added once per volley; with the default 0.03 the 34th volley from zero brings the total to
    /// 1.02, which marks the weapon overheated.
    /// </summary>
    public float _overheatPerShop = 0.03f;
    private float _overheat;
    private float _overheatCul;
    /// <summary>
    /// Cooling removes _overheatCulling each time _overheatCullingDelayMax seconds pass with no
    /// fire process running.
    /// </summary>
    public float _overheatCullingDelayMax = 1f;
    public float _overheatCulling = 0.1f;
    private bool _fireProcess;
    public float _shake2Camera = 0;
    public float _shakeCamera = 0.3f;
    public float _fovCamera;
    private float _fireRange;
    private float _firePower;
    /// <summary>
    /// Read only when Vehicle is null, to decide whether a fire effect is spawned.
    /// </summary>
    public bool _optimized = true;
    private bool _fireSoundPlaying;
    public FireSoundType _fireSoundType;
    public AudioClip _fireSound;
    public AudioClip _emptySound;

    /// <summary>
    /// Invoked once per projectile by Weapon_Lauch; Weapon_ForceLauch does not invoke it.
    /// </summary>
    public System.Action OnWeaponFired;

    /// <summary>
    /// Round-robin position shared by the pilon choice and the override-position choice, so mixing
    /// the two shifts where each one continues.
    /// </summary>
    int lastPilonFireIndex = 0;

    /// <summary>
    /// Weapon_Fire replaces this list; the list overload stores the caller's list object itself,
    /// and the single-target overload can put a null entry in it.
    /// </summary>
    protected List<VehicelTargetibles> VehicleTargets = new List<VehicelTargetibles>();
    /// <summary>
    /// Targets already given a projectile in the current fire process, so each locked target gets
    /// one before any repeat; Weapon_LauchStop clears it.
    /// </summary>
    protected List<VehicelTargetibles> TargetsInSingleLaunch = new List<VehicelTargetibles>();
    private bool _overheaded;


    void Start()
    {

        // Pilons must exist before Weapon_ReloadAmmo below shares the ammo among them, and before
        // the fire points are used.
        ReloadPilons();
        if (Vehicle != null)
        {
            this._isGlobalPlayer = Vehicle._isGlobalPlayer;
        }
        Weapon_CalculateFirePower();
        Weapon_CalculateFireRange();
        // Weapon_Reload sets _reloadTime equal to _reloadTimeMax; since FixedUpdate needs it
        // strictly greater, the first shot can come one fixed step later.
        Weapon_Reload();
        Weapon_ReloadAmmo();

        switch (_fireSoundType)
        {
            case FireSoundType.SINGLE:
                break;
            case FireSoundType.LOOP:
                // base.audio is the legacy shortcut to the AudioSource; one is added if missing so
                // that UpdateSound has a source to start and stop.
                if (base.audio == null) {
                    this.gameObject.AddComponent<AudioSource>();
                }
                base.audio.volume = 0.8f;
                base.audio.clip = _fireSound;
                base.audio.loop = true;
                break;
        }

        
    }

    public void ReloadPilons()
    {
        // Does nothing without a Pilon prefab, and logs and stops when Vehicle or its _ship is
        // missing.
        if (Pilon != null)
        {
            if (Vehicle != null)
            {
                Ship aiship = Vehicle._ship;
                if (aiship == null)
                {
                    Debug.LogError("Ship is null for pilons");
                    return;
                }
                MainPilons.Clear();

                int Max = int.MaxValue;
                if (MaximumOnPilons > 0)
                {
                    Max = MaximumOnPilons;
                }
                int k = 0;
                foreach (ShipPilos bomb_pilon in aiship.PilonsPoints)
                {
                    if (bomb_pilon.Pilon != null)
                    {
                        Transform P = bomb_pilon.Pilon.transform;
                        // Each clone is placed at its pilon point, parented to it and initialized
                        // with this weapon, so it follows the ship's pilon.
                        GameObject clone = Instantiate(Pilon.gameObject, P.position, P.rotation) as GameObject;
                        
                        if (clone != null)
                        {
                            clone.transform.parent = P;
                            WeaponPilon WPi = clone.GetComponent<WeaponPilon>();
                            MainPilons.Add(WPi);
                            WPi.Initialize(this);
                        }
                        else
                        {
                            Debug.LogError("Instantiate failed");
                        }
                    } else
                    {
                        Debug.LogError("Pilon mesh is null");
                    }
                    k++;
                    if (k >= Max)
                    {
                        break;
                    }
                }
                // FirePoints is rebuilt from the pilon transforms so that FirePoints[i] and
                // MainPilons[i] are the same pilon; with no pilons it becomes an empty array, and
                // Weapon_Lauch then logs an error and returns.
                FirePoints = new Transform[MainPilons.Count];
                for (int i = 0; i < MainPilons.Count; i++)
                {
                    FirePoints[i] = MainPilons[i].transform;
                }
            }
            else
            {
                Debug.LogError("Vehicle Is null");
            }
        }
    }
    /// <summary>
    /// Destroys the game objects of the pilons in MainPilons, skipping null entries; the list
    /// itself is left as it is.
    /// </summary>
    private void DestroyPilons()
    {
        foreach (WeaponPilon pilon in MainPilons)
        {
            if (pilon != null)
            {
                GameObject.Destroy(pilon.gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        // A deactivated weapon skips everything, including overheat cooling and sound state.
        if (!Weapon_GetActivate())
        {
            return;
        }

        //STANDARD
        //если не разгоряченый, или не внутри длины переразогрева + процесс остывания (_overheat >= 1f -> _overheat = 0f;)
        if (Weapon_AmmoSet() && !WeaponOverheatState())
        {
            // The reload timer runs only while it is at or below the limit, and the fire flag is
            // checked only after it has gone past it.
            if (_reloadTime > _reloadTimeMax)
            {
                if (_openFire)
                {
                    // A weapon limited to targets starts firing only when VehicleTargets has at
                    // least one entry, and that entry may be null.
                    if (!_onlyFoTarget || (_onlyFoTarget && VehicleTargets.Count > 0))
                    {
                        _fireProcess = true;
                    }
                }
            }
            else
            {
                this._reloadTime += Time.deltaTime;
                // Reload progress from 0 to 1; for example 0.1 s into a 0.2 s reload gives 1 / 0.2
                // * 0.1 = 0.5.
                this._reloadPrecent = 1f / this._reloadTimeMax * this._reloadTime;

            }
            if (_fireProcess)
            {
                bool playSound = true;
                // _lauchDelay is zero only at the start or right after a volley, so sound is muted
                // for a volley fired in the very next step after the previous one; with
                // _lauchDelayMax of 0, only the first volley of a process plays sound.
                if (_lauchDelay == 0 && _lauchCnt > 1 && _lauchCurrentCnt > 0)
                {
                    playSound = false;
                }
                // The delay also builds up before the first volley, so the first volley waits just
                // as the later ones do.
                _lauchDelay += Time.deltaTime;
                if (_lauchDelay > _lauchDelayMax)
                {
                    Weapon_Lauch(playSound);
                    _lauchDelay = 0;
                    this._lauchCurrentCnt++;
                    // After the last volley the process stops, which sets the reload timer back to
                    // zero.
                    if (_lauchCurrentCnt >= _lauchCnt)
                    {
                        Weapon_LauchStop();
                    }
                }
            }
        } else {
            // With no ammo or while overheated, the global player hears the empty sound once;
            // _isSomeDisabled stays set until Weapon_Lauch clears it after a volley.
            if (_isSomeDisabled == false && _emptySound != null && _isGlobalPlayer)
            {
                if (Camera.main != null)
                    BB_AudioSys.instance.Play(_emptySound, Camera.main.transform, 1f);
                _isSomeDisabled = true;
            }
        }

        // A weapon limited to targets has its process stopped in the same step it runs, so it
        // fires at most one volley per reload cycle; running out of ammo or overheating also stops
        // the process.
        if ((_onlyFoTarget && VehicleTargets.Count > 0 && _fireProcess) || (!Weapon_AmmoSet() || WeaponOverheatState()))
        {
            Weapon_LauchStop();
        }

        if (this._isGlobalPlayer)
        {
            // Cooling runs only for the global player's weapon, matching WeaponOverheatState and
            // the early return in Weapon_Lauch.
            Weapon_OverheatUpdate();
        }
        // UpdateSound reads this flag in Update to play or stop the looping sound.
        _fireSoundPlaying = (_openFire && !_overheaded);
    }

    public void Weapon_Fire(bool stat, VehicelTargetibles target, List<Transform> firePosition = null)
    {
        // The target list is replaced even when stat is false, and a null target still counts
        // toward VehicleTargets.Count.
        _openFire = stat;
        _overridedFirePosition = firePosition;
        this.VehicleTargets.Clear();
        this.VehicleTargets.Add(target);
    }

    public void Weapon_Fire(bool stat, List<VehicelTargetibles> targets, List<Transform> firePosition = null)
    {
        this._openFire = stat;
        this.VehicleTargets = targets;
        this._overridedFirePosition = firePosition;
    }

    /// <summary>
    /// Короч это фунция обстрела
    /// Для ракет тоже
    /// </summary>
    private void Weapon_Lauch(bool playSound = true)
    {
        
        Transform point = null;

        // Each pass of this loop fires one projectile of the volley: pick a point, spawn the
        // bullet, choose its target, play effects, spend ammo.
        for (int i = 0; i < _lauchBurstCnt; i++)
        {
            if (MainPilons.Count > 0)
            {
                // Only pilons that still hold projectiles take part. For example, with pilons 0
                // and 2 loaded, indexes is [0, 2]; the index goes from 0 to 1 and picks pilon 2,
                // and the next time it wraps to 0 and picks pilon 0. With none loaded, pilon 0 is
                // used.
                int c = 0;
                List<int> indexes = new List<int>();
                foreach (WeaponPilon pilon in MainPilons)
                {
                    if (pilon.ProjectilesOnThisPilon > 0)
                    {
                        indexes.Add(c);
                    }
                    c++;
                }

                this.lastPilonFireIndex++;
                if (this.lastPilonFireIndex >= indexes.Count)
                {
                    this.lastPilonFireIndex = 0;
                }
                _fireCurrentWeapon = (indexes.Count > 0) ? indexes[this.lastPilonFireIndex] : 0;
            }
            else
            {
                // Without pilons the plain FirePoints are used in turn, going back to 0 at the end
                // of the array.
                _fireCurrentWeapon++;
            }
            if (_fireCurrentWeapon >= FirePoints.Length)
            {
                _fireCurrentWeapon = 0;
            }

            if ((_overridedFirePosition == null) || (_overridedFirePosition.Count == 0))
            {
                if (FirePoints.Length > 0)
                {
                    point = FirePoints[_fireCurrentWeapon].transform;
                    if (MainPilons.Count > 0)
                    {
                        // An exception from a pilon's Fire is logged and the projectile is still
                        // spawned.
                        try
                        {
                            MainPilons[_fireCurrentWeapon].Fire();
                        }
                        catch (System.Exception Error)
                        {
                            Debug.LogError(Error);
                        }
                    }
                }
                else
                {
                    Debug.LogError("Error with firecounts");
                    // Returning here drops the rest of the volley and also skips the sound, the
                    // overheat and the reset of _isSomeDisabled.
                    return;
                }
            }
            else
            {
                this.lastPilonFireIndex++;
                if (this.lastPilonFireIndex >= _overridedFirePosition.Count)
                {
                    this.lastPilonFireIndex = 0;
                }
                point = _overridedFirePosition[lastPilonFireIndex];
            }

            GameObject GameObjectWeaponBullet = Instantiate(WeaponBullet, point.position, point.rotation) as GameObject;

            bool fxState = true;
            bool gunControl = true;
            // Gun control and effects both default to enabled when no settings instance exists.
            if (BB_Settings.instance != null)
            {
                gunControl = BB_Settings.instance.GetGunControlState();
                fxState = BB_Settings.instance.GetFxState();
            }
            //by default
            List<VehicelTargetibles> availableTargets = new List<VehicelTargetibles>();
            // A target is available only when it is non-null, has a Target object, is locked and
            // has not yet been used in this fire process.
            foreach (VehicelTargetibles target in this.VehicleTargets)
            {
                if (target == null || target.Target == null)
                {
                    continue;
                }
                if (!target.Locked)
                {
                    continue;
                }

                bool alreadyIn = TargetsInSingleLaunch.Any(oldTargets => oldTargets == target);
                if (alreadyIn)
                {
                    continue;
                }

                availableTargets.Add(target);
            }

            VehicelTargetibles selectedTarget = null;
            // The first available target is chosen and recorded. For example, with A and B locked
            // and three projectiles, the third finds both used and takes a random entry of
            // VehicleTargets, which may be unlocked or null.
            if (availableTargets.Count > 0)
            {
                selectedTarget = availableTargets.First();
                TargetsInSingleLaunch.Add(selectedTarget);
            }
            else if (this.VehicleTargets.Count > 0) {
                selectedTarget = this.VehicleTargets[Random.Range(0, this.VehicleTargets.Count)];
            }

            if (GameObjectWeaponBullet != null)
            {
                // The bullet prefab must carry WeapBullet and this object must carry BB_Item,
                // whose item name goes to the projectile.
                GameObjectWeaponBullet.GetComponent<WeapBullet>().SetProjectileInfo(Vehicle, this, selectedTarget, _bulletDamage[0], _bulletDamage[1], this.GetComponent<BB_Item>().GetItemName(), gunControl);
            }

            GameObject fireEff, caseEff;
            if (Vehicle != null)
            {
                if (this.TargetibleMode == TargetibleModeType.MULTIPLY)
                {
                    Vehicle.OnWeaponLaunch(selectedTarget);
                }
                //single target effects
                if (!Vehicle._Optimize)
                {
                    if (fxState)
                    {
                        if (_WeaponFireEffect != null)
                        {
                            fireEff = Instantiate(_WeaponFireEffect, point.position, point.rotation) as GameObject;
                            fireEff.transform.parent = transform;
                        }
                        if (_WeaponCaseEffect != null)
                        {
                            caseEff = Instantiate(_WeaponCaseEffect, point.position, point.rotation) as GameObject;
                            caseEff.transform.parent = transform;
                        }
                    }
                }
                // Camera shake and field-of-view change happen once per projectile, and only on
                // the global player's camera.
                if (Vehicle.cameraControl != null && _isGlobalPlayer)
                {
                    Vehicle.cameraControl.Shake(_shakeCamera, _shake2Camera);
                    Vehicle.cameraControl.FOvAdd(_fovCamera);
                }
            }
            else if (!_optimized)
            {
                if (_WeaponFireEffect != null)
                {
                    fireEff = Instantiate(_WeaponFireEffect, point.position, point.rotation) as GameObject;
                    fireEff.transform.parent = transform;
                }
            }

            // Ammo is spent once per projectile, times _ammoSpendMultiply.
            this.Weapon_SpendAmmo();

            if (OnWeaponFired != null) OnWeaponFired();
        }

        // Weapons of other vehicles get no sound and build up no overheat.
        if (!_isGlobalPlayer)
        {
            return;
        }
        // Sound and overheat are handled once per volley, after all its projectiles.
        if (playSound)
        {
            FireSound();
        }
        _isSomeDisabled = false;
        Weapon_Overheat();
    }
    void FireSound()
    {

        if (_fireSound != null)
        {
            // Only SINGLE plays here; LOOP is driven by UpdateSound.
            switch (_fireSoundType)
            {
                case FireSoundType.SINGLE:
                    if (Camera.main != null)
                        BB_AudioSys.instance.Play(_fireSound, Camera.main.transform, 0.25f);
                    break;
            }
        }
    }


    void Update()
    {
        UpdateSound();
    }

    void UpdateSound()
    {
        // Only the global player's weapon controls its AudioSource.
        if ((Vehicle == null) || (!Vehicle._isGlobalPlayer))
        {
            return;
        }
        switch (_fireSoundType)
        {
            case FireSoundType.SINGLE:

                break;
            case FireSoundType.LOOP:
                if (_fireSoundPlaying)
                {
                    // LOOP depends on the AudioSource that Start adds, starting it while
                    // _fireSoundPlaying is set and stopping it otherwise.
                    if (!base.audio.isPlaying)
                    {
                        base.audio.Play();
                    }
                }
                else
                {
                    if (base.audio.isPlaying)
                    {
                        base.audio.Stop();
                    }
                }
                break;
        }
    }

    public void Weapon_ForceLauch(VehicelTargetibles targetForce = null)
    {
        // Uses the same fire-point and pilon choice as Weapon_Lauch, but ignores override
        // positions and the target list, sends targetForce to every projectile, does not spend
        // ammo, add overheat, invoke OnWeaponFired or move the camera, and plays the fire sound
        // once for the whole call whatever the sound type.
        Transform point = null;

        for (int i = 0; i < _lauchBurstCnt; i++)
        {
            if (MainPilons.Count > 0)
            {
                int c = 0;
                List<int> indexes = new List<int>();
                foreach (WeaponPilon pilon in MainPilons)
                {
                    if (pilon.ProjectilesOnThisPilon > 0)
                    {
                        indexes.Add(c);
                    }
                    c++;
                }

                this.lastPilonFireIndex++;
                if (this.lastPilonFireIndex >= indexes.Count)
                {
                    this.lastPilonFireIndex = 0;
                }
                _fireCurrentWeapon = (indexes.Count > 0) ? indexes[this.lastPilonFireIndex] : 0;
            }
            else
            {
                _fireCurrentWeapon++;
            }
            if (_fireCurrentWeapon >= FirePoints.Length)
            {
                _fireCurrentWeapon = 0;
            }
            if (FirePoints.Length > 0)
            {
                point = FirePoints[_fireCurrentWeapon].transform;
                if (MainPilons.Count > 0)
                {
                    try
                    {
                        MainPilons[_fireCurrentWeapon].Fire();
                    }
                    catch (System.Exception Error)
                    {
                        Debug.LogError(Error);
                    }
                }
            }
            else
            {
                Debug.LogError("Error with firecounts");
                return;
            }

            GameObject GameObjectWeaponBullet = Instantiate(WeaponBullet, point.position, point.rotation) as GameObject;

            bool fxState = true;
            bool gunControl = true;
            if (BB_Settings.instance != null)
            {
                gunControl = BB_Settings.instance.GetGunControlState();
                fxState = BB_Settings.instance.GetFxState();
            }

            if (GameObjectWeaponBullet != null)
            {
                GameObjectWeaponBullet.GetComponent<WeapBullet>().SetProjectileInfo(Vehicle, this, targetForce, _bulletDamage[0], _bulletDamage[1], this.GetComponent<BB_Item>().GetItemName(), gunControl);
            }

            GameObject fireEff, caseEff;

                //single target effects
                if (Vehicle != null && !Vehicle._Optimize)
                {
                    if (fxState)
                    {
                        if (_WeaponFireEffect != null)
                        {
                            fireEff = Instantiate(_WeaponFireEffect, point.position, point.rotation) as GameObject;
                            fireEff.transform.parent = transform;
                        }
                        if (_WeaponCaseEffect != null)
                        {
                            caseEff = Instantiate(_WeaponCaseEffect, point.position, point.rotation) as GameObject;
                            caseEff.transform.parent = transform;
                        }
                    }
                }
        }

        if (!_isGlobalPlayer)
        {
            return;
        }
        if (_fireSound != null)
        {
            BB_AudioSys.instance.Play(_fireSound, Camera.main.transform, 0.25f);
        }
    }

    /// <summary>
    /// Обработка перегрева
    /// После каждого выстрела _overheat увеличивается на определённую константу
    /// </summary>
    void Weapon_Overheat()
    {
        if (_overheatUse)
        {
            // The flag and the overheat effect fire only when the threshold is first crossed; the
            // value is clamped to 1 at that point.
            _overheat += _overheatPerShop;
            
            if (_overheat >= 1f && !_overheaded)
            {
                _overheat = 1f;
                _overheaded = true;
                bool fxstate = true;
                if (BB_Settings.instance != null)
                {
                    fxstate = BB_Settings.instance.GetFxState();
                }
                if (_WeaponOverheatEffect != null)
                {
                    if (fxstate)
                    {
                        // One overheat effect is spawned at every fire point and parented to the
                        // weapon.
                        for (int i = 0; i < FirePoints.Length; i++)
                        {
                            GameObject overheatEff = Instantiate(_WeaponOverheatEffect, FirePoints[i].transform.position, FirePoints[i].transform.rotation) as GameObject;
                            overheatEff.transform.parent = transform;
                        }
                    }
                }

            }
        }
    }

    private void Weapon_OverheatUpdate()
    {
        if (_overheatUse)
        {
            // Cooling waits while a fire process runs. With the defaults, overheat at 1 drops by
            // 0.1 each second, and the overheated flag clears only on the step that takes it below
            // zero, where it is clamped to 0.
            if (_overheat > 0f)
            {
                if (!_fireProcess)
                {
                    _overheatCul += Time.deltaTime;
                    if (_overheatCul >= _overheatCullingDelayMax)
                    {
                        _overheat -= _overheatCulling;
                        if (_overheat < 0f)
                        {
                            _overheat = 0f;
                            _overheaded = false;
                        }
                        _overheatCul = 0f;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Возвращает состояние перегрева
    /// </summary>
    bool WeaponOverheatState()
    {
        // Overheat blocks firing in FixedUpdate only for the global player; GetWeaponOverheatState
        // returns the raw flag.
        return (this._overheaded && this._isGlobalPlayer);
    }

    /// <summary>
    /// Обработка перегрева
    /// </summary>
    public void Weapon_OverheadFlush()
    {
        // Clears overheat at once; Weapon_ReloadAmmo calls this.
        _overheaded = false;
        _overheat = 0f;
    }

    /// <summary>
    /// Возвращает состояние перегрева
    /// </summary>
    public bool GetWeaponOverheatState()
    {
        return (this._overheaded);
    }

    /// <summary>
    /// Возвращает состояние перегрева 0-1f
    /// </summary>
    public float GetWeaponOverheat()
    {
        return _overheat;
    }

    void Weapon_LauchStop()
    {
        // Resetting _reloadTime to zero makes every stop start a full reload before the next fire
        // process.
        _reloadTime = 0;
        _lauchCurrentCnt = 0;
        this.TargetsInSingleLaunch.Clear();
        _fireProcess = false;

    }

    void Weapon_Reload()
    {
        this.Weapon_LauchStop();
        // Leaves the weapon ready to fire without a reload wait.
        _reloadTime = _reloadTimeMax;
    }

    void Weapon_CalculateFirePower()
    {
        // Average damage times volleys times projectiles per volley, divided by the reload time,
        // or by 1 when that time is 0 or below. With the defaults, (20 + 20) / 2 * 1 * 1 / 0.2 =
        // 100.
        _firePower = (((_bulletDamage[0] + _bulletDamage[1]) / 2) * _lauchCnt * _lauchBurstCnt) / ((_reloadTimeMax > 0)? (_reloadTimeMax) : (1f));

    }

    public float Weapon_GetRealTimeFirepower()
    {
        this.Weapon_CalculateFirePower();
        // Scales the fire power by 60 / _reloadTimeMax; with the defaults that is 300 * 100 =
        // 30000.
        return ((60 / this._reloadTimeMax) * this._firePower);
    }

    void Weapon_CalculateFireRange()
    {
        if (WeaponBullet != null)
        {
            // Taken from the bullet prefab's WeapBullet; stays 0 when there is no bullet prefab.
            _fireRange = WeaponBullet.GetComponent<WeapBullet>().Projectile_GetFireRange();
        }
    }

    public float Weapon_GetFireRange()
    {
        return _fireRange;
    }

    public float Weapon_GetFirePower()
    {
        return _firePower;
    }

    public float Weapon_GetFirePowerCalculated()
    {
        this.Weapon_CalculateFirePower();
        return this._firePower;
    }

    public void Weapon_Free()
    {
        Destroy(transform.gameObject);
    }

    public void Weapon_ReloadAmmo(bool activate = true)
    {
        // Refills to _ammoMax, clears overheat, then reloads the pilons from the new count.
        _ammo = _ammoMax;
        Weapon_OverheadFlush();
        ReloadPilonsAmmo();
        this.OnAmmoCountChange();
    }

    protected void ReloadPilonsAmmo()
    {
        // All pilons are emptied first, then filled in list order up to each one's capacity until
        // the ammo is used up. For example, 5 ammo over three pilons of capacity 2 loads 2, 2 and
        // 1.
        int currentWpn = 0;
        foreach (var p in this.MainPilons)
        {
            p.EmptyFull();
        }
        foreach (var p in MainPilons)
        {
            int wpnPow = p.GetProjectilesCount();
            int cnt  = Mathf.Clamp(this._ammo - currentWpn, 0, wpnPow);
            p.Reload(cnt);
            currentWpn += cnt;
            if (currentWpn >= this._ammo)
            {
                break;
            }
        }
        // When pilons exist, the setter recounts from the pilons instead of using currentWpn.
        this.ProjectilesOnPilons = currentWpn;
    }

    /// <summary>
    /// Добавление патронов
    /// </summary>
    public void Weapon_AddAmmo(int cnt = 1)
    {
        // Capped at _ammoMax; the pilons are not reloaded here, and they are emptied only when the
        // count stays at or below zero.
        this._ammo += cnt;
        if (_ammo > _ammoMax)
        {
            _ammo = _ammoMax;
        }
        this.OnAmmoCountChange();
    }

    /// <summary>
    /// Трата патронов
    /// </summary>
    /// <param name="cnt">1</param>
    public void Weapon_SpendAmmo(int cnt = 1)
    {
        // The count may go below zero; for example 1 ammo with a multiplier of 2 leaves -1, which
        // Weapon_AmmoSet still treats as empty.
        _ammo -= cnt * _ammoSpendMultiply;
        this.OnAmmoCountChange();
    }

    void OnAmmoCountChange()
    {
        // At zero or below, every pilon is emptied.
        if (_ammo <= 0f)
        {
            foreach (var p in MainPilons)
            {
                p.EmptyFull();
            }
        }
    }

    /// <summary>
    /// Проверка количества патронов
    /// </summary>
    public int Weapon_GetAmmoCnt()
    {
        return _ammo;
    }

    /// <summary>
    /// Возвращает устанволен патрон или нет, если не набор неограничен
    /// </summary>
    bool Weapon_AmmoSet()
    {
        // True when ammo remains or when ammo is not counted for this weapon.
        return (_ammo > 0 || !_ammoUse);
    }

    /// <summary>
    /// Включение/выключение оружия
    /// </summary>
    public void Weapon_SetActivate(bool isActive)
    {
        _isActive = isActive;
    }

    /// <summary>
    /// Возвращает звключено или нет оружие
    /// </summary>
    public bool Weapon_GetActivate()
    {
        return _isActive;
    }

    public void Free()
    {
        Destroy(this.gameObject);
    }

    public float GetReloadPrecent()
    {
        // Updated only while the reload timer is counting, so it keeps its last value while
        // firing.
        return _reloadPrecent;
    }

    public void UseUpgradeLevelGun(int upgrade)
    {
    }

    public void UseUpgradeLevelMissiles(int upgrade)
    {
        BB_Modifications B_mod = GetComponent<BB_Modifications>();
        if (B_mod != null)
        {
            return;
           
        }
    }

    public TargetibleModeType GetTargetibleMode()
    {
        return this.TargetibleMode;
    }

    public int GetTargetMultiplyCount()
    {
        return this.TargetCountMax;
    }

    public float GetTargetingDelay()
    {
        return this.TargetingDelay;
    }

    private void OnDestroy()
    {
        // Each pilon gets DestroyPilon before the list is cleared.
        foreach (WeaponPilon item in this.MainPilons)
        {
            item.DestroyPilon();
        }
        this.MainPilons.Clear();
    }

    public void HideWeaponMesh()
    {
        // Does nothing when no render root is set.
        if (this.WeaponMeshRendederRoot != null)
        {
            this.WeaponMeshRendederRoot.gameObject.SetActive(false);
        }
    }
}
