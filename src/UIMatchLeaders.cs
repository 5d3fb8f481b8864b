/*
 * Builds the in-match scoreboard for the current round type. Deathmatch rows go to one grid and
 * team deathmatch rows to the grid indexed by team. Each row is filled through UIMatchPlayerLead
 * and tracked in LeadersList for ClearBoard. ResetGrid and ActivateLeads follow the same mode
 * switch, so other modes add, reposition and show nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMatchLeaders : MonoBehaviour 
{
    public GameObject DMLeads;
    public GameObject TDMLeads;

    public GameObject UILeadersPrefab;
    public GameObject UITDMLeadersPrefab;
    public UILabel PlayerCount;
    public UIGrid UILeadersGrid;
    public UIGrid[] UITDMLeadersGrid;


    public List<GameObject> LeadersList;

    public void ClearBoard()
    {
        if (LeadersList.Count > 0)
        {
            foreach (GameObject go in LeadersList)
            {
                Destroy(go);
            }

            LeadersList.Clear();

        }

    }
    public void AddPlayerToBoard(string name, int frags, int deaths, int lvl, int ping, bool moderator, bool vip, bool isMe, int count, int team)
    {
        GameObject leaderboardPlayer = null;
        // Prefab and parent depend on the mode; team picks an entry of UITDMLeadersGrid, so it
        // must be a valid index.
        switch (GameMode.instance.GetCurrentMode())
        {
            case (int)RoundType.BB_DEATHMATCH:
                {
                    leaderboardPlayer = Instantiate(UILeadersPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    leaderboardPlayer.transform.parent = UILeadersGrid.gameObject.transform;
                    break;
                }

            case (int)RoundType.BB_TEAMDEATHMATCH:
                {
                    leaderboardPlayer = Instantiate(UITDMLeadersPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                    leaderboardPlayer.transform.parent = UITDMLeadersGrid[team].gameObject.transform;
                    break;
                }
        }

        // Null when the mode matches neither case, and then the player is skipped.
        if (leaderboardPlayer != null)
        {

            leaderboardPlayer.transform.localPosition = new Vector3(0, 0, 0);
            leaderboardPlayer.transform.localScale = new Vector3(1, 1, 1);

            UIMatchPlayerLead lP = leaderboardPlayer.GetComponent<UIMatchPlayerLead>();

            lP.SetName(name);
            lP.SetFrags(frags);
            // Ping is clamped to 0..99, so 150 shows as 99.
            lP.SetPing(Mathf.Clamp(ping,0,99));
            // The ratio is frags over deaths, so 6 and 4 give 1.5; with no deaths the frag count
            // itself is used.
            if (deaths > 0)
            {
                lP.SetKD(((float)frags/(float)deaths));
            }
            else
            {
                lP.SetKD(frags);
            }

            lP.SetLevel(lvl);
            lP.SetDeaths(deaths);

            // Moderator wins over VIP, so a row gets at most one tag here.
            if (moderator)
            {
                lP.SetModerator(moderator);
            }
            else
                if (vip)
                {
                    lP.SetVIP(vip);
                }

            lP.SetMe(isMe);
            // Passes count minus frags, which UIMatchPlayerLead turns into a name suffix.
            lP.SetSortName(count - frags);

            LeadersList.Add(leaderboardPlayer);

        }

    }

    public void SetPlayerCount(int cnt)
    {
        PlayerCount.text = cnt.ToString();
    }

	
    public void ResetGrid()
    {
        switch (GameMode.instance.GetCurrentMode())
        {
            case (int)RoundType.BB_DEATHMATCH:
                {
                    UILeadersGrid.repositionNow = true;
                    break;
                }
            case (int)RoundType.BB_TEAMDEATHMATCH:
                {
                    // Every team grid is repositioned.
                    for (int i = 0; i < UITDMLeadersGrid.Length; i++)
                    {
                        UITDMLeadersGrid[i].repositionNow = true;

                    }

                    break;
                }
        }
        
    }

    public void ActivateLeads(bool state)
    {
        switch (GameMode.instance.GetCurrentMode())
        {
            case (int)RoundType.BB_DEATHMATCH:
                {

                    DMLeads.gameObject.SetActive(state);
                    break;
                }

            case (int)RoundType.BB_TEAMDEATHMATCH:
                {

                    TDMLeads.gameObject.SetActive(state);
                    break;
                }
        }
    }
}
