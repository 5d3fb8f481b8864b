/*
 * Builds the global leaderboard from Kostyl.leads_from_json. Start resets the row counter in
 * UILeaderboardPlayer, adds a row per non-null entry, shows the local player's place and
 * repositions the grid. Update scrolls the list with the mouse wheel, keeping its own position
 * scrollImp in step with the scrollbar, and OnEnable returns it to the top.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UILeaderboard : MonoBehaviour 
{
    public GameObject UILeadersPrefab;
    public UIGrid UILeadersGrid;
    public UILabel UIPlace;

    public List<GameObject> LeadersList;

    public UIScrollBar Scroll;
    float scrollImp;
    public float scrollSpeed = 6.0f;


    private void OnEnable()
    {
        FlushScroll();
    }

    // Use this for initialization
    void Start () 
    {
        // Resetting the shared counter makes rows number from 1 in Start order.
        UILeaderboardPlayer.cnt = 0;
        for (int i = 0; i < Kostyl.leads_from_json.Length; i++ )
        {
            LeadsFromServer l = Kostyl.leads_from_json[i];
            if (l != null)
            {
                if (AddPlayerToBoard(
                    l.user_id.ToString(),
                    l.nick.ToString(), 
                    l.fleet.ToString(), 
                    Convert.ToInt32(l.frags), 
                    Convert.ToInt32(l.status_vip))
                    )
                {

                    // The place is the 1-based array index, so null entries before the player
                    // still count.
                    UIPlace.text = (i + 1).ToString();
                }
            }

        }

        ResetGrid();
	}


    
    void Update () 
    {
        // The scroll step shrinks as rows grow: with 9 rows, wheel 0.1 and speed 6, the step is
        // 0.6 / 10 = 0.06.
        float Frames = (float)LeadersList.Count + 1;

        float Scale = (Input.GetAxis("Mouse ScrollWheel") * scrollSpeed) / Frames;

        if (Scale != 0f)
        {
            // Subtracting moves toward 0, the top, and the value is clamped to 0..1.
            scrollImp = Mathf.Clamp(scrollImp - Scale, 0.0f, 1.0f);
            Scroll.scrollValue = scrollImp;
        }
        else
        {
            // With no wheel input, the position follows the scrollbar so a drag isn't undone by
            // the next wheel step.
            scrollImp = Scroll.scrollValue;
        }
	}

    private void FlushScroll()
    {
        scrollImp = 0.0f;
        Scroll.scrollValue = scrollImp;
    }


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
    /// <summary>
    /// Returns true and shows the Me marker only in Internal database mode when the uid equals the
    /// loaded profile's uid. The level comes from frags via RecalculateLevel, and any vip above
    /// zero highlights the row.
    /// </summary>
    public bool AddPlayerToBoard(string uid, string name, string fleet, int frags, int vip)
    {
        GameObject leaderboardPlayer = Instantiate(UILeadersPrefab, Vector3.zero, Quaternion.identity) as GameObject;

        leaderboardPlayer.transform.parent = UILeadersGrid.gameObject.transform;
        leaderboardPlayer.transform.localPosition = new Vector3(0, 0, 0);
        leaderboardPlayer.transform.localScale = new Vector3(1, 1, 1);

        UILeaderboardPlayer lP = leaderboardPlayer.GetComponent<UILeaderboardPlayer>();
        lP.uid = uid;
		lP.Name.text = ReplaceString(name);
		lP.Fleet.text = ReplaceString(fleet);
        int lvl = BB_PlayerInfo.instance.RecalculateLevel(frags);
        lP.Level.text = lvl.ToString();
        lP.Frags.text = ReplaceString(frags.ToString()); 
        if (vip > 0)
        {
            lP.HighlightTOP();
        }
        Debug.Log(vip);
		LeadersList.Add(leaderboardPlayer);

        if((GlobalSettings.DatabaseMode == DatabaseMode.Internal)
            &&
            (uid == Kostyl.profile_from_json.uid.ToString()))
        {
            lP.Me.SetActive(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows "---" for an empty string, else the string as is.
    /// </summary>
    private string ReplaceString(string s)
    { 
	   if(s == string.Empty)
		{
		   return "---";
		}
		
		return s;
    }
	
    public void ResetGrid()
    {
        UILeadersGrid.repositionNow = true;
    }
}
