/*
 * Drives one mothership turret. SetupWeapon spawns a weapon from a prefab under the firepoint and
 * caches its VehWeapon. UpdateTurret is called repeatedly with the current target: it turns the
 * base toward the target or an idle point, slerps the gun, decides by turret class whether to
 * fire, and passes that decision to the weapon. With no target, the aim point is a random spot
 * regenerated every two seconds of updates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum MothershipTurretClass
{
    Standart =0,
    Reilgun,
    Missiles
}

[System.Serializable]
public class MothershipTurret : MonoBehaviour
{

    public Mothership mother;
    public GameObject Weapon;
    VehWeapon realWeapon;
    BB_Item realWeaponItem;
    string realWeaponName;
    public Transform TurretPlace;
    public Transform TurretGun;
    public Transform Firepoint;
    public float FireAngleMinimum = 5.0f;
    public MothershipTurretClass WeaponClass =  MothershipTurretClass.Standart;
    [Range( 0.0f, 10.0f )]
    public float TurretTranslateSpeed = 1.0f;

    Vector3 targetPoint = Vector3.zero;
    [HideInInspector]
    public float TimeToIdle;

    private bool Enable = true;

    private VehicelTargetibles _targetigble = new VehicelTargetibles( null, null, 0.1f );

    public void SetupWeapon( Mothership m )
    {
        mother = m;

        
        if( Weapon == null )
        {
            Debug.LogError( "Weapon is null fck!" );
            return;
        }

        Transform tparent = TurretGun;
        if( Firepoint != null )
        {
            // The weapon is placed at the firepoint when one is set, and at the gun otherwise.
            tparent = Firepoint.transform;
        }

        GameObject willow = Instantiate( Weapon.gameObject, tparent.transform.position, tparent.transform.rotation ) as GameObject;

        if( willow == null )
        {
            Debug.LogError("Not instantiated" );
            return;
        }

        willow.transform.parent = tparent.transform;
        realWeapon = willow.GetComponent<VehWeapon>();

        realWeaponItem = willow.GetComponent<BB_Item>();
        if( realWeaponItem != null )
        {
            realWeaponName = realWeaponItem._name;
        }
        else
        {
            // Falls back to the prefab's name when the spawned weapon has no BB_Item.
            realWeaponName = Weapon.name;
        }

    }

    public void State( bool state )
    {
        Enable = state;
        if( TurretPlace != null )
        {
            TurretPlace.gameObject.SetActive( state );
        }
    }

    public void UpdateTurret( Targetable theTarget )
    {
        if( Enable == false )
            return;

        if( theTarget != null )
        {
            targetPoint = theTarget.transform.position;
        }

        // Takes the direction to the aim point in the base's local space, so the resulting angles
        // are relative to where the base currently faces.
        Vector3 localEnemyDir = TurretPlace.transform.InverseTransformDirection( ( targetPoint - TurretPlace.position ).normalized );
        Quaternion targetRot = Quaternion.LookRotation(localEnemyDir,Vector3.up);
        Vector3 euler = targetRot.eulerAngles;
        euler.x = Mathf.DeltaAngle( 0, euler.x );
        // DeltaAngle maps the 0 to 360 range of eulerAngles onto -180 to 180, so 350 becomes -10
        // and the sign gives the turn direction.
        euler.y = Mathf.DeltaAngle( 0, euler.y );

        float yaw   = Mathf.Clamp(euler.x, -1.0f, 1.0f);
        // Clamping to ±1 limits each base turn to TurretTranslateSpeed degrees. For example, a 30
        // degree offset at speed 1 turns the base 1 degree per call.
        float pitch = Mathf.Clamp(euler.y, -1.0f, 1.0f);

        if( TurretGun != null )
        {
            // Without a target, the gun eases back to the world identity rotation rather than
            // toward the idle point.
            Quaternion rot = theTarget != null ? Quaternion.LookRotation( targetPoint - TurretGun.transform.position, Vector3.up ) : Quaternion.identity;
            TurretGun.rotation = Quaternion.Slerp( TurretGun.transform.rotation, rot, Time.deltaTime * TurretTranslateSpeed );
        }

        bool bFire = false;
        switch( WeaponClass )
        {
            case MothershipTurretClass.Reilgun:
                // The base keeps turning until it is within FireAngleMinimum degrees of the aim
                // point, and only then is firing considered.
                if( Mathf.Abs( euler.y ) > FireAngleMinimum )
                {
                    TurretPlace.transform.Rotate( 0, pitch * TurretTranslateSpeed, 0 );
                }
                else if( theTarget != null && theTarget.gameObject.activeSelf == true  )
                {
                    VehShip tship =theTarget.GetVehicle();

                    // A railgun also fires at targets with no vehicle, while the standard class
                    // below needs a living vehicle.
                    bFire = tship == null || tship.Vehicle_GetDeathStatus() == false;
                }
                break;
            case MothershipTurretClass.Standart:


                if( Mathf.Abs( euler.y ) > FireAngleMinimum )
                {
                    TurretPlace.transform.Rotate( 0, pitch * TurretTranslateSpeed, 0 );
                }
                else if( theTarget != null && theTarget.gameObject.activeSelf == true )
                {
                    VehShip tship =theTarget.GetVehicle();
                     bFire = tship != null && tship.Vehicle_GetDeathStatus() == false;
                }

                    break;
            // Missile turrets do not turn the base; their missiles home on any live target.
            case MothershipTurretClass.Missiles:
                bFire = theTarget != null && theTarget.gameObject.activeSelf;
                break;
        }

        if( realWeapon != null )
        {
            if( theTarget != null ) 
            {
                _targetigble.Vehicle = theTarget.GetVehicle();
                _targetigble.Target = theTarget;
                List<Transform> tList = new List<Transform>();
                // Expects TurretGun to be assigned whenever a target is present. Its transform is
                // the only entry in the list passed to the weapon.
                tList.Add( TurretGun.transform );
                realWeapon.Weapon_Fire( bFire, _targetigble, tList);
            }
            else
            {
                // Without a target the weapon is told not to fire, and _targetigble still holds
                // the last target it was given.
                realWeapon.Weapon_Fire( false, _targetigble );
            }
        }
        else
        {
            Debug.LogError( "weapon is null" );
        }
        
        // The timer runs whether or not there is a target, but the idle point matters only when no
        // target overwrites targetPoint.
        TimeToIdle += Time.deltaTime;

        if( TimeToIdle > 2.0f )
        {
            GenerateTargetPoint();
            TimeToIdle = 0;
        }
    }

    private void GenerateTargetPoint()
    {
        int x = UnityEngine.Random.Range( -150, 150 );
        // Integer Range excludes the maximum, so offsets run -150 to 149 horizontally and -90 to
        // -1 vertically, always below the base.
        int y = UnityEngine.Random.Range( -90, 0 );
        int z = UnityEngine.Random.Range( -150, 150 );

        targetPoint = TurretPlace.transform.position + new Vector3( x, y, z );
    }

    public string GetWeaponName()
    {
        return realWeaponName;
    }

    public bool IsEnabled()
    {
        return Enable;
    }


}
