/*
 * Displays one kill-log row. Each frame it colours and fills the killer name on the left, and the
 * victim name or a suicide label on the right, relative to the local player's team. KillLogUI sets
 * its weapon, players and teams, and OnAnimationOver destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillLogElementUI : MonoBehaviour
{
    public Color allyTeamPlayerColor;

    public Color enemyTeamPlayerColor;

    public Color deathmatchPlayerColor;

    public Text leftField;

    public Text rightField;
    
    public Image image;

    [SerializeField]
    private Sprite _deathSprite;

    public int KillerTeam { get; set; }

    public int VictimTeam { get; set;}

    public int MyTeam { get; set; }

    public PhotonPlayer Killer { get; set; }

    public PhotonPlayer Victim { get; set; }

    private VehWeapon _weaponTemplate;

    public VehWeapon Weapon
    {
        get
        {
            return _weaponTemplate;
        }

        set
        {
            _weaponTemplate = value;
            OnTemplateSet();
        }
    }

    /// <summary>
    /// A null weapon hides the icon; otherwise the sprite comes from the BB_Item on the weapon
    /// object.
    /// </summary>
    private void OnTemplateSet()
    {
        if (_weaponTemplate != null)
        {
            image.sprite = _weaponTemplate.GetComponent<BB_Item>().GetIcon();
        }
        else
        {
            image.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // In team deathmatch every name uses the deathmatch colour, whatever the teams are.
        if (GameMode.instance.GetCurrentMode() == GameMode.BB_TEAMDEATHMATCH)
        {
            leftField.color = deathmatchPlayerColor;
            rightField.color = deathmatchPlayerColor;
        }
        else
        {
            // A name is ally-coloured only when its team equals MyTeam; teams never set stay 0.
            leftField.color = KillerTeam != MyTeam ? enemyTeamPlayerColor : allyTeamPlayerColor;
            rightField.color = VictimTeam != MyTeam ? enemyTeamPlayerColor : allyTeamPlayerColor;
        }

        leftField.text = Killer.name;

        // When killer and victim are the same player, the right side uses the deathmatch colour
        // and shows the suicide text.
        if (Killer.Equals(Victim))
        {
            rightField.color = deathmatchPlayerColor;
        }

        rightField.text = Killer.Equals(Victim) ? "SUCIDE!" : Victim.name;
    }

    public void OnAnimationOver()
    {
        Destroy(this.gameObject);
    }
}
