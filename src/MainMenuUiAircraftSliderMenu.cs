using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's item list of one category (ships, guns, missiles, abilities or colours). Each entry is a copy of the
/// template with the item's name, its icon (child "Icon"), a lock mark while it is not owned (child "Lock") and a
/// selection mark (child "Selected"). Picking an entry selects it for the shop and equips it on the hangar aircraft;
/// CanStartBattle refuses it later if it is still not owned.
/// </summary>
public class MainMenuUiAircraftSliderMenu : MainMenuUiScrollViewBehaviour
{
	public ItemClass SortCategory = ItemClass.SHIP;

	public Transform _content;
	public GameObject _itemTemplate;

	private readonly List<GameObject> _entries = new List<GameObject>();
	private readonly Dictionary<GameObject, BB_Item> _entryItems = new Dictionary<GameObject, BB_Item>();
	private MainMenuUiItemSelector _selector;
	private PlayerInventory _inventory;

	private void Start()
	{
		GenerateScrollView();
	}

	/// <summary>
	/// Shows another category (the value of an ItemClass); for the category buttons.
	/// </summary>
	public void ChangeCategory(int category)
	{
		SortCategory = (ItemClass)category;
		GenerateScrollView();
	}

	public override void GenerateScrollView()
	{
		ClearScrollView();
		if(BB_LodoutData.instance == null || _itemTemplate == null) return;

		if(_selector == null) _selector = FindObjectOfType<MainMenuUiItemSelector>();
		if(_inventory == null) _inventory = FindObjectOfType<PlayerInventory>();

		Transform content = _content != null ? _content : transform;
		foreach(GameObject itemObject in BB_LodoutData.instance.Items)
		{
			if(itemObject == null) continue;
			BB_Item item = itemObject.GetComponent<BB_Item>();
			if(item == null || item._itemClass != SortCategory || item.GetHidenStatus()) continue;

			GameObject entry = (GameObject)Instantiate(_itemTemplate);
			entry.name = item.GetDBidx();
			entry.transform.SetParent(content, false);
			entry.SetActive(true);

			Text label = entry.GetComponentInChildren<Text>();
			if(label != null) label.text = item.GetDisplayName();

			Transform icon = entry.transform.Find("Icon");
			if(icon != null && icon.GetComponent<Image>() != null) icon.GetComponent<Image>().sprite = item.GetIcon();

			Transform lockMark = entry.transform.Find("Lock");
			if(lockMark != null) lockMark.gameObject.SetActive(_inventory == null || !_inventory.HaveItem(item.GetDBidx()));

			SetSelectedMark(entry, false);

			Button button = entry.GetComponent<Button>();
			if(button != null)
			{
				GameObject pick = entry;
				button.onClick = new Button.ButtonClickedEvent();
				button.onClick.AddListener(() => SelectScrollViewitem(pick));
			}

			_entries.Add(entry);
			_entryItems.Add(entry, item);
		}

		GameObject equipped = GetEquippedItem();
		if(equipped != null)
		{
			GameObject entry = GetScrollViewWithItem(equipped.GetComponent<BB_Item>());
			if(entry != null) MarkSelected(entry);
		}
	}

	/// <summary>
	/// The list entry that shows this item, or null when the list does not show it.
	/// </summary>
	public GameObject GetScrollViewWithItem(BB_Item item)
	{
		if(item == null) return null;
		foreach(GameObject entry in _entries)
		{
			if(_entryItems[entry].GetDBidx() == item.GetDBidx())
			{
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// Selects the entry's item for the shop and equips it.
	/// </summary>
	public void SelectScrollViewitem(GameObject entry)
	{
		if(entry == null || !_entryItems.ContainsKey(entry)) return;

		MarkSelected(entry);
		if(BB_Customizer.instance != null)
		{
			BB_Customizer.instance.UseItemByDBX(_entryItems[entry].GetDBidx());
		}
	}

	private void MarkSelected(GameObject selected)
	{
		foreach(GameObject entry in _entries)
		{
			SetSelectedMark(entry, entry == selected);
		}
		if(_selector != null)
		{
			_selector.SelectItem(_entryItems[selected].gameObject);
		}
	}

	private void SetSelectedMark(GameObject entry, bool selected)
	{
		Transform mark = entry.transform.Find("Selected");
		if(mark != null) mark.gameObject.SetActive(selected);
	}

	private GameObject GetEquippedItem()
	{
		BB_LodoutData lodout = BB_LodoutData.instance;
		switch(SortCategory)
		{
			case ItemClass.SHIP: return lodout.GetShip();
			case ItemClass.PRIMARYWEAPON: return lodout.GetPrimaryWeapon();
			case ItemClass.SECONDARYWEAPON: return lodout.GetSecondaryWeapon();
			case ItemClass.ABILITY: return lodout.GetAbility();
			case ItemClass.COLOR: return lodout.GetColor();
		}
		return null;
	}

	private void ClearScrollView()
	{
		foreach(GameObject entry in _entries)
		{
			if(entry != null) Destroy(entry);
		}
		_entries.Clear();
		_entryItems.Clear();
	}
}
