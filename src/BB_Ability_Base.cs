using UnityEngine;

/// <summary>
/// An aircraft's ability (and the ship's special weapon), spawned on the vehicle once per charge.
/// Like BB_Consumable_Base, the effect starts in Start and the object lives _abTimer seconds; an
/// ability with a weapon fires it once at the vehicle's target, and a ship ability reports that
/// shot to the vehicle.
/// </summary>
[AddComponentMenu("Black Bird/Ability/Base")]
public class BB_Ability_Base : MonoBehaviour
{
    public VehShip _abVehicle;
    public GameObject _abWeapon;

    public string _abName;
    public float _abTimer = 5f;

    public GameObject _abSfx;
    public AudioClip _abSound;

    public int _abUseMaxCount = 3;

    /// <summary>
    /// Set by the vehicle for the ship's special weapon, so each shot of the ability's weapon is
    /// reported through VehShip.OnSpecialAbilityFire.
    /// </summary>
    [HideInInspector]
    public bool _sendFireAbilityEvents;

    protected VehWeapon _abWpn;
    private bool _fired;

    public virtual void AbilityStart()
    {
    }

    public virtual void AbilityUpdate()
    {
    }

    public virtual void AbilityStop()
    {
    }

    public int GetAbilityUseMax()
    {
        return _abUseMaxCount;
    }

    void Start()
    {
        if (_abSfx != null)
        {
            _abSfx = Instantiate(_abSfx, transform.position, transform.rotation) as GameObject;
            _abSfx.transform.parent = transform;
        }

        if (_abSound != null && _abVehicle != null && _abVehicle._isGlobalPlayer && BB_AudioSys.instance != null && Camera.main != null)
        {
            BB_AudioSys.instance.Play(_abSound, Camera.main.transform, 0.3f, 1f, true, false);
        }

        if (_abWeapon != null && _abVehicle != null)
        {
            GameObject wpn = Instantiate(_abWeapon, transform.position, transform.rotation) as GameObject;
            _abWpn = wpn.GetComponent<VehWeapon>();
            _abWpn.Vehicle = _abVehicle;
            // One shot per use: the weapon is ready again only after the ability has ended.
            _abWpn._reloadTimeMax = Mathf.Max(_abTimer, 0.1f);
            _abWpn.OnWeaponFired += OnAbilityWeaponFired;
            wpn.transform.parent = _abVehicle.Aero != null ? _abVehicle.Aero.transform : transform;
        }

        if (!string.IsNullOrEmpty(_abName) && GUIText_Watcher.instance != null)
        {
            GUIText_Watcher.instance.AddString(_abName, 2.0f, 1f, 1f, 1f, 1f);
        }

        AbilityStart();

        if (_abTimer > 0f)
        {
            Destroy(gameObject, _abTimer);
        }
    }

    void Update()
    {
        if (_abWpn == null || _abVehicle == null)
        {
            return;
        }
        bool fire = !_fired && !_abVehicle.Vehicle_GetDeathStatus();
        _abWpn.Weapon_Fire(fire, _abVehicle.GetFirstTarget());
    }

    private void OnAbilityWeaponFired()
    {
        _fired = true;
        if (_sendFireAbilityEvents && _abVehicle != null)
        {
            _abVehicle.OnSpecialAbilityFire();
        }
    }

    void FixedUpdate()
    {
        AbilityUpdate();
    }

    void OnDestroy()
    {
        AbilityStop();

        if (_abWpn != null)
        {
            _abWpn.OnWeaponFired -= OnAbilityWeaponFired;
            _abWpn.Weapon_Free();
        }
    }
}
