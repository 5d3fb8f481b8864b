/*
 * Tracks current and maximum health for an object, applying damage, repair and timed regeneration,
 * and keeps a cached health fraction for callers to read. Damage notifies a target object by
 * message; when health reaches zero it sends a death message and refills health to the maximum.
 * CalculateHealthProc raises the maximum whenever current health exceeds it.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Fireable Object")]
public class FireableObjects : MonoBehaviour
{
    public VehShip              Vehicle;

    [HideInInspector]
    public float _health;

    public float Health         = 100.0f;

    public float _regenSpeed    ;
    private float _regenDelay   ;
    public float _regenDelayMax = 1.0f;

    private bool _cantHit       = false;

    public bool Invincible      = false;
    [HideInInspector]
    public bool RewardWasSended = false;
    private float _health_p     = 1.0f;

    private void Awake()
    {
        SetMaxHealth();
    }

    public void Regeneration()
    {
        // Called repeatedly by outside code: every _regenDelayMax seconds it adds _regenSpeed
        // once, but only to a living object below its maximum, and the timer resets even when
        // nothing is added.
        if (_regenDelay <= 0)
        {
            if (_regenSpeed > 0 && _health < Health && _health > 0)
            {
                _health += _regenSpeed;
                StableHealth();
                CalculateHealthProc();
                Vehicle.OnRegen();
            }

            _regenDelay = _regenDelayMax;
            return;
        }

        _regenDelay -= Time.deltaTime;
    }

    public void Repair(int hp)
    {
        _health += hp;
        StableHealth();
        CalculateHealthProc();
        Vehicle.OnRegen();
    }

    private void StableHealth()
    {
        if (_health > Health)
        {
            _health = Health;
        }

    }

    public void SetHealth(float maxHP)
    {
        Health  = maxHP;
        _health = Health;
        CalculateHealthProc();
    }

    public void SetRegenSpeed(float speed)
    {
        _regenSpeed         = speed;
    }

    public void SetMaxHealth()
    {
        _health             = Health;
        CalculateHealthProc();
    }

    public void AddDamage(float dmg)
    {
        AddDamage(null, dmg);
    }

    public bool AddDamage(GameObject g, float dmg)
    {
        // Invincible objects, objects already at zero and objects with a negative maximum take no
        // damage and return false.
        if (!Invincible && _health > 0)
        {
            if (Health < 0)
            {
                return false;
            }
            _health -= dmg;
            CalculateHealthProc();

            if (g == null)
            {
                g = gameObject;
            }

            g.SendMessage("Damage", SendMessageOptions.DontRequireReceiver);

            // Returns true only on the hit that brings health to zero or below, and health is
            // refilled right after the Death message.
            if (_health <= 0)
            {
                g.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
                SetMaxHealth();
                return true;
            }
        }
        return false;
    }

    private void CalculateHealthProc()
    {
        if (Health < _health)
        {
            Health  = _health;
        }

        // Fraction of maximum: 25 of 100 gives 0.25.
        _health_p = (1.0f / Health * _health);
    }

    public float GetHealthProc(bool recalc = false)
    {
        if (recalc)
        {
            CalculateHealthProc();
        }

        return _health_p;
    }

    public float GetHealth()
    {
        return _health;
    }

    public float GetHealthMax()
    {
        return Health;
    }

    public void SetCantHit(bool state)
    {
        _cantHit        = state;
    }

    public bool GetCantHit()
    {
        return _cantHit;
    }

    public void NetDamage()
    {
        Debug.Log("DAMAGED!!!!");
        // Lowers current health by 10 with no clamping, no messages and no refresh of the cached
        // fraction.
        _health -= 10;
    }

}
