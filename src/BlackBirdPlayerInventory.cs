/*
 * Extends PlayerInventory so the item reference table also holds every item in the scene's
 * BB_LodoutData. LoadInventoryReference runs the base load first and then adds the loadout items.
 * The other overrides only call their base versions.
 */
using System;
using System.Linq;
using UnityEngine;

public class BlackBirdPlayerInventory : PlayerInventory {

  private BB_LodoutData _lodoutData;

  protected override void LoadInventoryReference() {
    base.LoadInventoryReference();

    // Load all items from local map
    _lodoutData = FindObjectOfType<BB_LodoutData>();

    // A scene without BB_LodoutData cannot build the reference table, so loading stops here with
    // an exception.
    if (_lodoutData == null) {
      throw new NullReferenceException("Lodout data is null for loading items reference");
    }

    // Objects without a BB_Item are skipped. An id already present, from the base load or an
    // earlier duplicate, keeps its first entry.
    foreach (GameObject itemObject in _lodoutData.Items) {
      var bb_item = itemObject.GetComponent<BB_Item>();

      if (bb_item == null) {
        continue;
      }

      // Check existance
      if (_inventoryItemsReferenceDictionary.ContainsKey(bb_item.GetDBidx())) {
        continue;
      }

      // Create new and add to storage
      var newItem = new InventoryItem(bb_item.GetDBidx(), 0);
      _inventoryItemsReferenceDictionary.Add(newItem._id, newItem);
    }
  }

  protected override void LocalPlayerItemsSaves() {
    base.LocalPlayerItemsSaves();

  }

  protected override void LoadPlayerInventoryItems() {
    base.LoadPlayerInventoryItems();

    if (!HasReferences()) {
      return;
    }
  }

  /// <summary>
  /// Exposed in the inspector's context menu so saves can be wiped by hand.
  /// </summary>
  [ContextMenu("Clear Player Inventory")]
  public void DeleteAll() {
    DeleteAllSaves();
  }
}
