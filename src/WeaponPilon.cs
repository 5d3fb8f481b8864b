using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One pilon under the wing with its projectile meshes. A launch takes the next loaded projectile
/// off (its mesh hides); a launched projectile is loaded again after the weapon's reload time while
/// the weapon still has more ammo than sits on its pilons.
/// </summary>
[AddComponentMenu("Black Bird/Game/Weapon Pilon")]
public class WeaponPilon : MonoBehaviour
{
    [Header("Projectiles on this pilon")]
    public List<WeapoonPilonProjectile> WeapoonPilonProjectile = new List<WeapoonPilonProjectile>();

    [HideInInspector]
    public VehWeapon Weapon;

    public int ProjectilesOnThisPilon
    {
        get
        {
            return WeapoonPilonProjectile.Count(p => !p.IsLaunched);
        }
    }

    public void Initialize(VehWeapon weapon)
    {
        Weapon = weapon;
        foreach (WeapoonPilonProjectile projectile in WeapoonPilonProjectile)
        {
            projectile.Start(this, weapon._reloadTimeMax);
        }
    }

    public int GetProjectilesCount()
    {
        return WeapoonPilonProjectile.Count;
    }

    /// <summary>
    /// Launches the first loaded projectile; an empty pilon does nothing.
    /// </summary>
    public void Fire()
    {
        WeapoonPilonProjectile projectile = WeapoonPilonProjectile.FirstOrDefault(p => !p.IsLaunched);
        if (projectile != null)
        {
            projectile.IsLaunched = true;
        }
    }

    public void EmptyFull()
    {
        foreach (WeapoonPilonProjectile projectile in WeapoonPilonProjectile)
        {
            if (!projectile.IsLaunched)
            {
                projectile.IsLaunched = true;
            }
        }
    }

    /// <summary>
    /// Loads up to count projectiles, in order.
    /// </summary>
    public void Reload(int count)
    {
        foreach (WeapoonPilonProjectile projectile in WeapoonPilonProjectile)
        {
            if (count <= 0)
            {
                break;
            }
            if (projectile.IsLaunched)
            {
                projectile.IsLaunched = false;
            }
            count--;
        }
    }

    /// <summary>
    /// Removes the pilon with its projectiles when its weapon goes.
    /// </summary>
    public void DestroyPilon()
    {
        Weapon = null;
        if (this != null)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (Weapon == null)
        {
            return;
        }
        bool cantReload = Weapon.Vehicle != null && Weapon.Vehicle.Vehicle_GetDeathStatus();
        foreach (WeapoonPilonProjectile projectile in WeapoonPilonProjectile)
        {
            projectile.Update(cantReload);
        }
    }
}
