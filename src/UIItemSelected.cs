/*
 * Configures one item row. The setters write the message, parameter and target of the ButtonDriver
 * on the item button and the modify button. Update keeps the modify button visible only while
 * upgrading is allowed.
 */
using UnityEngine;

public class UIItemSelected : MonoBehaviour {

    public UILabel ItemLabel;
    public UILabel ItemUpgrade;
    public UIButton ItemButton;
    public UIButton ModifyButton;
    public string itemGOName;

    private bool upgrade = true;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Mirrors the upgrade flag onto the modify button each frame while the row is active.
        if (gameObject.activeInHierarchy) 
        {
            ModifyButton.gameObject.SetActive(upgrade);
        }
	}


    public void SetItemMessage(string message)
    {
        ItemButton.GetComponent<ButtonDriver>()._message = message;
        // The modify button always sends ActivateUpgrades, with SetItemIdx supplying its
        // parameter.
        ModifyButton.GetComponent<ButtonDriver>()._message = "ActivateUpgrades";
    }

    public void SetItemName(string name)
    {
        ItemButton.GetComponent<ButtonDriver>()._parametr1 = name;
    }

    public void SetItemGOName(string name)
    {
        itemGOName = name;
    }
    
    public void SetItemIdx(string id)
    {
        ModifyButton.GetComponent<ButtonDriver>()._parametr1 = id;
    }

    public void SetUpgradeAllowed(bool isTrue)
    {
        upgrade = isTrue;
    }

    public void SetItemUpgrade(int upg)
    {
        string label;
        // Levels above one show as a plus count, so 3 gives "+3" while 0 or 1 show nothing.
        if (upg > 1)
        {
            label = "+" + (upg);
        }
        else
        {
            label = string.Empty;
        }
        ItemUpgrade.text = label;   
    }

    public void SetItemDisplayName(string name)
    {
        ItemLabel.text = name;
    }

    public void SetItemRecivery(GameObject rec)
    {
        ItemButton.GetComponent<ButtonDriver>()._sendTo = rec;
        ModifyButton.GetComponent<ButtonDriver>()._sendTo = rec;
    }
}
