/*
 * Aims and fires a turret at the first entry of a target list that SetCurrentTargets supplies.
 * Start clones the assigned weapon under the turret and gives it the fire points. Each frame
 * UpdateFire fires only while a primary target exists and the last aim check found it in front.
 * Update then yaws the base and pitches the gun toward the target at 25 degrees per second. Death
 * is one-shot and spawns an optional effect.
 */
using UnityEngine;
using System.Linq;

using System.Collections.Generic;

public class TurretAritifitialInteligence : MonoBehaviour {


    [Header("Assign weapon for setup")]
    public VehWeapon _weapon;

    public Transform _turretGun;
	public List<Transform> _firePoint;

	List<VehicelTargetibles> _currentTargetableList;

	public List<VehicelTargetibles> CurrentTargetList
	{
		get{
			return _currentTargetableList;
		}
		set{
			_currentTargetableList = value;
		}
	}

	[Header("Death effect")]
	public GameObject _deathEffect;
	
	private bool _isDead;
	
	private bool _turretOnTarget;
	
	private Quaternion qTurret;
	private Quaternion qGun;
	private Quaternion qGunStart;
	
	private float turretRotationSpeed = 25;
	
	private Vector3 eulerToTarget = Vector3.zero;
	
	#region defaults
	void Start()
    {
        SetupWeapon();
    }
    void SetupWeapon()
    {
        // create weapon
        GameObject weaponGo = (GameObject)Instantiate(_weapon.gameObject, transform.position, transform.rotation);
        if (weaponGo == null) { Debug.LogError("Not instantiated"); return; }

        weaponGo.transform.parent = this.transform;
        // From here on _weapon points to the spawned copy, so fire points and firing act on the
        // instance rather than the prefab.
        this._weapon = weaponGo.GetComponent<VehWeapon>();

        this._weapon.FirePoints = _firePoint.ToArray();

        _weapon._openFire = false;
    }

	VehicelTargetibles GetPrimaryTarget()
	{
		if (_currentTargetableList!=null && _currentTargetableList.Count>0)
			return _currentTargetableList.First ();

		return null;
	}
    void UpdateFire()
    {
		bool isFire = false;

		VehicelTargetibles t = GetPrimaryTarget ();

		// Uses the aim result from the previous frame, because _turretOnTarget is only refreshed
		// at the end of Update.
		isFire = t!=null && t.Target!=null && _turretOnTarget;

		_weapon.Weapon_Fire(isFire, CurrentTargetList, null);
    }
    #endregion
    #region functions
    void Update () {
        UpdateFire();

		VehicelTargetibles t = GetPrimaryTarget ();
		if (t == null || t.Target == null) return;

		float vectorUp = Vector3.Dot (transform.up, t.Target.transform.position - transform.position);
		
		// Removing the part along the turret's up axis projects the target onto the turret's own
		// plane, so the base rotation is pure yaw.
		Vector3 targetPos = t.Target.transform.position - transform.up* vectorUp;
		
		qTurret = Quaternion.LookRotation (targetPos - transform.position, transform.up);
		
		transform.rotation = Quaternion.RotateTowards(transform.rotation, qTurret, turretRotationSpeed * Time.deltaTime);
		
		// Gun pitch comes from height over horizontal distance; a target 10 units up and 10 across
		// gives a 45° elevation.
		Vector3 local = new Vector3(0, vectorUp, (targetPos - transform.position).magnitude);
		
		qGun = Quaternion.LookRotation(local);
		
		if (_turretGun == null) return;
		
		if (Quaternion.Angle(qGunStart, qGun) > 5)
		{
			_turretGun.localRotation = Quaternion.RotateTowards(_turretGun.transform.localRotation, qGun, turretRotationSpeed * Time.deltaTime);
		}

		Vector3 local2 = transform.InverseTransformDirection((t.Target.transform.position - transform.position).normalized);
		Quaternion q2 = Quaternion.LookRotation(local2, Vector3.up);
		
		// Targets up to 10 degrees to either side count as on target.
		_turretOnTarget  = (Mathf.Abs(Mathf.DeltaAngle(0, q2.eulerAngles.y)) <= 10);
	}

	public void SetCurrentTargets(List<VehicelTargetibles> targets)
	{
		CurrentTargetList = targets;
	}
	
	protected void Damage()
	{
		// Only flashes a hit highlight on the global player's vehicle; no health changes here.
		if (_isDead == true) return;
		
		if (GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
			GameMode.instance.GlobalPlayer.Vehicle.HitHighlight(gameObject, 1.0f);
	}
	
	public void Death()
	{
		// The _isDead flag stops a second call from spawning another effect before Destroy takes
		// effect.
		if (_isDead == true) return;
		
		_isDead = true;
		
		if (_deathEffect != null)
		{
			Instantiate(_deathEffect.gameObject, transform.position, transform.rotation);
		}
		
		Destroy (gameObject);
	}
	#endregion
}
