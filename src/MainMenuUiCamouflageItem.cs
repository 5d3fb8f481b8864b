using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the camouflage list, for a colour item of the loadout. Picking it paints the hangar aircraft and
/// equips the colour.
/// </summary>
public class MainMenuUiCamouflageItem : MonoBehaviour
{
	public BB_Item _item;
	public Image _icon;
	public Text _name;

	public Camouflage Camouflage
	{
		get { return _item.GetComponent<ItemShipCamouflage>().Camouflage; }
	}

	private void Start()
	{
		if(_item == null) return;
		if(_name != null) _name.text = _item.GetDisplayName();
		if(_icon != null) _icon.sprite = _item.GetIcon();
	}

	public void Select()
	{
		if(_item == null) return;

		MainMenuUIAircraftCamoCustomization customization = GetComponentInParent<MainMenuUIAircraftCamoCustomization>();
		if(customization == null) customization = FindObjectOfType<MainMenuUIAircraftCamoCustomization>();
		if(customization != null) customization.SelectItem(this);

		MainMenuUiItemSelector selector = FindObjectOfType<MainMenuUiItemSelector>();
		if(selector != null) selector.SelectItem(_item.gameObject);

		if(BB_Customizer.instance != null)
		{
			BB_Customizer.instance.UseItemByDBX(_item.GetDBidx());
		}
	}
}
