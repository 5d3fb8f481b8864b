/*
 * Drives a networked AI ship that wanders between random points above its start position, picks an
 * object tagged "Mothership" within AttackDistance as its target, and aims and fires its turrets
 * at it. Each frame on the owning client, UpdateAI turns the next waypoint into steering inputs,
 * UpdateMovement turns those inputs into position and rotation, and a target search runs about
 * once a second. Other clients ease toward the position, rotation and target sent in
 * OnPhotonSerializeView. Turrets update on every client. Damage, death and respawn go to all
 * clients by RPC, but only the owner applies damage, schedules the respawn and picks the new
 * position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class VehicleAI : Photon.MonoBehaviour {
    /// <summary>
    /// Null entries are skipped in Start and UpdateTurrets, but the list itself must be assigned.
    /// </summary>
    public List<MothershipTurret> MothershipWeapons;

	/// <summary>
	/// Each frame, movement speed is a SmoothDamp from this value toward zero. This field is never
	/// changed here, so the speed depends on it and on the velocity carried in
	/// _forwardSpeedSmoothRef.
	/// </summary>
	public float _forwardSpeed								= 0.0f;
	private float _forwardSpeedSmoothRef					= 0.0f;
	public float _vehicleForwardSpeedSmooth					= 15.0f;
	public float _orientSpeed								= 0.5f;								// Orientation Speed
	public float _vehicleOrientSpeedSmooth					= 5.0f;								// Orientation Speed Smooth ( Time )
	public float _orientZAngleMax							= 15.0f;							// Orientation Angle Max
	public float _vehicleOrientZSpeedSmooth				    = 1.0f;								// Orientation Angle Speed ( Time to max angle )
	/// <summary>
	/// Accumulated Euler angles in degrees, applied as localRotation. x is clamped to ±25, y grows
	/// without bound, and z is eased toward a bank angle.
	/// </summary>
	private Vector3 _orient = new Vector3(0, 0, 0);												// Target Orientation
	/// <summary>
	/// SmoothDamp velocities. The y slot serves pitch and the x slot serves yaw, the reverse of the
	/// _orient axes.
	/// </summary>
	private Vector3 _orient_ref = new Vector3(0, 0, 0);


    /// <summary>
    /// Steering inputs written by UpdateAI on the owner. The orient values are clamped to -1..1.
    /// </summary>
    [HideInInspector]
    public int _controlMoveForward = 0;
    [HideInInspector]
    public float _controlOrientX = 0.0f;
    [HideInInspector]
    public float _controlOrientY = 0.0f;

    public GameObject Chunks;


    [Range(1, 1000)]
    public int WaypointReached = 300;
    [Range(1, 1000)]
    public int AttackDistance = 300;
    private Vector3 destination = Vector3.zero;
    /// <summary>
    /// Set in Start and used as the anchor for every waypoint and every respawn position.
    /// </summary>
    public Vector3 destinationStart = Vector3.zero;

    public GameObject Target;
    /// <summary>
    /// Seconds since the last target search. The search runs once this passes 1.
    /// </summary>
    float tListDelay = 0;

    public FireableObjects Fireable;

    /// <summary>
    /// Set on death and cleared on respawn. It reaches all clients through the death and respawn
    /// RPCs.
    /// </summary>
    public bool IsDeadds = false;

	void Start () {
        // Must be set before AIGenerateDestPoint, which offsets from it.
        destinationStart = transform.position;
        AIGenerateDestPoint();

        foreach (MothershipTurret tur in MothershipWeapons.Where(w => w != null))
        {
            tur.SetupWeapon();
        }

        // If this component is absent, DamageVehicle_MP applies no damage.
        Fireable = GetComponent<FireableObjects>();
	}

    /// <summary>
    /// Last pose received from the owner. Until the first packet arrives, remote copies ease toward
    /// the origin and identity rotation.
    /// </summary>
    Vector3 correctPlayerPos = Vector3.zero;
    Quaternion correctPlayerRot = Quaternion.identity;

    void Update()
    {      
        if (!photonView.isMine)
        {
            // A lerp factor of Time.deltaTime closes only a small part of the gap each frame
            // (about 1/60 at 60 fps), so remote copies trail the owner.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime);
        }
        else
        {
            // This return also skips UpdateTurrets for the owner while it is dead.
            if (ISDead()) return;


            UpdateAI();

            UpdateMovement();

            tListDelay += Time.deltaTime;
            if (tListDelay > 1)
            {
                CreateTargetList();
                tListDelay = 0;
            }
        }

        // Runs on remote copies too, using the Target they receive through serialization.
        UpdateTurrets();
    }

    /// <summary>
    /// Writes and reads must keep the same order: target view ID (0 means none), then position,
    /// then rotation.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            int trg = 0;
            if (Target != null)
            {
                trg = Target.GetPhotonView().viewID;
            }
            stream.SendNext(trg);

            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }
        else
        {

            GameObject trg = null;

            int viewId = (int)stream.ReceiveNext();
            // An ID of 0 leaves the receiver's Target unchanged. A nonzero ID whose view isn't
            // found sets Target to null.
            if (viewId != 0)
            {
                PhotonView view = PhotonView.Find(viewId);
                if (view != null)
                    trg = view.gameObject;
                Target = trg;
            }

            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
        }
    }

    private void AIGenerateDestPoint()
    {
        // The integer Range excludes its maximum, so x and z offsets fall in -50..49 and the
        // height in 100..119. For a start at y 10, the waypoint lies at y 110 to 129.
        float genDestX = destinationStart.x + UnityEngine.Random.Range(-50, 50);
        float genDestY = destinationStart.y + UnityEngine.Random.Range(100, 120);
        float genDestZ = destinationStart.z + UnityEngine.Random.Range(-50, 50);

        destination = new Vector3(genDestX, genDestY, genDestZ);
    }
    void UpdateAI()
    {
        Vector3 dir = (destination - transform.position).normalized;
        // Converting to local space makes LookRotation's angles relative to the current heading.
        dir = transform.InverseTransformDirection(dir);

        Quaternion targetRotation = Quaternion.LookRotation(dir, Vector3.up);
        Vector3 eulTargetAngles = targetRotation.eulerAngles;
        // DeltaAngle maps 0..360 to -180..180, so 350 becomes -10.
        eulTargetAngles.x = Mathf.DeltaAngle(0.0f, eulTargetAngles.x);
        eulTargetAngles.y = Mathf.DeltaAngle(0.0f, eulTargetAngles.y);


        if (Vector3.Distance(transform.position, destination) < WaypointReached)
            AIGenerateDestPoint();

        _controlMoveForward = 1;
        // Local pitch feeds _controlOrientY and local yaw feeds _controlOrientX. Dividing by 180
        // scales them, so a yaw of 90 degrees gives 0.5.
        _controlOrientY = Mathf.Clamp(eulTargetAngles.x / 180.0f, -1, 1);
        _controlOrientX = Mathf.Clamp(eulTargetAngles.y / 180.0f, -1, 1);
    }
    void ClearControls()
    {
        _controlOrientX = 0;
        _controlOrientY = 0;
        _controlMoveForward = 0;
    }

    void UpdateTurrets()
    {
        foreach (MothershipTurret tur in MothershipWeapons.Where(w => w != null))
        {
            tur.UpdateTurret(Target);
        }
    }

    [Serializable]
    public class MothershipTurret
    {
        public GameObject Weapon;
        private VehWeapon realWeapon;
        private BB_Item realWeaponItem;
        private string realWeaponName;

        public Transform TurretPlace;
        public Transform TurretGun;
        public Transform Firepoint;

        public float FireAngleMinimum = 5f;


        [HideInInspector]
        public float TimeToIdle = 0;
        private Vector3 targetPoint = Vector3.zero;

        public global::MothershipTurretClass WeaponClass = global::MothershipTurretClass.Standart;
        [Range(0, 10)]
        public float TurretTranslateSpeed = 1;


        public void SetupWeapon()
        {
            if (Weapon == null) return;

            // The weapon spawns at Firepoint if one is set, otherwise at TurretGun, and is
            // parented there so it follows the gun.
            Transform trWep = TurretGun;
            if (Firepoint != null)
                trWep = Firepoint.transform;

            GameObject wep = Instantiate(Weapon, trWep.transform.position, trWep.transform.rotation) as GameObject;
            if (wep == null) return;

            wep.transform.parent = trWep.transform;

            realWeapon = wep.GetComponent<VehWeapon>();

            realWeaponItem = wep.GetComponent<BB_Item>();
            // The reported name comes from BB_Item._name when that component exists, otherwise
            // from the prefab name.
            if (realWeaponItem != null)
                realWeaponName = realWeaponItem._name;
            else
                realWeaponName = Weapon.name;
        }

        public void UpdateTurret( GameObject theTarget )
        {
            GameObject theTargetReal = null;

            // targetPoint changes only when there is a target. Otherwise it keeps the last idle
            // point or the last target position.
            if (theTarget != null)
            {
                theTargetReal = theTarget;
                targetPoint = theTarget.transform.position;
            }

            // The direction is in TurretPlace's local space, so the y angle is the target's
            // horizontal offset from the mount's forward.
            Vector3 directionToTarget = TurretPlace.transform.InverseTransformDirection((targetPoint - TurretPlace.position).normalized);
            Quaternion directionQuaternion = Quaternion.LookRotation(directionToTarget, Vector3.up);

            Vector3 TurretPlaceAngle = directionQuaternion.eulerAngles;
            TurretPlaceAngle.x = Mathf.DeltaAngle(0.0f, TurretPlaceAngle.x);
            TurretPlaceAngle.y = Mathf.DeltaAngle(0.0f, TurretPlaceAngle.y);

            var tX = Mathf.Clamp(TurretPlaceAngle.x, -1, 1);
            // Clamping to ±1 limits each mount yaw step to at most TurretTranslateSpeed degrees.
            var tY = Mathf.Clamp(TurretPlaceAngle.y, -1, 1);
            if (TurretGun != null)
            {
                // With no target, the gun eases toward the identity world rotation.
                Quaternion rot = (theTarget != null)?Quaternion.LookRotation(targetPoint - TurretGun.transform.position, Vector3.up):Quaternion.identity;
                TurretGun.rotation = Quaternion.Slerp(TurretGun.transform.rotation, rot, Time.deltaTime * TurretTranslateSpeed);
            }

            bool allowFire = false;
            switch (WeaponClass)
            {
                case global::MothershipTurretClass.Reilgun: 
                    break;
                case global::MothershipTurretClass.Standart:

                    // For example, a 30-degree offset at speed 1 turns the mount 1 degree per
                    // frame, taking about 25 frames to come within a FireAngleMinimum of 5 before
                    // fire is allowed.
                    if (Mathf.Abs(TurretPlaceAngle.y) > FireAngleMinimum)
                    {
                        TurretPlace.transform.Rotate(0, tY * TurretTranslateSpeed, 0);
                    }
                    else
                    {
                        if (theTarget != null)
                        {
                            var mgTest = theTarget.GetComponent<VehShip>();
                            // Firing is allowed when the target has no VehShip or its VehShip is
                            // not dead.
                            allowFire = (mgTest == null || !mgTest.Vehicle_GetDeathStatus());
                        }
                    }

                    break;
                case global::MothershipTurretClass.Missiles:

                    // Missile turrets fire whenever the horizontal offset is under 80 degrees and
                    // never rotate the mount.
                    if (Mathf.Abs(TurretPlaceAngle.y) < 80)
                    {
                        if (theTarget != null)
                        {
                            var mgTest = theTarget.GetComponent<VehShip>();
                            allowFire = (mgTest == null || !mgTest.Vehicle_GetDeathStatus());
                        }
                    }

                    break;

            }

            // Called every frame, so the weapon also receives false when firing is not allowed.
            if (realWeapon != null) realWeapon.Weapon_Fire(allowFire, (VehicelTargetibles)null, new List<Transform> { TurretGun });
            // The timer runs even while there is a target. A new idle point is drawn every 2
            // seconds, but a present target overwrites it on the next call.
            TimeToIdle += Time.deltaTime;
            if (TimeToIdle > 2)
            {
                GenerateTargetPoint();
                TimeToIdle = 0;
            }

        }

        private void GenerateTargetPoint()
        {
            int _X = UnityEngine.Random.Range(-150, 150);
            // The vertical offset is -90..-1, so idle aim always points below the mount.
            int _Y = UnityEngine.Random.Range(-90, 0);
            int _Z = UnityEngine.Random.Range(-150, 150);
            targetPoint = TurretPlace.transform.position + new Vector3(_X, _Y, _Z);
        }

        public string GetWeaponName()
        {
            return realWeaponName;
        }

    }

    [Serializable]
    public enum MothershipTurretClass
    {
        Standart = 1,
        Reilgun = 2,
        Missiles = 3,
    }

    public void DamageVehicle(float f)
    {
        // Non-positive damage and damage to a dead ship are dropped before any RPC is sent.
        if (f <= 0f || ISDead()) return;

        object[] args = new object[]
		{
			f
		};

        photonView.RPC("DamageVehicle_MP", PhotonTargets.All, args, string.Empty);
    }

    [RPC]
    public void DamageVehicle_MP(object[] args, string s, PhotonMessageInfo info)
    {
        float f = (float)args[0];

        // Every client receives the RPC, but only the owner applies the damage.
        if (!photonView.isMine) return;

        if (Fireable != null)
            Fireable.AddDamage(gameObject, f);


    }

    public void Death()
    {
        if (!photonView.isMine) return;

        Debug.Log("Death Global");

        // The flag guard means repeated Death calls schedule only one Respawn, 5 seconds later.
        if (!IsDeadds)
        {
            Invoke("Respawn", 5);
            IsDeadds = true;

            DeathVehicle(IsDeadds);
        }
    }
    public void DeathVehicle(bool status)
    {
        object[] args = new object[]
		{
            status
		};

        photonView.RPC("DeathVehicle_MP", PhotonTargets.All, args, string.Empty);
    }

    [RPC]
    public void DeathVehicle_MP(object[] args, string s, PhotonMessageInfo info)
    {
        bool status = (bool)args[0];
        IsDeadds = status;
        // Every client hides the ship and spawns its own debris.
        if (IsDeadds)
        {
            HideVehicle( transform, false );

            if (Chunks != null)
            {
                GameObject chunks = Instantiate(Chunks, transform.position, transform.rotation) as GameObject;
                if (chunks != null)
                {
                    chunks.GetComponent<Chunk>().Push(new Vector3(UnityEngine.Random.Range(0, 0), UnityEngine.Random.Range(0, 0), 10000), new Vector3(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-30, 30)));
                }
            }
        }
    }

    public void Respawn()
    {
        Debug.Log("Respawn ");

        if (!photonView.isMine) return;

        RespawnVehicle();

    }

    public void HideVehicle( Transform t, bool status)
    {
        // Recurses over children only, not t itself. Kinematic is toggled only on objects that
        // also have a collider.
        foreach (Transform trt in t)
        {
            if (trt.gameObject.renderer != null)
                trt.gameObject.renderer.enabled = status;

            if (trt.gameObject.collider != null)
            {
                trt.gameObject.collider.enabled = status;
                if (trt.gameObject.rigidbody != null)
                    trt.gameObject.rigidbody.isKinematic = !status;
                
            }

            HideVehicle( trt, status);
        }

    }

    public void RespawnVehicle()
    {
        object[] args = new object[]
		{

		};

        photonView.RPC("RespawnVehicle_MP", PhotonTargets.All, args, string.Empty);
    }

    [RPC]
    public void RespawnVehicle_MP(object[] args, string s, PhotonMessageInfo info)
    {
        Debug.Log("Respawn!");

        // Only the owner moves the ship, using the same offsets as waypoints. Remote copies
        // receive the new position through serialization.
        if (photonView.isMine)
        {
            float genDestX = destinationStart.x + UnityEngine.Random.Range(-50, 50);
            float genDestY = destinationStart.y + UnityEngine.Random.Range(100, 120);
            float genDestZ = destinationStart.z + UnityEngine.Random.Range(-50, 50);

            transform.position = new Vector3(genDestX, genDestY, genDestZ);            
        }

        HideVehicle(transform, true);

        IsDeadds = false;

    }

    public bool ISDead()
    {
        return IsDeadds;
    }

    private void CreateTargetList()
    {
        GameObject[] plrs = GameObject.FindGameObjectsWithTag("Mothership");
        // Target is cleared first. The first tagged object within range, in FindGameObjectsWithTag
        // order, wins, which is not necessarily the nearest.
        Target = null;

        if (!plrs.Any()) return;

        foreach (GameObject plr in plrs)
        {
            if( Vector3.Distance(plr.transform.position, transform.position) < AttackDistance )
            {
                Target = plr;
                return;
            }
        }
    }

    void UpdateMovement()
    {
        float _actualForwardSpeed = Mathf.SmoothDamp(_forwardSpeed, 0, ref _forwardSpeedSmoothRef, _vehicleForwardSpeedSmooth, 999.0f, Time.deltaTime);

        // Pitch accumulates a smoothed increment each frame. Yaw below does the same without a
        // clamp.
        _orient.x += Mathf.SmoothDamp(0.0f, _controlOrientY * _orientSpeed, ref _orient_ref.y, _vehicleOrientSpeedSmooth, 999.0f, Time.deltaTime);
        _orient.x = Mathf.Clamp(_orient.x, -25.0f, 25.0f);

        _orient.y += Mathf.SmoothDamp(0.0f, _controlOrientX * _orientSpeed, ref _orient_ref.x, _vehicleOrientSpeedSmooth, 999.0f, Time.deltaTime);

        // Banks toward -_orientZAngleMax times the yaw input, so an input of 0.5 with a maximum of
        // 15 gives -7.5 degrees.
        _orient.z = Mathf.SmoothDamp(_orient.z, -_orientZAngleMax * _controlOrientX, ref _orient_ref.z, _vehicleOrientZSpeedSmooth, 999.0f, Time.deltaTime);

        // Change plane position///////////////////////////////////////////////////////////////////////////
        transform.position += transform.forward * _actualForwardSpeed * Time.deltaTime;
        // Angle of the plane (Orientation)
        transform.localRotation = Quaternion.Euler(this._orient.x, this._orient.y, this._orient.z);

    }


}
