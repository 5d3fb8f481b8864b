using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's current pick: the item the player looks at in the lists. The shop sells it while the player does not
/// own it; UnlockSelectItem hands it over once it is paid for.
/// </summary>
public class MainMenuUiItemSelector : MonoBehaviour
{
	[Header("Shown while the selected item is not owned")]
	public GameObject _shopPanel;
	public Text _itemName;

	private GameObject _selectedItem;
	private PlayerInventory _inventory;

	public GameObject SelectedItem
	{
		get { return _selectedItem; }
	}

	/// <summary>
	/// The prices of the selected item, or null when nothing is selected.
	/// </summary>
	public CurrencyOffer Offer
	{
		get { return _selectedItem == null ? null : _selectedItem.GetComponent<CurrencyOffer>(); }
	}

	/// <summary>
	/// True when the player owns the selected item.
	/// </summary>
	public bool HaveSelectedItem
	{
		get
		{
			if(_selectedItem == null) return false;
			BB_Item item = _selectedItem.GetComponent<BB_Item>();
			PlayerInventory inventory = GetInventory();
			return item != null && inventory != null && inventory.HaveItem(item.GetDBidx());
		}
	}

	private void Update()
	{
		Refresh();
	}

	public void SelectItem(GameObject item)
	{
		_selectedItem = item;
		Refresh();
	}

	/// <summary>
	/// Adds the selected item to the inventory, equips it and refreshes the hangar lists.
	/// </summary>
	public void UnlockSelectItem()
	{
		if(_selectedItem == null) return;

		BB_Item item = _selectedItem.GetComponent<BB_Item>();
		PlayerInventory inventory = GetInventory();
		if(item == null || inventory == null)
		{
			Debug.LogError("Can't unlock " + _selectedItem.name + ": no item or no inventory");
			return;
		}

		inventory.AddPlayerItem(item.GetDBidx(), 1, true);

		if(BB_Customizer.instance != null)
		{
			BB_Customizer.instance.UseItemByDBX(item.GetDBidx());
		}

		MainMenuUiAircraftSliderMenu sliderMenu = FindObjectOfType<MainMenuUiAircraftSliderMenu>();
		if(sliderMenu != null)
		{
			sliderMenu.GenerateScrollView();
		}
		Refresh();
	}

	private PlayerInventory GetInventory()
	{
		if(_inventory == null)
		{
			_inventory = FindObjectOfType<PlayerInventory>();
		}
		return _inventory;
	}

	private void Refresh()
	{
		BB_Item item = _selectedItem == null ? null : _selectedItem.GetComponent<BB_Item>();
		if(_itemName != null)
		{
			_itemName.text = item == null ? string.Empty : item.GetDisplayName();
		}
		if(_shopPanel != null)
		{
			bool show = item != null && !HaveSelectedItem;
			if(_shopPanel.activeSelf != show) _shopPanel.SetActive(show);
		}
	}
}
