/*
 * Ship component that holds tuning values and links its optional parts (main gun, special weapon,
 * landing gear, fuel) to a VehShip vehicle. Start resolves the nation and animator, then
 * initializes each part with this ship, and the parts read Vehicle from it, so SetVehicle has to
 * run before Start for any vehicle-dependent setup. FixedUpdate does nothing until Vehicle is set,
 * then turns the engines and feeds speed and orientation into the animator. The remaining public
 * methods forward events to the parts, destroy effects, or apply upgrade values.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Ship : MonoBehaviour
{
    /// <summary>
    /// Assigned at runtime through SetVehicle and not serialized; while it is null, FixedUpdate and
    /// the vehicle-dependent part setup are skipped.
    /// </summary>
    [NonSerialized]
    public VehShip Vehicle;

    [Header("Main Gun place overrider Group (Link if needed)")]
    public ShipMainGun MainGun;

    [Header("Special Weapon Controller (Link if needed)")]
    public ShipSpecialWeapon SpecialWeapon;
    public bool SpecialWeaponCamera = true;

    [Header("Chassing Group (Link if needed)")]
    public ShipChassing Chassing;

    [Header("Fuel Control (Link it)")]
    public AircraftFuelBehaviour Fuel;

    [Header("Ship Generation")]
    public int Generation = 1;

    [Header("Ship Properties")]
    public float prop_firepower = 0.5f;

    public float prop_forwardMax = 20;
    public float prop_forsageMax = 40;

    public float prop_forwardMin = 1;
    public float prop_forwardMed = 1;

    public float prop_angleZMax = 20;

    public float prop_angleZSmooth = 30;

    public float prop_orientSMax = 20;

    public float prop_rlStrailMax = 5;
    public float prop_rlStrailSmooth = 30;

    public float prop_hpMax = 350;

    /// <summary>
    /// ObscuredBool from the anti-cheat library keeps the in-memory value masked while it is used
    /// like a normal bool.
    /// </summary>
    public ObscuredBool Allowed = true;

    [Header("Text")]
    public string _shipDisplayName;

    public System.Collections.Generic.List<ShipPilos> PilonsPoints;

    [Header("Nation")]
    public NationType _shipNation;
    /// <summary>
    /// Filled by LoadNation, and stays null if the scene has no BB_NationBehaviour.
    /// </summary>
    private Nation _nation;

    [Header("Ship icon")]
    public Sprite _shipIcon;

    [Header("Metrics")]
    public float _shipMetricsSpeedMax = 2410;

    public GameObject ShipRoot;
    public GameObject RotableEngines;
    public GameObject AnimationRoot;
    public GameObject Chunk;

    public GameObject PushSfx;
    public Distruction_Aircraft DistructionModel;

    public Transform[] PushPoint;
    public Transform[] Trais;

    public float prop_hpRegen = 0;
    public bool prop_UseFastback = false;
    public GameObject _shipAbility;

    public AudioClip[] _SpecSwitchSound;
    public int _shipAbilityUseCnt;
    public float _shipAbilityDelayClose;
    public float _shipAbilityDelayMax;
    private BB_Item _item;

    /// <summary>
    /// Found only when ShipRoot carries an Animator and AnimationRoot is linked; while it is null,
    /// animation updates are skipped.
    /// </summary>
    private Animator shipAnimControl;

    private void Awake()
    {
        _item = GetComponent<BB_Item>();
    }

    /// <summary>
    /// The parts read Vehicle during their Initialize calls, so if the vehicle is set after this
    /// point, the main gun keeps its own fire points, the special weapon keeps its one-second
    /// default reload, and fuel is never initialized.
    /// </summary>
    void Start()
    {
        LoadNation();

        InitialAnimControl();

        InitializeChassing();
        InitializeMainGun();
        InitializeSpecialWeapon();
        InitializeFuel();
    }

    /// <summary>
    /// Takes the first BB_NationBehaviour found in the scene and asks it for the nation that
    /// matches _shipNation.
    /// </summary>
    private void LoadNation()
    {
        var manager = FindObjectOfType<BB_NationBehaviour>();

        if (manager != null) _nation = manager.GetNation(_shipNation);
    }

    /// <summary>
    /// Returns null before Start has run, or if no nation manager was found.
    /// </summary>
    public Nation GetShipNation()
    {
        return _nation;
    }

    /// <summary>
    /// Re-applies the gun's hide behaviour so that newly equipped primary weapons also get their
    /// meshes hidden.
    /// </summary>
    public void OnShipWeaponPrimaryChanged()
    {
        if (MainGun != null)
        {
            MainGun.SetupBehaviour();
        }
    }

    public void OnShipWeaponSecondaryChanged()
    {
    }

    public void OnSpecialWeaponFired(int count = 1)
    {
        if (SpecialWeapon != null)
        {
            SpecialWeapon.OnSpecialWeaponFire(count);
        }
    }

    public void OnVehicleRespawn()
    {
        if (SpecialWeapon != null) SpecialWeapon.OnRespawn();
    }

    void FixedUpdate()
    {
        if (Vehicle == null) return;

        // The pitch is -90 * (1 - forsage). For example, forsage 0 gives -90 degrees, 0.5 gives
        // -45 and 1 gives 0.
        if (RotableEngines)
            RotableEngines.transform.localRotation = Quaternion.Euler(-90f * (1 - Vehicle._forsageSpeed), 0, 0);

        UpdateAnimations();
    }

    /// <summary>
    /// Destroys the whole ship GameObject together with its child parts.
    /// </summary>
    public void Free()
    {
        Destroy(transform.gameObject);
    }

    public void SetVehicle(VehShip v)
    {
        this.Vehicle = v;
    }

    public GameObject GetShipRoot()
    {
        return ShipRoot;
    }

    public bool GetFastback()
    {
        return prop_UseFastback;
    }

    /// <summary>
    /// Spawns one PushSfx copy at each push point and parents it to the ship so the effect moves
    /// with it; each PushPoint entry must be non-null.
    /// </summary>
    public void UsePushPoint()
    {
        if (PushSfx != null)
            for (int i = 0; i < PushPoint.Length; i++)
            {
                GameObject sfx = Instantiate(PushSfx, PushPoint[i].transform.position,
                    PushPoint[i].transform.rotation) as GameObject;
                sfx.transform.parent = transform;
            }
    }


    /// <summary>
    /// Trails are destroyed rather than deactivated, so this cannot be undone.
    /// </summary>
    public void DisableTrails()
    {
        if (Trais.Length > 0)
            for (int i = 0; i < Trais.Length; i++)
            {
                Destroy(Trais[i].gameObject);
            }
    }

    /// <summary>
    /// Destroys every non-null push point object and skips null entries.
    /// </summary>
    public void DisablePushPoint()
    {
        if (PushPoint.Length > 0)
            for (int i = 0; i < PushPoint.Length; i++)
            {
                Transform point = PushPoint[i];

                if (point != null)
                {
                    Destroy(point.gameObject);
                }
            }
    }

    /// <summary>
    /// Upgrade levels are 1-based. Level n reads index n-1 from each of the four modification
    /// arrays, so level 3 reads element 2, and 0 or less keeps the prefab values. The level must
    /// not be greater than the arrays' length.
    /// </summary>
    public void UseUpgradeLevel(int upgrade)
    {
        if (upgrade > 0)
        {
            BB_Modifications mod = GetComponent<BB_Modifications>();

            if (mod != null)
            {
                prop_hpMax = mod.params_hp_dmg[upgrade - 1];
                prop_hpRegen = mod.params_regen_dmg[upgrade - 1];

                prop_forsageMax = mod.params_spd_ammo[upgrade - 1];

                prop_orientSMax = mod.params_orient_ops[upgrade - 1];

                Debug.Log("Used HP: " + prop_hpMax + " Level: " + upgrade);
            }
        }
    }


    /// <summary>
    /// Forwards damage to the destruction model only when one is linked.
    /// </summary>
    public void UseDistructionModel_SetDamage(float dmg, bool explode = false)
    {
        if (DistructionModel != null)
            DistructionModel.SetDistruction(dmg, explode);
    }

    /// <summary>
    /// The check looks at ShipRoot, but the Animator itself is taken from AnimationRoot; ShipRoot
    /// must be linked.
    /// </summary>
    private void InitialAnimControl()
    {
        if (ShipRoot.GetComponent<Animator>() != null)
            if (AnimationRoot != null)
                shipAnimControl = AnimationRoot.GetComponent<Animator>();
    }

    private void UpdateAnimations()
    {
        if (shipAnimControl != null)
        {
            // Speed = clamp((forward + forsage - 1) * 2, -1, 2). Forward 1 with forsage 0 gives 0,
            // forward 1 with forsage 1 gives 2, and forward 0 with forsage 0 gives -2, which
            // clamps to -1.
            float shipSpeed = Mathf.Clamp((-1f + Vehicle._forwardSpeed + Vehicle._forsageSpeed) * 2, -1f, 2f);
            shipAnimControl.SetFloat("Speed", shipSpeed);

            shipAnimControl.SetFloat("OrientY", Vehicle._controlOrientY);
            shipAnimControl.SetFloat("OrientX", Vehicle._controlOrientX);
        }
    }

    /// <summary>
    /// Sets WpnEnable and also resets the animator object's scale to one; it only logs an error
    /// when there is no animator.
    /// </summary>
    public void ActivateSpecialWeapon(bool status)
    {
        if (shipAnimControl != null)
        {
            shipAnimControl.SetBool("WpnEnable", status);
            shipAnimControl.transform.localScale = Vector3.one;
        }
        else
            Debug.LogError("No anim control!");
    }

    /// <summary>
    /// Requires an animator to have been found in Start.
    /// </summary>
    public void PresentAnimations()
    {
        shipAnimControl.SetBool("WpnEnable", true);
    }

    public GameObject GetShipAbility()
    {
        return _shipAbility;
    }

    /// <summary>
    /// Initialize has to run before SetupBehaviour, because SetupBehaviour reads the ship stored by
    /// Initialize.
    /// </summary>
    private void InitializeMainGun()
    {
        if (MainGun == null) return;

        MainGun.Initialize(this);
        MainGun.SetupBehaviour();
    }

    private void InitializeSpecialWeapon()
    {
        if (SpecialWeapon != null) SpecialWeapon.Initialize(this);
    }

    private void InitializeChassing()
    {
        if (Chassing != null) Chassing.Initialize(this);
    }

    /// <summary>
    /// Fuel is set up only for the global player's vehicle; other ships leave the component
    /// uninitialized.
    /// </summary>
    private void InitializeFuel()
    {
        if (Vehicle != null && Vehicle._isGlobalPlayer)
        {
            if (Fuel == null) return;

            Fuel.Initialize(this);
        }
    }

    /// <summary>
    /// Goes through the Chassing property, so the gear's animation, sound and renderer changes all
    /// follow.
    /// </summary>
    public void LandingGear(bool state = true)
    {
        if (Chassing != null) Chassing.Chassing = state;
    }

    /// <summary>
    /// Reports false when no gear component is linked.
    /// </summary>
    public bool GetLandingGearStatus()
    {
        if (Chassing == null) return false;

        return Chassing.Chassing;
    }

    public BB_Item GetBbItem()
    {
        return _item;
    }
}
