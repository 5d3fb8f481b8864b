using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The items the player owns, kept between runs in PlayerPrefs under INVENTORY_SAVE_KEY as "idx:count;" pairs.
/// The reference list holds every item the game knows (count 0); derived inventories fill it.
/// On the very first run (nothing saved yet) the player owns the start items.
/// </summary>
public class PlayerInventory : MonoBehaviour {

	public const string INVENTORY_SAVE_KEY = "PLAYER_INVENTORY";

	[Header("Items owned from the first run (db idx)")]
	public List<string> _startItems = new List<string>();

	protected Dictionary<string, InventoryItem> _inventoryItemsReferenceDictionary = new Dictionary<string, InventoryItem>();
	private Dictionary<string, InventoryItem> _playerItemsDictionary = new Dictionary<string, InventoryItem>();

	private void Awake()
	{
		LoadInventoryReference();
		LoadPlayerInventoryItems();
	}

	protected virtual void LoadInventoryReference()
	{
		_inventoryItemsReferenceDictionary.Clear();
	}

	protected virtual void LoadPlayerInventoryItems()
	{
		_playerItemsDictionary.Clear();

		if(!PlayerPrefs.HasKey(INVENTORY_SAVE_KEY))
		{
			foreach(string id in _startItems)
			{
				AddPlayerItem(id, 1, false);
			}
			LocalPlayerItemsSaves();
			return;
		}

		string saved = PlayerPrefs.GetString(INVENTORY_SAVE_KEY);
		foreach(string pair in saved.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int separator = pair.LastIndexOf(':');
			if(separator <= 0) continue;

			int count;
			if(!int.TryParse(pair.Substring(separator + 1), out count) || count <= 0) continue;

			AddPlayerItem(pair.Substring(0, separator), count, false);
		}
	}

	protected virtual void LocalPlayerItemsSaves()
	{
		StringBuilder saved = new StringBuilder();
		foreach(InventoryItem item in _playerItemsDictionary.Values)
		{
			saved.Append(item._id).Append(':').Append(item._count).Append(';');
		}
		PlayerPrefs.SetString(INVENTORY_SAVE_KEY, saved.ToString());
	}

	protected bool HasReferences()
	{
		return _inventoryItemsReferenceDictionary.Count > 0;
	}

	/// <summary>
	/// Forgets every owned item and starts over as on the first run.
	/// </summary>
	protected void DeleteAllSaves()
	{
		PlayerPrefs.DeleteKey(INVENTORY_SAVE_KEY);
		LoadPlayerInventoryItems();
	}

	public bool HaveItem(string id)
	{
		if(string.IsNullOrEmpty(id)) return false;

		InventoryItem item;
		return _playerItemsDictionary.TryGetValue(id, out item) && item._count > 0;
	}

	public List<InventoryItem> GetAllPlayerItems()
	{
		return new List<InventoryItem>(_playerItemsDictionary.Values);
	}

	/// <summary>
	/// Adds count of the item (a new entry, or more of one already owned); save writes the inventory to the prefs at once.
	/// </summary>
	public void AddPlayerItem(string id, int count, bool save)
	{
		if(string.IsNullOrEmpty(id))
		{
			Debug.LogError("Can't add an item without idx to the inventory");
			return;
		}
		if(HasReferences() && !_inventoryItemsReferenceDictionary.ContainsKey(id))
		{
			Debug.LogWarning("Item " + id + " is not in the inventory reference");
		}

		InventoryItem item;
		if(_playerItemsDictionary.TryGetValue(id, out item))
		{
			item._count += count;
		}
		else
		{
			_playerItemsDictionary.Add(id, new InventoryItem(id, count));
		}

		if(save) LocalPlayerItemsSaves();
	}
}
