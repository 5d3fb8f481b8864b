/*
 * Mirrors the vehicle's primary-fire input onto an animator bool and up or down sounds, and hands
 * its fire points to the vehicle. Initialize stores the ship and, when a vehicle exists, overrides
 * the vehicle's primary fire positions. After that, Update polls the fire input each frame, and
 * the Fire setter ignores repeated values, so animation and sound change only on transitions.
 * SetupBehaviour hides the vehicle's primary weapon meshes when HideBehaviour is HIDE_WEAPON.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipMainGun : MonoBehaviour
{
    public const string FIRE_ANIM_NAME = "IsFiringGun";

    [Header("Fire Point")] public List<Transform> FirePoints = new List<Transform>();

    [Header("Animations")] public Animator AnimController;

    [Header("Audio Clips for Animations")] public AudioClip UpAudio;
    public AudioClip DownAudio;

    public ShipGunBehaviour HideBehaviour = ShipGunBehaviour.HIDE_WEAPON;

    private Ship _ship;
    private bool _fire;

    public bool Fire
    {
        get { return _fire; }
        set
        {
            // Without this early return, the sound would replay every frame while the trigger is
            // held.
            if (_fire == value) return;

            _fire = value;

            OnStateChanged(_fire);
        }
    }

    public void Initialize(Ship ship)
    {
        _ship = ship;

        if (_ship.Vehicle == null) return;

        // An empty list is only logged and is still passed to the vehicle.
        if (FirePoints.Count == 0) Debug.LogError("Fire poin is null");

        _ship.Vehicle.OverridePrimaryWeaponFirePosition(FirePoints);
    }

    private void OnStateChanged(bool newState)
    {
        if (AnimController != null)
        {
            AnimController.SetBool(FIRE_ANIM_NAME, newState);
        }

        // A true state plays UpAudio and a false state plays DownAudio.
        AudioClip sound = !newState ? DownAudio : UpAudio;

        if (sound != null)
        {
            BB_AudioSys.instance.Play(sound, transform);
        }
    }

    private void Update()
    {
        // Stays idle until Initialize has stored a ship.
        if (_ship == null) return;

        if (_ship.Vehicle != null)
        {
            Fire = _ship.Vehicle._controlFirePrimary;
        }
    }

    public void SetupBehaviour()
    {
        // Any value other than HIDE_WEAPON leaves the weapon meshes visible.
        switch (HideBehaviour)
        {
            case ShipGunBehaviour.HIDE_WEAPON:
            {
                // Has an effect only after Initialize with a vehicle present; earlier calls do
                // nothing.
                if (_ship != null && _ship.Vehicle != null)
                {
                    foreach (VehWeapon vw in _ship.Vehicle.GetPrimaryWeapons())
                    {
                        if (vw != null) vw.HideWeaponMesh();
                    }
                }
            }
                break;
            default:
                break;
        }
    }
}
