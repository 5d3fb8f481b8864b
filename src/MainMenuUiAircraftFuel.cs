using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's fuel gauge of the aircraft on show, with the refuel-now button that fills the tank at once.
/// </summary>
public class MainMenuUiAircraftFuel : MonoBehaviour
{
	public Image _fuelBar;
	public Text _fuelText;
	[Header("Shown while the tank is not full")]
	public GameObject _refuelButton;

	private void Update()
	{
		AircraftFuelBehaviour fuel = GetFuel();
		if(fuel == null || !fuel.IsInitialized()) return;

		float procent = fuel.GetFuelProcent();
		if(_fuelBar != null) _fuelBar.fillAmount = procent;
		if(_fuelText != null) _fuelText.text = Mathf.RoundToInt(procent * 100f) + "%";

		if(_refuelButton != null)
		{
			bool show = !fuel.IsReadyForLaunch();
			if(_refuelButton.activeSelf != show) _refuelButton.SetActive(show);
		}
	}

	public void OnCallRefuelNow()
	{
		AircraftFuelBehaviour fuel = GetFuel();
		if(fuel == null)
		{
			Debug.LogError("No aircraft fuel to refuel");
			return;
		}
		fuel.Refuel();
	}

	private AircraftFuelBehaviour GetFuel()
	{
		VehShip ship = BB_Customizer.instance != null ? BB_Customizer.instance.Vehicle : null;
		if(ship == null) ship = FindObjectOfType<VehShip>();
		if(ship == null || ship._ship == null) return null;
		return ship._ship.Fuel;
	}
}
