using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class AircraftFuelBehaviour : MonoBehaviour
{
	public const float FUEL_MINIMUM = 0.5f;
	public const FuelSaveType SaveType = FuelSaveType.ONDESTROY;
	public const string FUEL_SAVE_VALUE = "FUEL";

	[Header("Maximum fuel of aicraft")]
	public ObscuredInt FuelMax = 100;

	[Header("Spend tweaks")]
	public ObscuredInt SpendTime = 5;
	public ObscuredInt SpendValuePerTime = 1;

	[Header("Regen tweaks")]
	public ObscuredInt RegenTime = 1;
	public ObscuredInt RegenValuePreTime = 2;

	[SerializeField]
	private ObscuredInt _currentFuel;

	private Ship _currentShip;
	private float _procent;
	private bool _fuelDepleted;
	private bool _fuelFullRegenerated;
	private bool _isInitialized;

	/// <summary>
	/// Gets or sets the current fuel.
	/// </summary>
	/// <value>The current fuel.</value>
	public ObscuredInt CurrentFuel
	{
		set { 
			// Every write is clamped to 0..FuelMax, so regen and spend steps can overshoot without
			// leaving that range.
			_currentFuel = Mathf.Clamp(value, 0, FuelMax);
			// Stored as a 0..1 fraction of FuelMax; with FuelMax 100 and 40 fuel this gives 0.4.
			_procent = (1f / FuelMax) * _currentFuel;
			OnFuelChanged(_currentFuel);
		}

		get {
			return _currentFuel;
		}
	}

	/// <summary>
	/// Initialize the specified ship.
	/// </summary>
	/// <param name="ship">Ship.</param>
	public void Initialize(Ship ship)
	{
		_isInitialized = true;
		_currentShip = ship;

		MissionBase mission = FindObjectOfType<MissionBase>();
		// Missions that opt out of fuel get a full tank and start no drain or regen coroutine; the
		// aircraft's saved fuel is left as it was.
		if(mission != null && mission._missionUseFuel == false)
		{
			_currentShip = null;
			Refuel();
			return;
		}

		if(Utilities.IsMainMenu()) StartCoroutine(RegenRoute());
		else StartCoroutine(SpendRoute());

		// Loading after the coroutine starts is fine because the first tick waits a full interval
		// before changing fuel.
		LoadLastFuelValue();

		// force enable if use fuel settings has been disabled
		if(FuelSettings._useFuel == false) Refuel();
	}

	/// <summary>
	/// Loads last known fuel value
	/// </summary>
	private void LoadLastFuelValue()
	{
		if(_currentShip == null) return;

		// Fuel is saved per aircraft, keyed by the prefix plus the item's database index; the ship
		// must carry a BB_Item.
		string key = FUEL_SAVE_VALUE + _currentShip.GetComponent<BB_Item>().GetDBidx();
		if(PlayerPrefsExtended.HasKey(key))
		{
			CurrentFuel = PlayerPrefsExtended.GetInt(key);
		}else{
			// An aircraft with no saved value starts full.
			Refuel();
		}
	}

	/// <summary>
	/// Saves the fuel value.
	/// </summary>
	private void SaveFuelValue()
	{
		if(_currentShip == null) return;

		string key = FUEL_SAVE_VALUE + _currentShip.GetComponent<BB_Item>().GetDBidx();
		// Only called from OnDestroy, so fuel spent or regenerated is kept only once this
		// component is destroyed.
		PlayerPrefsExtended.SetInt(key, CurrentFuel);
	}

	/// <summary>
	/// Regen the fuel value
	/// </summary>
	/// <returns>The route.</returns>
	private IEnumerator RegenRoute()
	{
		if(FuelSettings._useFuel == false) yield return null;
		while(true)
		{
			yield return new WaitForSeconds(RegenTime);
			// With RegenTime 1 and RegenValuePreTime 2, an empty tank of 100 refills in about 50
			// seconds.
			CurrentFuel += RegenValuePreTime;
		}
	}

	/// <summary>
	/// Spend the fuel value
	/// </summary>
	/// <returns>The route.</returns>
	private IEnumerator SpendRoute()
	{
		// The setting is checked before each wait, so turning fuel off stops the drain after at
		// most one more tick.
		while(FuelSettings._useFuel)
		{
			yield return new WaitForSeconds(SpendTime);
			// With defaults, 1 fuel every 5 seconds, so a full tank of 100 lasts about 500 seconds
			// in battle.
			CurrentFuel -= SpendValuePerTime;
		}
	}

	/// <summary>
	/// Refuel the aircraft to maximum value
	/// </summary>
	public void Refuel()
	{
		CurrentFuel = FuelMax;
	}

	/// <summary>
	/// Raises the fuel changed event.
	/// </summary>
	/// <param name="newFuel">New fuel.</param>
	void OnFuelChanged(int newFuel)
	{
		// Depletion and full flags are cleared whenever fuel leaves those bounds, so each event
		// can fire again later.
		if(newFuel <= 0)
		{
			OnFuelDepleted();
		}else{
			if(_fuelDepleted == true)
			{
				_fuelDepleted = false;
			}
		}

		if(newFuel >= FuelMax)
		{
			OnFuelFullRegenerated();
		}else{
			_fuelFullRegenerated = false;
		}
	}

	/// <summary>
	/// Raises the fuel full regenerated event.
	/// </summary>
	void OnFuelFullRegenerated()
	{
		if(_fuelFullRegenerated == true) return;

		_fuelFullRegenerated = true;
	}

	/// <summary>
	/// Raises the fuel depleted event.
	/// </summary>
	void OnFuelDepleted()
	{
		// Guarded so the log and battle exit happen once per depletion, not on every later tick at
		// zero.
		if(_fuelDepleted == true) return;

		_fuelDepleted = true;
		Debug.LogError("Fuel depleted");


		// Running out in the menu only sets the flag; in battle it leaves the game.
		if(Utilities.IsMainMenu() == false)
		{
			LeaveBattleBehaviour lbb = FindObjectOfType<LeaveBattleBehaviour>();
			if(lbb != null)
			{
				lbb.LeaveGame();
			}
		}
	}

	/// <summary>
	/// Determines whether this instance is fuel depleted.
	/// </summary>
	/// <returns><c>true</c> if this instance is fuel depleted; otherwise, <c>false</c>.</returns>
	public bool IsFuelDepleted()
	{
		return _fuelDepleted || CurrentFuel == 0;
	}

	/// <summary>
	/// Determines whether this instance is fuel full regenerated.
	/// </summary>
	/// <returns><c>true</c> if this instance is fuel full regenerated; otherwise, <c>false</c>.</returns>
	public bool IsFuelFullRegenerated()
	{
		return _fuelFullRegenerated || CurrentFuel == FuelMax;
	}

	/// <summary>
	/// Gets the fuel procent.
	/// </summary>
	/// <returns>The fuel procent.</returns>
	public float GetFuelProcent()
	{
		return _procent;
	}

	/// <summary>
	/// On destroy, save the last known fuel state.
	/// </summary>
	void OnDestroy()
	{
		SaveFuelValue();
	}

	/// <summary>
	/// Determines whether this instance is ready for launch.
	/// </summary>
	/// <returns><c>true</c> if this instance is ready for launch; otherwise, <c>false</c>.</returns>
	public bool IsReadyForLaunch()
	{
		// Launch needs a full tank, not just fuel above zero.
		return IsFuelFullRegenerated();
	}

	/// <summary>
	/// Determines whether this instance is initialized.
	/// </summary>
	/// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
	public bool IsInitialized()
	{
		return _isInitialized;
	}
}
