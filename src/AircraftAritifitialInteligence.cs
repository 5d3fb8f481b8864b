using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy or allied aircraft flown by the AI through its VehShip's controls: it steers towards its
/// order's point (a patrol point or the attacked target), keeps above the minimum height, fires the
/// guns when the target is in the sight and in range, and launches missiles once its lock on the
/// target completes. When its vehicle dies it dies too and pays its kill reward.
/// </summary>
[AddComponentMenu("Black Bird/AI/Aircraft")]
public class AircraftAritifitialInteligence : AritifitialInteligence
{
    [Header("Vehicle (taken from this object when empty)")]
    public VehShip _vehicle;
    [Header("Ship fitted by SetupVehicle when the vehicle has none")]
    public GameObject _shipPrefab;

    public ArtifitialIntelegenceTeam _teamHolder;

    [Header("Flight")]
    public float _minimumAltitude = 80f;
    public float _patrolAltitudeMin = 150f;
    public float _patrolAltitudeMax = 400f;
    public float _turnSharpness = 2f;
    public float _afterburnerDistance = 600f;

    [Header("Weapons")]
    public float _gunFireAngle = 8f;
    public float _missileLockAngle = 25f;
    public float _missileLockSpeed = 0.01f;
    public float _missileLaunchDelay = 4f;

    private const float MISSILE_TRIGGER_TIME = 0.3f;

    private bool _isSetup;
    private Targetable _aimTarget;
    private VehicelTargetibles _aimTargetible;
    private List<VehicelTargetibles> _vehicleTargets = new List<VehicelTargetibles>();
    private float _lastMissileTime = -1000f;

    /// <summary>
    /// Fits the ship (if a prefab is given and the vehicle has none) and hands the vehicle's
    /// weapons to it, so the aircraft can fly and fire. Safe to call more than once.
    /// </summary>
    public void SetupVehicle()
    {
        if (_isSetup)
        {
            return;
        }
        _isSetup = true;

        _type = AritifitialInteligenceType.AIR;

        if (_vehicle == null)
        {
            _vehicle = GetComponent<VehShip>();
        }
        if (_teamHolder == null)
        {
            _teamHolder = GetComponent<ArtifitialIntelegenceTeam>();
        }
        if (_vehicle == null)
        {
            Debug.LogError("Aircraft AI without vehicle: " + name);
            return;
        }

        _vehicle._RespawnMode = false;
        // Never respawned, so the collider that VehShip.Awake switched off is switched on here, as Respawn_MP does.
        _vehicle.collider.enabled = true;

        if (_vehicle._ship == null)
        {
            if (_shipPrefab != null)
            {
                if (_vehicle._fireable == null)
                {
                    _vehicle._fireable = GetComponent<FireableObjects>();
                }
                _vehicle.Vehicle_ChangeShip(_shipPrefab, _shipPrefab.name);
            }
            else
            {
                Ship ship = GetComponentInChildren<Ship>();
                if (ship != null)
                {
                    _vehicle._ship = ship;
                    ship.SetVehicle(_vehicle);
                }
            }
        }

        foreach (GameObject weapon in _vehicle.PrimaryWeapons)
        {
            SetWeaponVehicle(weapon);
        }
        foreach (GameObject weapon in _vehicle.SecondaryWeapons)
        {
            SetWeaponVehicle(weapon);
        }
        _vehicle.SetupWeaponFromPublicList();
    }

    private void SetWeaponVehicle(GameObject weapon)
    {
        if (weapon == null)
        {
            return;
        }
        VehWeapon w = weapon.GetComponent<VehWeapon>();
        if (w != null)
        {
            w.Vehicle = _vehicle;
        }
    }

    protected override void Start()
    {
        SetupVehicle();
        base.Start();
    }

    protected override void Update()
    {
        if (_isDead)
        {
            return;
        }
        if (_vehicle == null || _vehicle.Vehicle_GetDeathStatus())
        {
            Death();
            return;
        }
        base.Update();
    }

    private int GetTeam()
    {
        if (_teamHolder != null)
        {
            return _teamHolder.GetTeam();
        }
        Player player = GetComponent<Player>();
        return player != null ? player.Plyer_GetTeam() : 0;
    }

    private bool IsHostile(Targetable target)
    {
        if (target == null || target.gameObject == gameObject || !target.gameObject.activeInHierarchy)
        {
            return false;
        }
        if (IsIgnoreTarget(target))
        {
            return false;
        }

        VehShip vehicle = target.GetComponent<VehShip>();
        if (vehicle != null && (vehicle.Vehicle_GetDeathStatus() || !vehicle._enableControl || vehicle.IsObserver))
        {
            return false;
        }

        Player player = target.GetComponent<Player>();
        if (player != null)
        {
            return player.Plyer_GetTeam() != GetTeam();
        }
        ArtifitialIntelegenceTeam team = target.GetComponent<ArtifitialIntelegenceTeam>();
        if (team != null)
        {
            return team.GetTeam() != GetTeam();
        }
        return true;
    }

    protected override void OnTargetFounded(Targetable target)
    {
        base.OnTargetFounded(target);
        if (!IsHostile(target))
        {
            return;
        }
        AddTarget(new VehicelTargetibles(target.GetComponent<VehShip>(), target, 1f));
    }

    /// <summary>
    /// Before the nearest target is chosen, the list keeps only the hostile targets (each scan
    /// starts from an empty list, so every target is in it once).
    /// </summary>
    protected override void OnTargetsSearchComplete()
    {
        base.OnTargetsSearchComplete();
        _targetiblesList.RemoveAll(t => t == null || !IsHostile(t.Target));
    }

