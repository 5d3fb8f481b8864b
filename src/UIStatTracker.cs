/*
 * Copies the assigned ship's stats into labels every frame: max HP, regen, primary and secondary
 * fire power, prop_forsageMax, and the player's consumable count in slot 0. Nothing updates until
 * Ship is set.
 */
using UnityEngine;

public class UIStatTracker : MonoBehaviour 
{

    public VehShip Ship;

	public UILabel ShipHP;
	public UILabel ShipRegen;
	public UILabel ShipW1Damage;
	public UILabel ShipW2Damage;
	public UILabel ShipSpeed;

	public UILabel PlayerRepairs;

    void Start()
    {
    }

    void Update()
    {
        if (Ship!=null)
        {
        ShipHP.text     = (Ship._ship.prop_hpMax)  .ToString();
		ShipRegen.text  = (Ship._ship.prop_hpRegen).ToString();
        ShipW1Damage.text = Ship.Vehicle_GetPrimaryFirePower(1, true).ToString();
        ShipW2Damage.text = Ship.Vehicle_GetSecondaryFirePower(1, true).ToString();
		ShipSpeed.text  = (Ship._ship.prop_forsageMax).ToString();

        PlayerRepairs.text = BB_PlayerInfo.instance.GetConsumables(0).ToString();
        }
    }
}
