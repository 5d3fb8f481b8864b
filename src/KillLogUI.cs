/*
 * Adds a kill-log row for each reported kill by cloning a hidden template, filling in the weapon,
 * players and teams, then showing it.
 */
using UnityEngine;

public class KillLogUI : MonoBehaviour
{
    public GameObject defaultListElement;

    void Start()
    {
        // Because the template is hidden, each clone starts inactive, so the row's Update cannot
        // run before Killer and Victim are set.
        defaultListElement.gameObject.SetActive(false);
    }

    public void LogKill(PhotonPlayer killer, PhotonPlayer victim, string weaponId)
    {
        Debug.Log("Kill log " + killer.name + " -> " + victim.name + " = " + weaponId);

        GameObject newListElement =
            (GameObject)Instantiate(defaultListElement);

        newListElement.transform.SetParent(transform);
        // First sibling puts the newest kill at the top; scale is reset because SetParent here
        // keeps the world transform.
        newListElement.transform.SetAsFirstSibling();
        newListElement.transform.localScale = Vector3.one;

        var killLog = newListElement.GetComponent<KillLogElementUI>();
        var weaponObj = BB_LodoutData.instance.GetItemByName(weaponId);

        if (weaponObj != null)
        {
            killLog.Weapon = weaponObj.GetComponent<VehWeapon>();
        }
        else
        {
            killLog.Weapon = null;
        }

        killLog.Killer = killer;
        killLog.Victim = victim;

        // A missing team property leaves the matching field at its default of 0.
        if (killer.customProperties.ContainsKey("team"))
        {
            killLog.KillerTeam = (int)killer.customProperties["team"];
        }

        if (victim.customProperties.ContainsKey("team"))
        {
            killLog.VictimTeam = (int)victim.customProperties["team"];
        }

        if (PhotonNetwork.player.customProperties.ContainsKey("team"))
        {
            killLog.MyTeam = (int)PhotonNetwork.player.customProperties["team"];
        }

        newListElement.SetActive(true);
    }
}
