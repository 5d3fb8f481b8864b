/*
 * Tracks one projectile mounted on a weapon pylon: launching hides its mesh and stores the launch
 * time, and Update re-arms it once the reload time has passed and the weapon's ammo exceeds what
 * is on the pylons. Start must run first, since it links the controller Update reads.
 */
using UnityEngine;

[System.Serializable]
public class WeapoonPilonProjectile 
{
    /// <summary>
    /// Not serialized, so the controller link comes only from Start.
    /// </summary>
    [System.NonSerialized]
    public WeaponPilon PilonController;
    public Transform Mesh;
    float reloadTimeMax;
    float reloadTime;
    bool isLaunched = false;

    protected float ReloadTimeMax 
    {
        get 
        {
            return this.reloadTimeMax;
        }
        set
        {
            this.reloadTimeMax = value;
            // Setting the maximum also resets reloadTime to it.
            this.reloadTime = this.reloadTimeMax;
        }
    }

    public bool IsLaunched 
    {
        get 
        {
            return this.isLaunched;
        }
        set 
        {
            this.isLaunched = value;
            if(this.isLaunched)
            {
                // Once launched, reloadTime holds a Time.time timestamp rather than a duration.
                this.reloadTime = Time.time;
            }

            if (this.PilonController != null) 
            {
                if (this.PilonController.Weapon != null) 
                {
                    this.PilonController.Weapon.ProjectilesOnPilons++;
                }
            }

            if(this.Mesh != null)
            {
                this.Mesh.gameObject.SetActive(!this.isLaunched);
            }
            else
            {
                Debug.LogError("No pilon mesh!");
            }
        }
    }

    public void Start(WeaponPilon controller, float reloadTime)
    {
        this.PilonController = controller;
        this.ReloadTimeMax = reloadTime;
    }

    public void Update(bool cantReload = false)
    {
        if(cantReload || !this.IsLaunched)
        {
            return;
        }

        // Example: reload 5 s, launched at 10 s; it re-arms on the first Update after 15 s if
        // ProjectilesOnPilons is below _ammo.
        if((Time.time - this.reloadTime > this.ReloadTimeMax) 
           && (this.PilonController.Weapon.ProjectilesOnPilons < this.PilonController.Weapon._ammo))
        {
            this.IsLaunched = false;
        }
    }


}