    protected override void OnChangeCurrentTarget(VehicelTargetibles target)
    {
        base.OnChangeCurrentTarget(target);
        if (target != null && IsHostile(target.Target))
        {
            // Breaks off the patrol leg, so the aircraft turns in as soon as it finds a target.
            Order_AttackTarget(target, true);
        }
    }

    public override void OnAssigmentCompleted(AritifitialInteligenceAssigment assigment)
    {
        base.OnAssigmentCompleted(assigment);
        // After an attack run the aircraft flies off and turns in again on the next search.
        if (assigment.GetType() == typeof(AritifitialInteligenceAssigmentAttackTarget))
        {
            Order_MoveToRandomRange(true);
        }
    }

    protected override Vector3 GeneratePatrolPointAroundSceneSizes()
    {
        Vector3 point = base.GeneratePatrolPointAroundSceneSizes();
        point.y = Random.Range(_patrolAltitudeMin, _patrolAltitudeMax);
        return point;
    }

    /// <summary>
    /// The hostile target of the current attack order, or null.
    /// </summary>
    private Targetable GetAttackTarget()
    {
        AritifitialInteligenceAssigment assigment = GetCurrentAssigment();
        AritifitialInteligenceAssigmentAttackTarget attack = assigment as AritifitialInteligenceAssigmentAttackTarget;
        if (attack == null || attack.GetTarget() == null)
        {
            return null;
        }
        Targetable target = attack.GetTarget().Target;
        return IsHostile(target) ? target : null;
    }

    protected override void UpdateControl()
    {
        base.UpdateControl();
        if (_vehicle == null)
        {
            return;
        }

        Vector3 goal = transform.position + transform.forward * 100f;
        AritifitialInteligenceAssigment assigment = GetCurrentAssigment();
        Targetable target = GetAttackTarget();
        if (target != null)
        {
            goal = target.transform.position;
        }
        else if (assigment is AritifitialInteligenceAssigmentMove)
        {
            goal = ((AritifitialInteligenceAssigmentMove)assigment).GetDestiny();
        }

        bool tooLow = _vehicle.GetVehcileHeight() < _minimumAltitude;
        if (tooLow || !ForwardPathIsFree())
        {
            Vector3 forward = transform.forward;
            forward.y = 0f;
            goal = transform.position + forward.normalized * 100f + Vector3.up * 100f;
        }

        float sharpness = _turnSharpness;
        switch (GetPreset())
        {
            case AritifitialInteligencePreset.EASY:
                sharpness *= 0.5f;
                break;
            case AritifitialInteligencePreset.AVERAGE:
                sharpness *= 0.75f;
                break;
        }

        Vector3 local = transform.InverseTransformDirection((goal - transform.position).normalized);
        float yaw = Mathf.Clamp(local.x * sharpness, -1f, 1f);
        float pitch = Mathf.Clamp(-local.y * sharpness, -1f, 1f);
        if (local.z < 0f)
        {
            // Behind: turn as hard as possible towards its side.
            yaw = local.x >= 0f ? 1f : -1f;
        }

        _vehicle._controlOrientX = yaw;
        _vehicle._controlOrientY = pitch;
        _vehicle._controlMoveForward = 0;
        _vehicle._controlMoveForsage = Vector3.Distance(goal, transform.position) > _afterburnerDistance ? 1 : 0;
    }

    protected override void UpdateWeapons()
    {
        base.UpdateWeapons();
        if (_vehicle == null)
        {
            return;
        }

        Targetable target = GetAttackTarget();
        if (target != _aimTarget)
        {
            _aimTarget = target;
            _aimTargetible = target != null ? new VehicelTargetibles(null, target, _missileLockSpeed) : null;
        }

        _vehicleTargets.Clear();
        if (_aimTargetible == null)
        {
            _vehicle.ProximalToSightTarget = null;
            _vehicle.CopyTargetList(_vehicleTargets);
            _vehicle._controlFirePrimary = false;
            _vehicle._controlFireSecodary = false;
            return;
        }

        Vector3 toTarget = target.transform.position - transform.position;
        float distance = toTarget.magnitude;
        float angle = Vector3.Angle(transform.forward, toTarget);

        _aimTargetible._distanceToTarget = distance;
        _aimTargetible._distanceDot = Vector3.Dot(transform.forward, toTarget.normalized);

        if (angle <= _missileLockAngle)
        {
            _aimTargetible.Update();
        }
        else if (_aimTargetible.GetLockProcent() > 0f)
        {
            // Out of the cone the lock is lost and starts again.
            _aimTargetible = new VehicelTargetibles(null, target, _missileLockSpeed);
        }

        _vehicleTargets.Add(_aimTargetible);
        _vehicle.CopyTargetList(_vehicleTargets);
        _vehicle.ProximalToSightTarget = _aimTargetible;

        float fireAngle = _gunFireAngle * (GetPreset() == AritifitialInteligencePreset.EASY ? 0.5f : 1f);
        _vehicle._controlFirePrimary = angle <= fireAngle && distance <= _vehicle.Vehicle_GetPrimaryFireRange();

        bool launch = _aimTargetible.GetLockedStatus()
            && distance <= _vehicle.Vehicle_GetSecondaryFireRange()
            && Time.time - _lastMissileTime >= _missileLaunchDelay;
        if (launch)
        {
            _lastMissileTime = Time.time;
        }
        // The trigger is held briefly so the weapon's next physics step sees it.
        _vehicle._controlFireSecodary = Time.time - _lastMissileTime < MISSILE_TRIGGER_TIME;
    }

    protected override void OnDeath()
    {
        base.OnDeath();
        if (_vehicle != null)
        {
            _vehicle._controlFirePrimary = false;
            _vehicle._controlFireSecodary = false;
            _vehicle._controlOrientX = 0f;
            _vehicle._controlOrientY = 0f;
        }
        else
        {
            DestroyObject();
        }
    }
}
