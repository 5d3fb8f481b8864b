/*
 * Applies a camouflage chosen in the main menu to the customizer's current ship and plays a paint
 * sound.
 */
using UnityEngine;

public class MainMenuUIAircraftCamoCustomization : MainMenuUiScrollViewBehaviour 
{
	public AudioClip _paintSound;
	
	private void Start()
	{
		GenerateScrollView();
	}
	
	void Update () 
	{
	
	}

	public override void GenerateScrollView()
	{

	}

	public void SelectItem(MainMenuUiCamouflageItem item)
	{
		// A null item or a missing customizer instance ends the call with no change and no sound.
		if (item == null)
		{
			return;
		}
		var customizer = BB_Customizer.instance;
		if (customizer == null)
		{
			return;
		}

		VehShip ship = customizer.Vehicle;

		ShipCamo shipCamo = ship._ship.GetComponent<ShipCamo>();
		if (shipCamo != null)
		{
			shipCamo.Camouflage = item.Camouflage;
		}
		else
		{
			// A ship without ShipCamo only logs this error, and the paint sound below still plays.
			Debug.LogError("Ship does no have a camo controller");
		}
		if (_paintSound != null)
		{
			BB_AudioSys.instance.Play(_paintSound, Camera.main.transform, 1, 1, true);
		}
	}
}
