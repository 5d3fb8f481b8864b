/*
 * Builds a scrollable NGUI table of loadout choices for one item class and passes a picked entry
 * to BB_Customizer. CreateItemTable scans every loaded GameObject carrying BB_Item and keeps those
 * of the requested class that are bought or not sold in the store, supported by the current ship
 * and not hidden. It instantiates one UISelectedItem entry for each. DestroyTable and DeselectAll
 * clear the entries and the selection, and Update turns the mouse wheel into scrollbar movement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BB_UILoadoutSelect : MonoBehaviour
{
    public static BB_UILoadoutSelect instance;
    public BB_UILoadoutSelectItem Selected;
    public GameObject UISelectedItem;
    public List<GameObject> CustomItems;
	public UIPanel UIPanel;

    public UIScrollBar Scroll;
    public float scrollSpeed = 6f;
    
    /// <summary>
    /// Scroll position in 0..1, kept in step with the scrollbar so wheel input continues from where
    /// a drag left it.
    /// </summary>
    private float scrollImp;

	void Start () 
	{
        instance = this;
        CreateItemTable("Ship");        
	}
    
    void Update()
    {
        // Dividing by the item count plus one makes steps smaller for longer lists and stays
        // nonzero when the list is empty. For example, 5 items, a wheel value of 0.1 and speed 6
        // give a step of 0.1 toward 0.
        float divisor = CustomItems.Count+1;
        float scrollImpulse = Input.GetAxis("Mouse ScrollWheel") * scrollSpeed/divisor;
        if (scrollImpulse != 0)
        {
            scrollImp = Mathf.Clamp(scrollImp-scrollImpulse, 0f, 1f);
            Scroll.scrollValue = scrollImp;
        }
        else
        {
            scrollImp = Scroll.scrollValue;
        }
    }

    void FlushScroll()
    {
        scrollImp = 0;
        Scroll.scrollValue = scrollImp;
    }

    public void CreateItemTable(string itemType, bool destroyTable = true)
    {
        // Passing false adds to the current entries instead of replacing them.
        if (destroyTable) { DestroyTable(); }
        // FindObjectsOfTypeAll also returns inactive objects and loaded prefabs, not only active
        // scene objects.
        UnityEngine.Object[] o = Resources.FindObjectsOfTypeAll(typeof (GameObject));
        foreach(UnityEngine.Object go in o)
        {
            GameObject item = go as GameObject;
            BB_Item itemBeh = item.GetComponent<BB_Item>();
            if (itemBeh!=null)
            {
                if (itemBeh.GetClass()==itemType)
                {
                    if (BB_PlayerInfo.instance.FindBuyedItem(itemBeh.GetDBidx()) > 0 || !itemBeh.GetStoreStatus())
                    {
                        if (itemBeh.ShipSupport(BB_LodoutData.instance.GetShip()) && !itemBeh.GetHidenStatus())
                        {
                            // Only objects not active in the hierarchy get an entry, so active
                            // scene copies are skipped.
                            if (!item.gameObject.activeInHierarchy) {
                                GameObject selectedItem = Instantiate(UISelectedItem, Vector3.zero, Quaternion.identity) as GameObject;
                                selectedItem.GetComponent<BB_UILoadoutSelectItem>().SetItemReference(itemBeh);
                                selectedItem.transform.parent = this.UIPanel.transform;
                                selectedItem.transform.localPosition = new Vector3(0, 0, 0);
                                selectedItem.transform.localScale = new Vector3(1, 1, 1);
                                CustomItems.Add(selectedItem.gameObject);
                            }
                        }
                    }
                }
                
            }
        }
        // Asks the table to lay out the new entries and resets the scroll position to 0.
        UIPanel.GetComponent<UITable>().repositionNow = true; 
        FlushScroll();
    }

    public void Sort()
    {
        if (this.UIPanel!=null)
        {
        }
        FlushScroll();
    }
    
    public void DestroyTable() 
    {
        // Deselection runs first, while the list still holds the entries it walks.
        DeselectAll();
        if (CustomItems.Count>0)
        {
            foreach(GameObject go in CustomItems)
            {
                Destroy(go);
            }
            CustomItems.Clear();
        }
    }

    private void DeselectAll() 
    {
        if (CustomItems.Count > 0)
        {
            foreach (GameObject go in CustomItems)
            {
                go.GetComponent<BB_UILoadoutSelectItem>().Selected(false);
            }
        }

        Selected = null;
    }

    public void SelectItem(BB_UILoadoutSelectItem item) 
    {
        DeselectAll();        
        item.Selected(true);
        // The customizer receives the item's GameObject name. A class not listed here still
        // highlights the entry and becomes Selected.
        switch(item.GetItemReference().GetClass())
        {
            case "Ship":
                Debug.Log("CHANGE SHIP");
                BB_Customizer.instance.ChangeShip(item.GetItemReference().name);
                break;
            case "PrimaryWeapon":
                BB_Customizer.instance.ChangePrimary(item.GetItemReference().name);
                break;
            case "SecondaryWeapon":
                BB_Customizer.instance.ChangeSecondary(item.GetItemReference().name);
                break;
            case "Color":
                BB_Customizer.instance.ChangeColor(item.GetItemReference().name);
                break;
            case "Ability":
                BB_Customizer.instance.ChangeAbility(item.GetItemReference().name);
                break;
        }
        Selected = item;
    }
}
