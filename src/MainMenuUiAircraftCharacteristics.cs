/*
 * Shows the selected ship's icon, display name and speed, armour and firepower bars. SelectedShip
 * starts as a VehShip found in the scene. Its setter refreshes the display only when the ship
 * changes, but Update also refreshes it every frame, so the bars follow changes to the ship's
 * values. Firepower is the ship's own value plus the Firepower fields of its first primary and
 * first secondary weapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiAircraftCharacteristics : MonoBehaviour
{
    public BB_LodoutData _LodoutData;
    public Text _shipNameText;
    public Image _shipIcon;

    public UiSlider SpeedSlider;
    public UiSlider ArmorSlider;
    public UiSlider FirepowerSlider;

    VehShip _selectedShip;
    public VehShip SelectedShip
    {
        get { return _selectedShip; }
        set
        {
            // Assigning the same ship again does not refresh.
            if (_selectedShip == value)
            {
                return;
            }
            _selectedShip = value;
            OnShipChanged();
        }
    }

    void Awake()
    {
        _LodoutData = FindObjectOfType<BB_LodoutData>();
    }

    // Use this for initialization
    void Start()
    {
        SelectedShip = FindObjectOfType<VehShip>();
    }

    // Update is called once per frame
    void Update()
    {
        OnShipChanged();
    }

    private void OnShipChanged()
    {
        if (SelectedShip == null)
        {
            return;
        }
        _shipIcon.sprite = SelectedShip._ship._shipIcon;
        _shipNameText.text = SelectedShip._ship._shipDisplayName;
        SpeedSlider.Value = SelectedShip._ship._shipMetricsSpeedMax;
        ArmorSlider.Value = SelectedShip._ship.prop_hpMax;
        int weaponPower = GetWeaponPower();
        FirepowerSlider.Value = SelectedShip._ship.prop_firepower + weaponPower;
        // For example, ship firepower 10 with weapon fields 3 and 2 gives 15, and the bar is
        // highlighted because the bonus 5 is above zero.
        FirepowerSlider._highlight = weaponPower > 0;
    }

    private int GetWeaponPower()
    {
        int extraPower = 0;
        if (SelectedShip != null && SelectedShip._ship != null)
        {
            // Each weapon list must hold at least one entry, since index 0 is read unguarded. A
            // holder that is missing adds nothing.
            CharactiristicsHolder primaryHolder = SelectedShip.GetPrimaryWeapons()[0].GetComponent<VehWeapon>().GetComponent<CharactiristicsHolder>();
            if (primaryHolder != null)
            {
                extraPower += primaryHolder.GetFieldById("Firepower").Value;
            }

            CharactiristicsHolder secondaryHolder = SelectedShip.GetSecondaryWeapons()[0].GetComponent<VehWeapon>().GetComponent<CharactiristicsHolder>();
            if (secondaryHolder != null)
            {
                extraPower += secondaryHolder.GetFieldById("Firepower").Value;
            }
        }
        return extraPower;
    }

    public void OnCallUpgrade()
    {
        Debug.LogError("Upgrades");
    }
}
