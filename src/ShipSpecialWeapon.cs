/*
 * Hides special-weapon parts one at a time as they fire and restores each after the reload delay.
 * Each fire call hides the part at the current index, advances the index cyclically, and after 90%
 * of the delay shows the part again unless the vehicle reports no ability uses left. Respawning
 * cancels pending restores and shows every part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipSpecialWeapon : MonoBehaviour
{
    [Header("Disabled on fire")] public List<GameObject> SpecialWeaponFireParts;

    private Ship _ship;
    private int _currentMissile = 0;
    /// <summary>
    /// One second by default; Initialize replaces it with the vehicle's ability delay when a
    /// vehicle is present.
    /// </summary>
    private float _abilityReloadTime = 1;

    public void Initialize(Ship ship)
    {
        _ship = ship;

        if (_ship.Vehicle != null)
        {
            _abilityReloadTime = _ship.Vehicle._shipAbilityDelay;
        }
    }

    public void OnSpecialWeaponFire(int count)
    {
        // With three parts, the index runs 0, 1, 2, then back to 0.
        StartCoroutine(FireProcess(_currentMissile));

        _currentMissile++;

        if (_currentMissile >= SpecialWeaponFireParts.Count)
        {
            _currentMissile = 0;
        }
    }

    private IEnumerator FireProcess(int missile)
    {
        StateMissiles(missile, false);

        // The part reappears slightly before the full delay; a 10-second delay shows it again
        // after 9 seconds.
        yield return new WaitForSeconds(_abilityReloadTime * 0.9f);

        bool status = true;

        if (_ship.Vehicle != null)
        {
            // With zero or fewer uses left, the part stays hidden.
            if (_ship.Vehicle.GetShipAbilityCnt() <= 0)
            {
                status = false;
            }
        }

        StateMissiles(missile, status);
    }

    private void StateMissiles(int missile, bool state)
    {
        if (SpecialWeaponFireParts == null || SpecialWeaponFireParts.Count == 0)
        {
            return;
        }

        // Clamps the index to [0, Count - 1]; the inner clamp keeps that upper bound from going
        // below 0.
        int index = Mathf.Clamp(missile, 0, Mathf.Clamp(SpecialWeaponFireParts.Count - 1, 0, int.MaxValue));

        GameObject obj = SpecialWeaponFireParts[index];

        if (obj != null)
        {
            obj.gameObject.SetActive(state);
        }
    }

    public void OnRespawn()
    {
        // Stopping the coroutines first keeps a late FireProcess from hiding a part after the
        // reset has shown it.
        StopAllCoroutines();
        ResetAll();
    }

    private void ResetAll()
    {
        if (SpecialWeaponFireParts == null || SpecialWeaponFireParts.Count == 0)
        {
            return;
        }

        for (int i = 0; i < SpecialWeaponFireParts.Count; i++)
        {
            StateMissiles(i, true);
        }
    }
}
