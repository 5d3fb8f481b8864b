/*
 * Represents one entry in the loadout table: it shows its BB_Item's name, toggles a highlight
 * sprite and passes clicks to BB_UILoadoutSelect.SelectItem.
 */
using UnityEngine;

public class BB_UILoadoutSelectItem : MonoBehaviour
{
    private BB_Item ItemRef;
    public UILabel ItemName;
    public UISlicedSprite Selecteds;

	void Start () 
	{
	}
	
	void Update () 
    {
	}

    public void SetItemReference(BB_Item itemRef) 
    {
        ItemRef = itemRef;
        ItemName.text = ItemRef.GetItemName();
        // The entry's GameObject is renamed to the item's required level as text.
        this.name = ItemRef.GetItemReqLevel().ToString();
    }

    public BB_Item GetItemReference() 
    {
        return ItemRef;
    }

    public void Select() 
    {
        BB_UILoadoutSelect.instance.SelectItem(this);
    }

    public void Selected(bool isTrue) 
    {
        Selecteds.gameObject.SetActive(isTrue);
    }
}
