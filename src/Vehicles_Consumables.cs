/*
 * Base class for timed vehicle abilities, each spawned as its own GameObject. Awake lets
 * subclasses set their properties. Start spawns the optional effect, sound and weapon, announces
 * the ability name, runs AbilityStart and schedules destruction after _abTimer. AbilityUpdate runs
 * every physics step and AbilityStop runs on destruction. ConsumablePreUseCheck lets a subclass
 * refuse use for a given vehicle.
 */
using UnityEngine;

public abstract class BB_Consumable_Base : MonoBehaviour
{
	public const int AB_ANTIMISSILE = 0;
	public const int AB_ATTACK = 0;

	

	public VehShip _abVehicle;
	public GameObject _abWeapon;

	public string   _abName;
	public float    _abTimer;

    public GameObject _abSfx;
    public AudioClip  _abSound;

   
    public int _abType;
    public VehWeapon _abWpn;
    public int _abUseMaxCount = 10;

    public virtual void AbilitySetProp()
    {

    }


    public virtual void AbilityStart()
    {
    }

    public virtual void AbilityUpdate()
    {
    }

    public virtual void AbilityStop()
    {
    }



    public virtual bool ConsumablePreUseCheck(VehShip vehicle)
    {
        return true;
    }



    void Awake() 
    {
        AbilitySetProp();

    }

    /// <summary>
    /// _abVehicle must be assigned after instantiation and before Start whenever a weapon is set,
    /// and whenever a sound is set. Awake has already run by that time.
    /// </summary>
    void Start() 
    {

	if (_abSfx != null)
		{
			_abSfx = Instantiate(_abSfx, transform.position, transform.rotation) as GameObject;          
			_abSfx.transform.parent = transform;        
		}
		
		   // Plays only when the vehicle's _isGlobalPlayer flag is set.
		   if ((_abSound != null) && _abVehicle._isGlobalPlayer && _abSound != null)
                {
                    BB_AudioSys.instance.Play(_abSound, Camera.main.transform, 0.3f);
                }
		
		if (_abWeapon != null)
		{
			
			// The weapon prefab must carry a VehWeapon component; its reload time is set to the
			// ability's duration.
			GameObject wpn = Instantiate (_abWeapon, transform.position, transform.rotation) as GameObject; 
		    _abWpn = wpn.GetComponent<VehWeapon>(); 
			_abWpn.Vehicle = _abVehicle;
			_abWpn._reloadTimeMax = _abTimer;
			
			if (_abVehicle.Aero != null)
			{
				_abWpn.transform.parent = _abVehicle.Aero.transform;
			}
			else
			{
				_abWpn.transform.parent = transform;
			}

			
		}
		
        GUIText_Watcher.instance.AddString(_abName, 2.0f, 1f, 1f, 1f, 1f);

		   AbilityStart();
		
		// With a zero timer, the ability stays alive until something else destroys it.
		if (_abTimer == 0) return;
			Destroy(gameObject, _abTimer);


    }

    public int GetAbilityType()
    {
        return _abType;
    }

    public int GetAbilityUseMax()
    {
        return _abUseMaxCount;
    }

    void FixedUpdate()
    {
		AbilityUpdate();
    }

    void OnDestroy()
    {
        AbilityStop();

    }

    /// <summary>
    /// Removes only this component, not its GameObject.
    /// </summary>
    void Free()
    {
        Destroy(this);
	}
}





[AddComponentMenu("Black Bird/Consumable/SRepair")]
public class Cons_Repair : BB_Consumable_Base
{
		public int repairHP = 200;
    
    public override void AbilitySetProp()
    {
        _abType = 0;
    }


    public override void AbilityStart()
    {
        _abVehicle._fireable.Repair(repairHP);
    }

    /// <summary>
    /// Allows use only while the ship is damaged, meaning its health fraction is below 1.0.
    /// </summary>
    public override bool ConsumablePreUseCheck(VehShip vehicle)
    {
        return vehicle._fireable.GetHealthProc() < 1.0f;
    }


}
